// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): a banner ad.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A banner. LoadAd loads it at once (OnAdLoaded is raised inside LoadAd) and, as the SDK does,
    /// shows it once loaded; Hide and Show switch it off and on. Shown says whether it is on screen
    /// now; ShowCount counts, over all banners, the times a banner came on screen.
    /// </summary>
    public class BannerView
    {
        /// <summary>How many times any banner came on screen. A test may set it back to 0.</summary>
        public static int ShowCount = 0;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly string m_AdUnitId;
        private readonly AdSize m_Size;
        private readonly AdPosition m_Position;
        private bool m_Loaded = false;
        private bool m_Hidden = false;
        private bool m_Destroyed = false;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_AdUnitId = adUnitId;
            m_Size = adSize;
            m_Position = position;
        }

        public string AdUnitId
        {
            get { return m_AdUnitId; }
        }

        public AdSize Size
        {
            get { return m_Size; }
        }

        public AdPosition Position
        {
            get { return m_Position; }
        }

        /// <summary>True while the banner is on screen.</summary>
        public bool Shown { get; private set; }

        public bool IsLoaded
        {
            get { return m_Loaded; }
        }

        public void LoadAd(AdRequest request)
        {
            if (m_Destroyed)
            {
                return;
            }
            if (request == null || string.IsNullOrEmpty(m_AdUnitId))
            {
                Raise(OnAdFailedToLoad, new AdFailedToLoadEventArgs { Message = "Invalid request" });
                return;
            }
            m_Loaded = true;
            Raise(OnAdLoaded, EventArgs.Empty);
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
            if (shown && !Shown)
            {
                ShowCount++;
            }
            Shown = shown;
        }

        private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
