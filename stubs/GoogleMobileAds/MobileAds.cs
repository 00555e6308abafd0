// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): the SDK start-up call.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Starts the ads SDK. The stand-in has nothing to start.
    /// </summary>
    public class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }
}
