// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): a banner ad.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A banner. LoadAd loads it at once (OnAdLoaded is raised inside LoadAd) and, as the SDK does,
    /// shows it once loaded; Hide and Show switch it off and on. ShowCount counts, over all
    /// banners, the times a banner came on screen.
    /// </summary>
    public class BannerView
    {
        /// <summary>How many times any banner came on screen. A test may set it back to 0.</summary>
        public static int ShowCount = 0;

        public event EventHandler<EventArgs> OnAdLoaded;

        private bool m_Loaded = false;
        private bool m_Hidden = false;
        private bool m_Destroyed = false;
        /// <summary>True while the banner is on screen.</summary>
        private bool m_Shown = false;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            if (m_Destroyed)
            {
                return;
            }
            m_Loaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
            UpdateShown();
        }

        public void Show()
        {
            if (m_Destroyed)
            {
                return;
            }
            m_Hidden = false;
            UpdateShown();
        }

        public void Hide()
        {
            m_Hidden = true;
            UpdateShown();
        }

        public void Destroy()
        {
            m_Destroyed = true;
            m_Loaded = false;
            UpdateShown();
        }

        private void UpdateShown()
        {
            bool shown = m_Loaded && !m_Hidden && !m_Destroyed;
            if (shown && !m_Shown)
            {
                ShowCount++;
            }
            m_Shown = shown;
        }
    }
}
