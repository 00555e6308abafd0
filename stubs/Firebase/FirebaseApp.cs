// Stand-in for the Firebase SDK's app object (outside code, the service is not rebuilt): creating the default app.
namespace Firebase
{
    /// <summary>
    /// The Firebase app. Create makes the default app the first time and returns it after.
    /// </summary>
    public class FirebaseApp
    {
        private static FirebaseApp defaultInstance = null;

        private FirebaseApp(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public static FirebaseApp DefaultInstance
        {
            get { return defaultInstance; }
        }

        public static FirebaseApp Create()
        {
            if (defaultInstance == null)
            {
                defaultInstance = new FirebaseApp("[DEFAULT]");
            }
            return defaultInstance;
        }
    }
}
