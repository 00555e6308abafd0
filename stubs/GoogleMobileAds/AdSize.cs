// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): banner sizes.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A banner's size in density-independent pixels; SmartBanner fills the screen's width.
    /// </summary>
    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize SmartBanner = new AdSize(0, 0, true);

        private readonly int m_Width;
        private readonly int m_Height;
        private readonly bool m_IsSmartBanner;

        public AdSize(int width, int height) : this(width, height, false)
        {
        }

        private AdSize(int width, int height, bool isSmartBanner)
        {
            m_Width = width;
            m_Height = height;
            m_IsSmartBanner = isSmartBanner;
        }

        public int Width
        {
            get { return m_Width; }
        }

        public int Height
        {
            get { return m_Height; }
        }

        public bool IsSmartBanner
        {
            get { return m_IsSmartBanner; }
        }
    }
}
