// Stand-in for the Google Mobile Ads plugin (outside code, the ad service is not rebuilt): the rewarded video singleton.
using System;

namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The one rewarded video (Instance). LoadAd loads it at once. Show, when loaded, plays it to
    /// the end: OnAdRewarded, then OnAdClosed; the video is then used up. ShowCount counts the
    /// videos shown.
    /// </summary>
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance = null;

        /// <summary>How many rewarded videos were shown. A test may set it back to 0.</summary>
        public static int ShowCount = 0;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private bool m_Loaded = false;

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
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_Loaded = true;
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
            if (OnAdRewarded != null)
            {
                OnAdRewarded(this, new Reward());
            }
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}
