using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The game's wrapper over the ads plugin: one banner, one interstitial and the rewarded video.
/// Banners and interstitials are not shown once the no-ads purchase is made (m_IsGameBought).
/// </summary>
public class SAdsManager : MonoBehaviour
{
	static SAdsManager instance = null;

	// Made-up ad unit ids, not tied to any account.
	private string m_AppId = "ca-app-pub-0000000000000000~0000000000";
	private string m_BannerUnitId = "ca-app-pub-0000000000000000/0000000001";
	private string m_InterstitialUnitId = "ca-app-pub-0000000000000000/0000000002";
	private string m_VideoRewardUnitId = "ca-app-pub-0000000000000000/0000000003";

	/// <summary>
	/// Seconds between two interstitials; ShowInterstitial(true) ignores it.
	/// </summary>
	private float m_InterstitialInterval = 90f;

	/// <summary>Raised when a banner has loaded (the plugin shows a loaded banner by itself).</summary>
	public event Action m_BannerReady;
	/// <summary>Raised when the rewarded video was watched to the end.</summary>
	public event Action m_VideoRewardOK;
	/// <summary>Raised when the rewarded video closes, watched or not, or could not be shown.</summary>
	public event Action m_VideoRewardClose;

	private BannerView m_Banner;
	private InterstitialAd m_Interstitial;
	private RewardBasedVideoAd m_VideoReward;
	private float m_LastInterstitialTime = float.MinValue;

	public static SAdsManager GetInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("SAdsManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<SAdsManager>();
		}
		return instance;
	}

	void Awake()
	{
		MobileAds.Initialize(m_AppId);
	}

	void OnDestroy()
	{
		if (m_VideoReward != null)
		{
			m_VideoReward.OnAdRewarded -= HandleVideoRewarded;
			m_VideoReward.OnAdClosed -= HandleVideoClosed;
		}
		if (m_Banner != null)
		{
			m_Banner.Destroy();
		}
		if (m_Interstitial != null)
		{
			m_Interstitial.Destroy();
		}
	}

	private bool IsGameBought()
	{
		return SGamePackageSave.GetInstance().m_IsGameBought;
	}

	private AdRequest CreateRequest()
	{
		return new AdRequest.Builder().Build();
	}

	public void LoadBanner(AdPosition position)
	{
		if (m_Banner != null)
		{
			m_Banner.Destroy();
			m_Banner = null;
		}
		if (IsGameBought())
		{
			return;
		}
		m_Banner = new BannerView(m_BannerUnitId, AdSize.SmartBanner, position);
		m_Banner.OnAdLoaded += HandleBannerLoaded;
		m_Banner.LoadAd(CreateRequest());
	}

	public void ShowBanner()
	{
		if (m_Banner == null)
		{
			return;
		}
		if (IsGameBought())
		{
			m_Banner.Destroy();
			m_Banner = null;
			return;
		}
		m_Banner.Show();
	}

	public void HideBanner()
	{
		if (m_Banner != null)
		{
			m_Banner.Hide();
		}
	}

	private void HandleBannerLoaded(object sender, EventArgs args)
	{
		// A banner loaded after the purchase never stays on screen.
		if (IsGameBought())
		{
			HideBanner();
			return;
		}
		if (m_BannerReady != null)
		{
			m_BannerReady();
		}
	}

	public void LoadInterstitial()
	{
		if (IsGameBought() || (m_Interstitial != null && m_Interstitial.IsLoaded()))
		{
			return;
		}
		if (m_Interstitial != null)
		{
			m_Interstitial.Destroy();
		}
		m_Interstitial = new InterstitialAd(m_InterstitialUnitId);
		m_Interstitial.LoadAd(CreateRequest());
	}

	/// <summary>
	/// Shows the loaded interstitial. Without _force it waits m_InterstitialInterval seconds after
	/// the last one. A shown interstitial is used up; the next LoadInterstitial loads another.
	/// </summary>
	public void ShowInterstitial(bool _force)
	{
		if (IsGameBought() || m_Interstitial == null || !m_Interstitial.IsLoaded())
		{
			return;
		}
		if (!_force && Time.realtimeSinceStartup - m_LastInterstitialTime < m_InterstitialInterval)
		{
			return;
		}
		m_LastInterstitialTime = Time.realtimeSinceStartup;
		m_Interstitial.Show();
	}

	/// <summary>
	/// The plugin's rewarded video, with this manager's handlers added once to the current one.
	/// </summary>
	private RewardBasedVideoAd VideoReward()
	{
		if (m_VideoReward != RewardBasedVideoAd.Instance)
		{
			m_VideoReward = RewardBasedVideoAd.Instance;
			m_VideoReward.OnAdRewarded += HandleVideoRewarded;
			m_VideoReward.OnAdClosed += HandleVideoClosed;
		}
		return m_VideoReward;
	}

	public void LoadVideoReward()
	{
		if (!VideoReward().IsLoaded())
		{
			VideoReward().LoadAd(CreateRequest(), m_VideoRewardUnitId);
		}
	}

	public bool IsVideoRewardLoaded()
	{
		return VideoReward().IsLoaded();
	}

	/// <summary>
	/// Plays the rewarded video. With none loaded it closes at once, so the caller cleans up.
	/// </summary>
	public void ShowRewardBasedVideo()
	{
		if (VideoReward().IsLoaded())
		{
			VideoReward().Show();
		}
		else
		{
			HandleVideoClosed(this, EventArgs.Empty);
		}
	}

	private void HandleVideoRewarded(object sender, Reward args)
	{
		if (m_VideoRewardOK != null)
		{
			m_VideoRewardOK();
		}
	}

	private void HandleVideoClosed(object sender, EventArgs args)
	{
		if (m_VideoRewardClose != null)
		{
			m_VideoRewardClose();
		}
	}
}
