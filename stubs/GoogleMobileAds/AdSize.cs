// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): banner sizes.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A banner's size; SmartBanner fills the screen's width.
    /// </summary>
    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();

        private AdSize()
        {
        }
    }
}
