// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): a full-screen interstitial ad.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A full-screen ad. LoadAd loads it at once (OnAdLoaded inside LoadAd). Show, when loaded,
    /// runs OnAdOpening then OnAdClosed (the player closes it) and uses the ad up, so it must be
    /// loaded again. ShowCount counts the interstitials shown, over all of them.
    /// </summary>
    public class InterstitialAd
    {
        /// <summary>How many interstitials were shown. A test may set it back to 0.</summary>
        public static int ShowCount = 0;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private readonly string m_AdUnitId;
        private bool m_Loaded = false;
        private bool m_Destroyed = false;

        public InterstitialAd(string adUnitId)
        {
            m_AdUnitId = adUnitId;
        }

        public string AdUnitId
        {
            get { return m_AdUnitId; }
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
            Raise(OnAdOpening, EventArgs.Empty);
            Raise(OnAdClosed, EventArgs.Empty);
        }

        public void Destroy()
        {
            m_Destroyed = true;
            m_Loaded = false;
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
