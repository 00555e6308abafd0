// Stand-in for Unity's Application, RuntimePlatform, SystemLanguage and NetworkReachability (engine, not
// rebuilt): the values a device would give, settable by the host (persistentDataPath,
// systemLanguage, internetReachability); Quit is recorded in HasQuit, not acted on.
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum SystemLanguage
    {
        English = 10,
        Japanese = 22,
        Portuguese = 28,
        Spanish = 34
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    public static class Application
    {
        private static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "engine-standin-data");

        /// <summary>The device this runs as (a Linux player).</summary>
        public static RuntimePlatform platform { get; } = RuntimePlatform.LinuxPlayer;

        /// <summary>The device's language (host-settable; English by default).</summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        /// <summary>Network state (host-settable; there is no network here, so NotReachable by default).</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;

        public static int targetFrameRate = -1;
        public static bool runInBackground;

        /// <summary>Stand-in record: true once Quit was called.</summary>
        public static bool HasQuit;

        /// <summary>Folder for saved data (host-settable); made when something is written to it.</summary>
        public static string persistentDataPath
        {
            get { return s_PersistentDataPath; }
            set { s_PersistentDataPath = value; }
        }

        public static void Quit()
        {
            HasQuit = true;
            Debug.Log("Application.Quit");
        }
    }
}
