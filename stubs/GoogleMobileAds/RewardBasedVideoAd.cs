// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): the rewarded video singleton.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The one rewarded video (Instance). LoadAd loads it at once (OnAdLoaded inside LoadAd). Show,
    /// when loaded, plays it to the end: OnAdOpening, OnAdStarted, OnAdRewarded (RewardType,
    /// RewardAmount), OnAdClosed; the video is then used up. ShowCount counts the videos shown.
    /// </summary>
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance = null;

        /// <summary>How many rewarded videos were shown. A test may set it back to 0.</summary>
        public static int ShowCount = 0;

        /// <summary>The reward the ad unit gives (set on the ad service's side in the real SDK).</summary>
        public static string RewardType = "Reward";
        public static double RewardAmount = 1;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private bool m_Loaded = false;
        private string m_AdUnitId = null;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        /// <summary>
        /// For tests: forgets the instance (and the handlers added to it) and sets every ads
        /// counter (BannerView, InterstitialAd, RewardBasedVideoAd ShowCount) back to 0.
        /// </summary>
        public static void ResetStandIn()
        {
            instance = null;
            ShowCount = 0;
            BannerView.ShowCount = 0;
            InterstitialAd.ShowCount = 0;
            RewardType = "Reward";
            RewardAmount = 1;
        }

        /// <summary>The ad unit of the last load, null before.</summary>
        public string AdUnitId
        {
            get { return m_AdUnitId; }
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            if (request == null || string.IsNullOrEmpty(adUnitId))
            {
                Raise(OnAdFailedToLoad, new AdFailedToLoadEventArgs { Message = "Invalid request" });
                return;
            }
            m_AdUnitId = adUnitId;
            m_Loaded = true;
            Raise(OnAdLoaded, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
            {
                return;
            }
            m_Loaded = false;
            ShowCount++;
            Raise(OnAdOpening, EventArgs.Empty);
            Raise(OnAdStarted, EventArgs.Empty);
            Raise(OnAdRewarded, new Reward { Type = RewardType, Amount = RewardAmount });
            Raise(OnAdClosed, EventArgs.Empty);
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
