// Stand-in for the Firebase SDK's app object (outside code, the service is not rebuilt): creating the default app.
namespace Firebase
{
    /// <summary>
    /// The Firebase app. Create makes the default app the first time and returns it after.
    /// </summary>
    public class FirebaseApp
    {
        private static FirebaseApp defaultInstance = null;

        private FirebaseApp()
        {
        }

        public static FirebaseApp Create()
        {
            if (defaultInstance == null)
            {
                defaultInstance = new FirebaseApp();
            }
            return defaultInstance;
        }
    }
}
