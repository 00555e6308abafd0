// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): a full-screen interstitial ad.
namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A full-screen ad. LoadAd loads it at once. Show, when loaded, shows it (the player closes
    /// it) and uses the ad up, so it must be loaded again. ShowCount counts the interstitials
    /// shown, over all of them.
    /// </summary>
    public class InterstitialAd
    {
        /// <summary>How many interstitials were shown. A test may set it back to 0.</summary>
        public static int ShowCount = 0;

        private bool m_Loaded = false;
        private bool m_Destroyed = false;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (m_Destroyed)
            {
                return;
            }
            m_Loaded = true;
        }

        public bool IsLoaded()
        {
            return m_Loaded && !m_Destroyed;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            m_Loaded = false;
            ShowCount++;
        }

        public void Destroy()
        {
            m_Destroyed = true;
            m_Loaded = false;
        }
    }
}
