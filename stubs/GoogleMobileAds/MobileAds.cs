// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): the SDK start-up call.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Starts the ads SDK. The stand-in only records that it was started.
    /// </summary>
    public class MobileAds
    {
        /// <summary>The application id given to the last Initialize, null before.</summary>
        public static string AppId { get; private set; }

        public static bool IsInitialized { get; private set; }

        public static void Initialize(string appId)
        {
            AppId = appId;
            IsInitialized = true;
        }

        public static void Initialize(Action<InitializationStatus> initCompleteAction)
        {
            IsInitialized = true;
            if (initCompleteAction != null)
            {
                initCompleteAction(new InitializationStatus());
            }
        }
    }

    /// <summary>The result handed to Initialize's callback: the stand-in is always ready.</summary>
    public class InitializationStatus
    {
    }
}
