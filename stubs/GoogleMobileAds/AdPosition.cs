// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): where a banner sits on the screen.
namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top
    }
}
