// Stand-in for Unity's Screen, ScreenOrientation, SleepTimeout and QualitySettings (engine, not rebuilt):
// a 1080 x 1920 portrait screen by default, settable by the host; turning it between portrait and
// landscape swaps width and height, as a phone does.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeRight = 4
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>Width in pixels (settable by the host).</summary>
        public static int width = 1080;

        /// <summary>Height in pixels (settable by the host).</summary>
        public static int height = 1920;

        /// <summary>Seconds before the screen dims, or SleepTimeout.NeverSleep.</summary>
        public static int sleepTimeout = -2;

        public static ScreenOrientation orientation
        {
            set
            {
                bool landscape = value == ScreenOrientation.LandscapeRight;
                if (landscape != (width > height))
                {
                    int w = width;
                    width = height;
                    height = w;
                }
            }
        }
    }

    public static class QualitySettings
    {
        /// <summary>Frames to wait for each vertical blank (0 = no sync).</summary>
        public static int vSyncCount = 1;
    }
}
