/*
 * Runs the game's main screen. On Start it reads the saved game package to fill the level bar,
 * star badge, four need bars and coin/gem labels, then tries the daily reward, the decoration
 * invite and the welcome/weekend purchase offer in that order, and finally a random video-reward
 * offer. It subscribes to SGameIA level and parameter events and to SAdsManager banner and video
 * callbacks, and removes them in OnDisable or when the matching popup closes. While the menu is
 * hidden, level-up and need-change effects are queued in ChangedValues, and MenuAnimationEnd
 * replays them once the menu is visible again. Navigation methods play the Fade tween and load
 * another scene from its completion listener, and Escape opens an exit popup that quits only once
 * the user has confirmed and the save has reported finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Random = UnityEngine.Random;

/// <summary>
/// Unity calls Awake, Start, Update and OnDisable on this component; every other public method is
/// an entry point for UI buttons, tweens or events.
/// </summary>
public class MainScreenCtrl : MonoBehaviour {

	/// <summary>
	/// Store item identifier that is only passed to Purchaser to get the localized price shown in
	/// the welcome offer popup.
	/// </summary>
	private const string WelcomeBuyElement = "com.nortavex.pocoyo.talkingpocoyo2.welcome2";

	/// <summary>
	/// Rotation tweens for the two side menus: ToggleMenuRotation plays or reverses them, and
	/// HideMainMenu always reverses them.
	/// </summary>
	public UIRotationTween LeftMenuTween;
	public UIRotationTween RigthMenuTween;

	/// <summary>
	/// Scene object that is switched on and off rather than instantiated; while it is active,
	/// tryVideoReward does not offer a video.
	/// </summary>
	public GameObject DailyReward;

	/// <summary>
	/// Prefabs instantiated under this transform by tryVideoReward; a null prefab means that branch
	/// shows nothing.
	/// </summary>
	public GameObject VideoRewardCoins;
	public GameObject VideoRewardGems;

	/// <summary>
	/// Shared input-blocking overlay: each popup path turns it on when opening and off in its own
	/// close handler.
	/// </summary>
	public GameObject BlockedScreen;
	public GameObject ExitPopup;
	/// <summary>
	/// The microphone receives listener and BlockedScreen by ref in checkMicrophone.
	/// </summary>
	public UIMicrophoneMain microphone;
	public TalkListen listener;

	/* Decoration UI that allows the user to go decorate his/her room  */
	public DecorationUI decoration;

	[Header("Hide Main Menu")]

	public UIPositionTween LeftPositionTween;
	public UIPositionTween RightPositionTween;
	public UIPositionTween StarPositionTween;
	public UIPositionTween HomePositionTween;
	public UIPositionTween TopPositionTween;
	public UISpriteTween   HomeSpriteTween;

	[Header("Counters")]

    public Image Sleep;
    public Image Hygiene;
    public Image Hungry;
    public Image Happiness;

	[Header ("Player Level")]

	public Image Level;
	public Text LevelText;
	/// <summary>
	/// Hidden by StarBadgeUpdate when no stars remain.
	/// </summary>
	public GameObject StarsCounter;
	public Text Stars;

	[Header("Coins & Gems")]

	public Text Coins;
	public Text Gems;
	public Text TopCoins;
	public Text TopGems;

	[Header("Transition Scene Fade")]

	public UIColorTween Fade;

	[Header("Button Particle Systems")]

	public ParticleSystem SleepPS;
	public ParticleSystem HygienePS;
	public ParticleSystem HungryPS;
	public ParticleSystem HappinessPS;
	public ParticleSystem LevelPS;
	public ParticleSystem LevelPS2;

	[Header("Coin Reward")]

	public GameObject CoinRewardObject;
	public ParticleSystem CoinReward;
	public ParticleSystem SubcoinReward;

	[Header("Coins/Gems VideoReward")]

	public GameObject CoinsVideoReward;
	public GameObject GemsVideoReward;

	[Header("Gift Box")]

	public GameObject giftBox;
	public GameObject popupLevelup;
	public GameObject popupBuyWeekend;
	public GameObject popupBuyWelcome;
	public GameObject popupDecoration;
	private GameObject giftBoxCurrent;
	private GameObject popupLevelupCurrent;
	private GameObject popupBuyWelcomeWeekendCurrent;
	private GameObject popupDecorationCurrent;
	private GameObject popupVideoRewardCurrent;
    /// <summary>
    /// Tells videoRewardSaw whether to grant coins (true) or gems (false); tryVideoReward sets it
    /// when it picks a popup.
    /// </summary>
    private bool isVideoRewardCoins = true; 
	/// <summary>
	/// Cleared by launchVideoReward and set by videoRewardOK; videoRewardCancel reads it to choose
	/// between granting and logging a refusal.
	/// </summary>
	private bool isVideoRewardSaw;

	[Header ("Pocoyo Levels Particles")]

	public ParticleSystem Sleep3dPS;
    public ParticleSystem Hygiene3dPS;
    public ParticleSystem Hungry3dPS;
    public ParticleSystem Happiness3dPS;
	
	[Header("New Clothes Notification")]

	public GameObject MainNotification;

	public GameObject homeNotification;
	public GameObject clotheBtnNotification;
	public GameObject decorationNotification;

	/// <summary>
	/// While true, Escape does not open the exit popup.
	/// </summary>
	[HideInInspector]
	public bool isPopupGiftPlayGroundShowing = false;

	// Variables para control de salida y guardado
	private bool isQuitYes = false;
	private bool isSaveFinished = false;

	// Variable para saber si se ha lanzado el popupde decoracion
	private bool isPopupDecorationLaunched = false;

	/*	Parameters of the items and their prices	
	 */
	public ParametersDataGame dataGems;
        public Button decorationButton;
        /// <summary>
        /// Hidden by HideMainMenuInDecoration and shown again by ShowMainMenu.
        /// </summary>
        public Button topShopButton;

	private void Awake() {
		// A global Input setting, so each touch reports a single finger for the whole app, not
		// only this screen.
		Input.multiTouchEnabled = false;
	}

	private void Start() {
        checkMicrophone();

		// Order matters: the daily reward and decoration steps set the state (DailyReward active,
		// isPopupDecorationLaunched) that the later offer checks read.
		launchDailyReward();
		tryLaunchPopupDecoration();
		tryLaunchPopupBuyWelcomeWeekend();

		// Static events; the handlers stay bound until OnDisable removes them.
		SGameIA.OnLevelUp += OnLevelUp;
		SGameIA.OnLevelUpPopup += launchPopupLevelUp;
		SGameIA.OnParameterChanged += ValueChanged;

		// At the last level there is no next threshold, so the bar is shown empty instead of
		// indexing past the end of NextLevelXp.
		if (SGamePackageSave.GetInstance().m_Level < SGameIA.data.NextLevelXp.Length)
		{
			var CurrentLevel = SGamePackageSave.GetInstance().m_Level;
			var CurrentXP = SGamePackageSave.GetInstance().m_LevelPoints;
			var NextLevelXp = SGameIA.data.NextLevelXp[CurrentLevel];
			float XpFloat = CurrentXP;
			float FutureXpFloat = NextLevelXp;
			// Both values are converted to float so the division is not integer division; for
			// example, 30 points toward 120 gives a fill of 0.25.
			float Amount = XpFloat / FutureXpFloat;
			Level.fillAmount = Amount;
			LevelText.text = CurrentLevel.ToString();
			StarBadgeUpdate();
		}
		else
		{
			Level.fillAmount = 0;
			LevelText.text = SGamePackageSave.GetInstance().m_Level.ToString();
			StarBadgeUpdate();
		}

	    // Mathf.Clamp01 keeps out-of-range saved values inside the 0 to 1 fill range.
	    Sleep.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_sleep/100f);
        Hygiene.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_hygiene / 100f);
        Hungry.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_hungry / 100f);
        Happiness.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_happiness / 100f);

		/*	Show banner ad
		*/
		SAdsManager.GetInstance().LoadBanner(AdPosition.Top);
		// ShowBanner runs when the manager raises m_BannerReady; OnDisable removes it.
		SAdsManager.GetInstance().m_BannerReady += ShowBanner;

		/* Prepare interstitial ad
		*/
		SAdsManager.GetInstance().LoadInterstitial();
		// Called after the other popups so its checks see their state; it may still show nothing,
		// by chance or because the ad is not loaded.
		tryVideoReward();

		updateCoinsGems();

		// Both badges start off; outside tutorial mode UpdateNotificationBadge sets them from the
		// inventory.
		homeNotification.SetActive(false);
        clotheBtnNotification.SetActive(false);

		if(!SPermanetVariables.InTutorialMode)
		{
			UpdateNotificationBadge();
		}
		SPermanetVariables.isInitializeGame = true;
	}

    /// <summary>
    /// Copies the session microphone flag into the save only when it is true, so a false session
    /// value never clears a saved true, then saves and shows the microphone button. Start,
    /// UpdateNotificationBadge and ShowMainMenu each call it, so each of those triggers a save.
    /// </summary>
    void checkMicrophone()
    {
        // If we are in tutorial mode we do not have to see the microphone
        if (SPermanetVariables.InTutorialMode)
            return;

        Debug.Log("checkMicrophoneShow MicrophoneShow " + SPermanetVariables.isMicrophoneShow);
        
        if (SPermanetVariables.isMicrophoneShow)
            SGamePackageSave.GetInstance().m_IsMicrophoneShow = SPermanetVariables.isMicrophoneShow;

        SSaveLoad.save();

        microphone.gameObject.SetActive(true);
        microphone.checkButtonMicrophoneShow(ref listener, ref BlockedScreen);
    }

	/// <summary>
	/// Plays the clothes, TV and decoration notifications when their save flags allow, sets both
	/// clothes badges, then rechecks the microphone.
	/// </summary>
	public void UpdateNotificationBadge()
	{
		// The panel notification needs both new clothes and needShowNewClothnotification, while
		// the badges below need only new clothes.
		if (SGamePackageSave.GetInstance ().m_inventory.HasNewClothes () && SGamePackageSave.GetInstance().needShowNewClothnotification) 
		{
			MainNotification.GetComponent<ManagerNotificationPanel>().playTween(ManagerNotificationPanel.notificationType.NT_CLOTHES);
		}

		homeNotification.SetActive (SGamePackageSave.GetInstance ().m_inventory.HasNewClothes ());
		clotheBtnNotification.SetActive (SGamePackageSave.GetInstance ().m_inventory.HasNewClothes ());

        // GotoRoomTVFeature opens the living room. The TV hint is skipped while that room is
        // the last one loaded.
        if (SGamePackageSave.GetInstance().m_TVShowed == false && SGamePackageSave.GetInstance().lastRoomLoaded != (int)RoomID.RI_LIVINGROOM) {
            MainNotification.GetComponent<ManagerNotificationPanel>().playTween(ManagerNotificationPanel.notificationType.NT_FEATURETV);
        }

        // Uses the same save flag that tryLaunchPopupDecoration requires before it opens its
        // invite.
        if (SGamePackageSave.GetInstance().NeedPlayDecorationTutorial) {
        MainNotification.GetComponent<ManagerNotificationPanel>().playTween(ManagerNotificationPanel.notificationType.NT_DECORATION);
        }
        checkMicrophone();


    }

	/// <summary>
	/// Only the static and banner subscriptions are removed here; popup and video callbacks are
	/// removed in their own close handlers.
	/// </summary>
	private void OnDisable() {
		SGameIA.OnLevelUp -= OnLevelUp;
		SGameIA.OnLevelUpPopup -= launchPopupLevelUp;
		SGameIA.OnParameterChanged -= ValueChanged;
		SAdsManager.GetInstance().m_BannerReady -= ShowBanner;
	}

	public void ShowBanner() {
		SAdsManager.GetInstance().ShowBanner();
	}

	/// <summary>
	/// While the menu is hidden, -1 is queued at most once (Contains prevents duplicates), and
	/// MenuAnimationEnd later maps it to DoOnLevelUp; when the menu is visible the effect runs at
	/// once.
	/// </summary>
	public void OnLevelUp() {
		if (isHiden == true && ChangedValues.Contains(-1) == false) {
			ChangedValues.Add(-1);
		} else if (isHiden == false) {
			DoOnLevelUp();
		}
	}

	/* Videoreward offers an ad to the user to win coins or gems
	*/
	private void tryVideoReward(){

		// Critacl conditions to launch the video reward popup
		if(!SAdsManager.GetInstance().IsVideoRewardLoaded() || !SPermanetVariables.isVideoRewardLauncherd || 
			SGamePackageSave.GetInstance().NeedPlayTutorial || DailyReward.gameObject.activeSelf || isPopupDecorationLaunched)
			return;

		// Random number to decide which video reward popup is shown, if any
		int r = UnityEngine.Random.Range(0,4);

		// Video reward Coins
		if(r == 2)
		{
			// The integer Random.Range excludes its upper bound, so r is 0 to 3: 2 offers coins, 3
			// offers gems, and 0 or 1 offer nothing, giving each popup a 1-in-4 chance.
			if (VideoRewardCoins != null)
			{
				isVideoRewardCoins = true;
				// Accepting launches the ad through launchVideoReward; declining closes the popup
				// through destroyVideoReward.
				popupVideoRewardCurrent = Instantiate(VideoRewardCoins, transform);
				popupVideoRewardCurrent.GetComponent<PopUpMarketGems>().acceptBuy += launchVideoReward;
				popupVideoRewardCurrent.GetComponent<PopUpMarketGems>().noAcceptBuy += destroyVideoReward;
				SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1);
				// The overlay stays on while the ad plays and is cleared by videoRewardCancel or
				// destroyVideoReward.
				BlockedScreen.SetActive(true);
			}
		}

		// Video reward Gems
		else if(r == 3)
		{
			if (VideoRewardGems != null)
			{
				// False makes videoRewardSaw grant gems instead of coins.
				isVideoRewardCoins = false;
				popupVideoRewardCurrent = Instantiate(VideoRewardGems, transform);
				popupVideoRewardCurrent.GetComponent<PopUpMarketGems>().acceptBuy += launchVideoReward;
				popupVideoRewardCurrent.GetComponent<PopUpMarketGems>().noAcceptBuy += destroyVideoReward;
				SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1);
				BlockedScreen.SetActive(true);
			}
		}

		

	}

	/* Launch the video reward
	*/
	private void launchVideoReward(){

		// Deactivate it to show just one time
		SPermanetVariables.isVideoRewardLauncherd = false;

		// Reset before subscribing, so a grant follows only an OK callback from this showing.
		isVideoRewardSaw = false;
		// Callbacks from Ad Video Reward plugin
		SAdsManager.GetInstance().m_VideoRewardOK += videoRewardOK;
		// videoRewardCancel runs when the ad closes; it unsubscribes both callbacks and decides
		// the reward from isVideoRewardSaw, so OK must arrive before close for a grant.
		SAdsManager.GetInstance().m_VideoRewardClose += videoRewardCancel;

		// Show the Video Reward ad
		SAdsManager.GetInstance().ShowRewardBasedVideo();
	}

	/* The ad has finished in the correct way, so the user can win the reward
	*/
	private void videoRewardOK(){
		
		Debug.Log ("videoRewardOK");
		
		// Only records completion; the reward itself is granted through videoRewardCancel once the
		// ad closes.
		isVideoRewardSaw = true;

	}

	/* When the ad it is completed
	*/
	private void videoRewardSaw(){

		// Coins
		if(isVideoRewardCoins)
		{
			// Runs one second after the ad closes, through Invoke from videoRewardCancel, and
			// grants a fixed 20 coins or 5 gems.
			SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BUY_COINS);
			Debug.Log ("pruebaEmit");
			CoinsVideoReward.SetActive(true);
			SGamePackageSave.GetInstance().m_Coins += 20;
		}

		// Gems
		else
		{
			SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BUY_GEMS);
			GemsVideoReward.SetActive(true);
			SGamePackageSave.GetInstance().m_Gems += 5;
		}

		// Labels are refreshed before saving so the screen shows the new balance right away.
		updateCoinsGems();

		SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_PUBLI_VIDEOREWARD_TRUE);
		// Saves the granted balance.
		SSaveLoad.save();
	}

	/* Destroy the popup of the video reward
	*/
	private void videoRewardCancel(){

		BlockedScreen.SetActive(false);
		SAdsManager.GetInstance().m_VideoRewardOK -= videoRewardOK;
		SAdsManager.GetInstance().m_VideoRewardClose -= videoRewardCancel;

		// The popup is destroyed only now, so it stays behind the ad while the ad plays.
		Destroy(popupVideoRewardCurrent);

		if(!isVideoRewardSaw)
		{
			// Firebase event
			SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_PUBLI_VIDEOREWARD_FALSE);
		}

		else
		{
			// Invoke finds the method by its string name, so renaming videoRewardSaw without
			// changing this string means no reward is granted; the call is delayed by 1 second.
			Invoke("videoRewardSaw", 1.0f);
		}
	}

	/* Destroy the popup without launching the reward ad
	*/
	private void destroyVideoReward(){

		// The user declined before any ad ran, so no ad callbacks need removing; only the popup's
		// own handlers are unhooked.
		BlockedScreen.SetActive(false);
		SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_PUBLI_VIDEOREWARD_FALSE);
		popupVideoRewardCurrent.GetComponent<PopUpMarketGems>().acceptBuy -= launchVideoReward;
		popupVideoRewardCurrent.GetComponent<PopUpMarketGems>().noAcceptBuy -= destroyVideoReward;
		Destroy(popupVideoRewardCurrent);
	}

	/* Launch the Daily reward gift
	*/
	private void launchDailyReward()
	{
		// The saved string must parse as a date, or DateTime.Parse throws; this happens before the
		// DailyReward null check.
		DateTime dateSave = DateTime.Parse(SGamePackageSave.GetInstance().m_TimeDailyReward);
		// Days counts whole 24-hour spans from today's midnight: a saved time of 20:00 yesterday
		// gives 4 hours and Days 0, while a saved midnight yesterday gives Days 1.
		TimeSpan dateCheck = DateTime.Today.Subtract (dateSave);

		if (DailyReward != null && !SGamePackageSave.GetInstance().NeedPlayTutorial)
		{
			if (!SGamePackageSave.GetInstance().m_DailyRewardDone || dateCheck.Days >= 1)
			{
				// The DailyReward component can veto the popup through its launchDailyReward flag,
				// and then nothing is shown or blocked.
				if (!DailyReward.GetComponent<DailyReward>().launchDailyReward)
				{
					return;
				}

				BlockedScreen.SetActive(true);
				DailyReward.SetActive(true);

				// Removed again in destroyDailyReward so repeated launches do not add duplicate
				// handlers.
				DailyReward.GetComponent<DailyReward>().rewardFinish += destroyDailyReward;
				SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1);
			}
		}
	}

	/* Close the daily reward gift
	*/
	private void destroyDailyReward()
	{
		// Labels are refreshed because the reward changed the balance.
		updateCoinsGems();
		BlockedScreen.SetActive(false);

		DailyReward.GetComponent<DailyReward>().rewardFinish -= destroyDailyReward;
		DailyReward.SetActive(false);
	}

	private void tryLaunchPopupDecoration()
	{
		// Reset on every call, so an attempt that returns early leaves the flag false for the
		// later checks in Start.
		isPopupDecorationLaunched = false;

		// The session flag is set to true below, so once the invite has been shown, later calls
		// return here while that flag stays true.
		if (SPermanetVariables.InTutorialMode || SPermanetVariables.m_IsPopupDecorationLaunched || !SGamePackageSave.GetInstance().NeedPlayDecorationTutorial)
		{
			return;
		}

		BlockedScreen.SetActive(true);
		popupDecorationCurrent = Instantiate(popupDecoration, transform);
		popupDecorationCurrent.GetComponent<PopUpMarketGems>().acceptBuy += showPopupDecoration;
		popupDecorationCurrent.GetComponent<PopUpMarketGems>().noAcceptBuy += closePopupDecoration;
		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_LEVELUP);

		isPopupDecorationLaunched = true;
		SPermanetVariables.m_IsPopupDecorationLaunched = true;
	}

	/* Shows the decoration room
	*/
	private void showPopupDecoration()
	{
		// Accepting unhooks and destroys the invite, then opens the decoration UI.
		popupDecorationCurrent.GetComponent<PopUpMarketGems>().acceptBuy -= showPopupDecoration;
		popupDecorationCurrent.GetComponent<PopUpMarketGems>().noAcceptBuy -= closePopupDecoration;
		Destroy(popupDecorationCurrent);

		BlockedScreen.SetActive(false);

		openDecoration();
	}

	/* Close the decoration popup
            */
	private void closePopupDecoration()
	{
		popupDecorationCurrent.GetComponent<PopUpMarketGems>().acceptBuy -= showPopupDecoration;
		popupDecorationCurrent.GetComponent<PopUpMarketGems>().noAcceptBuy -= closePopupDecoration;
		Destroy(popupDecorationCurrent);

		BlockedScreen.SetActive(false);
	}

	public void openDecoration()
	{
		// Sets the variable to true to stop creating filters in the Notification Manager in the Update method
		SPermanetVariables.m_isNotificationDecorationTouched = true;
        
		// All sound effects stop before the UI switches to decoration mode.
		SSoundManager.GetInstance().stopAllSFX();
		decoration.switchMainUIDecoration();
	}

	/* Attempt to show the popup that offers the weekend item on the weekend
	*/
	private void tryLaunchPopupBuyWelcomeWeekend()
	{
		// Condition to not show the popup while is in tutorial mode
		if(SPermanetVariables.InTutorialMode || isPopupDecorationLaunched  || SPermanetVariables.m_IsItemWelcomeWeekendShow == true)
			return;

		// Decision table: if the item is not bought and no date is stored, store now and show the
		// welcome offer; if not bought with a stored date, Friday to Sunday picks weekend or
		// welcome at random, and other days show welcome only within 2 days of the stored date; if
		// bought, only Friday to Sunday shows the weekend offer.
		SGamePackageSave instance = SGamePackageSave.GetInstance();

		string dateWelcomeItemBought = instance.m_TimeWelcomeItemBought;

		if(!instance.m_IsWelcomeItemBought)
		{
			if(dateWelcomeItemBought != String.Empty)
			{
				DayOfWeek d = DateTime.Now.DayOfWeek;
				
				if(d == DayOfWeek.Friday || d == DayOfWeek.Saturday || d == DayOfWeek.Sunday )
				{
					// Range(0,2) returns 0 or 1, so each offer has an even chance.
					int r = UnityEngine.Random.Range(0,2);

					if(r == 0)
					{
						launchPopupBuyWeekend();
					}
					else
					{
						launchPopupBuyWelcome();
					}

				}
				else
				{
					DateTime timeBought = DateTime.Parse(dateWelcomeItemBought);
					TimeSpan dayLeft = DateTime.Now.Subtract(timeBought);

					// For example, a stored time of Monday 10:00 checked on Wednesday at 09:00
					// gives 1.96 days and shows the offer, while Wednesday at 11:00 gives 2.04
					// days and does not.
					if(dayLeft.TotalDays < 2)
					{
						launchPopupBuyWelcome();
					}
				}
			}
			else
			{
				// Just once
				instance.m_TimeWelcomeItemBought = System.DateTime.Now.ToString();

				launchPopupBuyWelcome();
			}
		}
		else
		{
			DayOfWeek d = DateTime.Now.DayOfWeek;
			
			if(d == DayOfWeek.Friday || d == DayOfWeek.Saturday || d == DayOfWeek.Sunday )
			{
				launchPopupBuyWeekend();
			}
		}
	}

	/* Launch the popup to buy the welcome item
	*/
	private void launchPopupBuyWelcome()
	{
		BlockedScreen.SetActive(true);
		// Setting this session flag makes later calls of tryLaunchPopupBuyWelcomeWeekend return
		// early.
		SPermanetVariables.m_IsItemWelcomeWeekendShow = true;

		popupBuyWelcomeWeekendCurrent = Instantiate(popupBuyWelcome, transform);

		popupBuyWelcomeWeekendCurrent.GetComponent<PopUpMarketGems>().acceptBuy += showPopupBuyWelcomeWeekend;
		popupBuyWelcomeWeekendCurrent.GetComponent<PopUpMarketGems>().noAcceptBuy += closePopupBuyWelcomeWeekend;

		// The description text comes from Translation by key.
		popupBuyWelcomeWeekendCurrent.GetComponent<PopupBuyData>().setDescription(Translation.GetInstance().getString("753a95f11432405a"));

		// The displayed price is looked up from Purchaser for WelcomeBuyElement.
		popupBuyWelcomeWeekendCurrent.GetComponent<PopupBuyData>().setPrice(Purchaser.GetInstance().getStringItemMarket(WelcomeBuyElement));

		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_LEVELUP);
	}

	/* Launch the popup to buy the weekend item
	*/
	private void launchPopupBuyWeekend()
	{
		BlockedScreen.SetActive(true);
		SPermanetVariables.m_IsItemWelcomeWeekendShow = true;

		popupBuyWelcomeWeekendCurrent = Instantiate(popupBuyWeekend, transform);

		popupBuyWelcomeWeekendCurrent.GetComponent<PopUpMarketGems>().acceptBuy += showPopupBuyWelcomeWeekend;
		popupBuyWelcomeWeekendCurrent.GetComponent<PopUpMarketGems>().noAcceptBuy += closePopupBuyWelcomeWeekend;

		popupBuyWelcomeWeekendCurrent.GetComponent<PopupBuyData>().setDescription(Translation.GetInstance().getString("344f482ab8a610ea"));
		// The weekend offer is shown with an empty price.
		popupBuyWelcomeWeekendCurrent.GetComponent<PopupBuyData>().setPrice("");

		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_LEVELUP);
	}

	/* Shows the item to buy in the market
	*/
	private void showPopupBuyWelcomeWeekend()
	{
		popupBuyWelcomeWeekendCurrent.GetComponent<PopUpMarketGems>().acceptBuy -= showPopupBuyWelcomeWeekend;
		popupBuyWelcomeWeekendCurrent.GetComponent<PopUpMarketGems>().noAcceptBuy -= closePopupBuyWelcomeWeekend;
		Destroy(popupBuyWelcomeWeekendCurrent);

		BlockedScreen.SetActive(false);

		// Accepting goes to the gems market; GotoGems returns early in tutorial mode, but this
		// offer is never launched in tutorial mode.
		GotoGems();
	}

	/* Close the popup to buy the item
	*/
	private void closePopupBuyWelcomeWeekend()
	{
		popupBuyWelcomeWeekendCurrent.GetComponent<PopUpMarketGems>().acceptBuy -= showPopupBuyWelcomeWeekend;
		popupBuyWelcomeWeekendCurrent.GetComponent<PopUpMarketGems>().noAcceptBuy -= closePopupBuyWelcomeWeekend;
		Destroy(popupBuyWelcomeWeekendCurrent);

		BlockedScreen.SetActive(false);
	}

	/*	Launch the poup of reward level up	*/
	private void launchPopupLevelUp()
	{
		// Subscribed to SGameIA.OnLevelUpPopup; only acceptBuy is hooked, so the popup closes only
		// through launchGiftLevelUp.
		BlockedScreen.SetActive(true);
		popupLevelupCurrent = Instantiate(popupLevelup, transform);
		popupLevelupCurrent.GetComponent<PopUpMarketGems>().acceptBuy +=  launchGiftLevelUp;

		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_LEVELUP);
	}

	/*	Launch gift level up	*/
	private void launchGiftLevelUp()
	{
		popupLevelupCurrent.GetComponent<PopUpMarketGems>().acceptBuy -= launchGiftLevelUp;
		Destroy(popupLevelupCurrent);

		// Creates the gift and saves the data

		BoxGift bg = new BoxGift();
		// The generated gift is stored in the save package, where saveItemsInPackage reads it.
		SGamePackageSave.GetInstance().m_TemporalGiftLevelUp = bg.getSpecialBox(ref SGameIA.data.foodDataItem);
		// The rewards are credited and saved before the gift box animation starts.
		saveItemsInPackage();

		giftBoxCurrent = Instantiate(giftBox, transform);
		giftBoxCurrent.SetActive(true);
		giftBoxCurrent.GetComponent<GiftBoxMarket>().setData(ref SGameIA.data);

		// giftBoxFinish runs when the box animation ends and removes this handler.
		giftBoxCurrent.GetComponent<GiftBoxMarket>().giftStatic.GetComponent<DailyRewardGiftStatic>().giftAnimationsFinish += giftBoxFinish;
	}

	/*	What happens when the box has finished animating	*/
	private void giftBoxFinish()
	{
		// In tutorial mode the overlay stays on and tutorialChangeAction advances the tutorial
		// instead.
		if(!SPermanetVariables.InTutorialMode)
			BlockedScreen.SetActive(false);

		giftBoxCurrent.GetComponent<GiftBoxMarket>().giftStatic.GetComponent<DailyRewardGiftStatic>().giftAnimationsFinish -= giftBoxFinish;
		Destroy(giftBoxCurrent);

		Debug.Log ("FINISH");
		updateCoinsGems();

		if(SPermanetVariables.InTutorialMode)
		{
			SPermanetVariables.tutorialChangeAction.Invoke();
		}
	}

	/*	Save the rewards of the box of level up	*/
	private void saveItemsInPackage()
	{
		// Adds the gift's gems and coins, then adds each clothing item whose id is not negative;
		// -1 means the gift has no item of that kind.
		SGamePackageSave savepPackage = SGamePackageSave.GetInstance();

		// Increment gems silently, no need to call FirebaseEvents system
		savepPackage.m_Gems += savepPackage.m_TemporalGiftLevelUp.gems;

		// Increment Coins silently also
		savepPackage.m_Coins += savepPackage.m_TemporalGiftLevelUp.coins;

		// Clothes management
		// Free Clothe
		int idFreeClothe = savepPackage.m_TemporalGiftLevelUp.itemFree;
		if(idFreeClothe > -1)
		{
			ClothesData.ClothesItem itemFreeClothe = SGameIA.data.clothesData.GetClothesItemById(idFreeClothe);
			savepPackage.m_inventory.addClotheItem(itemFreeClothe, true);
		}

		// Premium Clothe
		int idPremiumClothe = savepPackage.m_TemporalGiftLevelUp.itemPremium;
		if(idPremiumClothe > -1)
		{
			ClothesData.ClothesItem itemPremiumClothe = SGameIA.data.clothesData.GetClothesItemById(idPremiumClothe);
			savepPackage.m_inventory.addClotheItem(itemPremiumClothe, true);
		}

		// Save variables to file
		SSaveLoad.save();
	}

	/// <summary>
	/// Refreshes the level bar, grants a bonus coin with a 1-in-4 chance (r == 3 of 0 to 3), emits
	/// the level particles and updates the star badge.
	/// </summary>
	public void DoOnLevelUp()
	{
		if (SGamePackageSave.GetInstance().m_Level < SGameIA.data.NextLevelXp.Length)
		{
			var CurrentLevel = SGamePackageSave.GetInstance().m_Level;
			var CurrentXP = SGamePackageSave.GetInstance().m_LevelPoints;
			var NextLevelXp = SGameIA.data.NextLevelXp[CurrentLevel];
			float XpFloat = CurrentXP;
			float FutureXpFloat = NextLevelXp;
			float Amount = XpFloat / FutureXpFloat;
			Level.fillAmount = Amount;
			LevelText.text = CurrentLevel.ToString();
		}
		else
		{
			Level.fillAmount = 0;
			LevelText.text = SGamePackageSave.GetInstance().m_Level.ToString();
		}

		int r = Random.Range (0, 4);
		if ( r  == 3) 
		{
			// The bonus coin is added to the save but not saved here.
			SGamePackageSave.GetInstance().m_Coins++;
			SSoundManager.GetInstance().playSoundFX(TypeSound.TS_COIN);

			CoinRewardObject.SetActive (true);
			CoinReward.Emit (1);
			SubcoinReward.Emit (50);
			updateCoinsGems ();
		}

		LevelPS.Emit(50);

		StarBadgeUpdate();
	}

	public void StarBadgeUpdate()
	{
		// The count is unsigned, so <= 0 holds only for 0.
		uint numOfStars = SGamePackageSave.GetInstance().m_RemainStarts;
		if (numOfStars <= 0)
		{
			StarsCounter.SetActive(false);
		}
		else
		{
			StarsCounter.SetActive(true);
			Stars.text = numOfStars.ToString();
			// Counts above 9 show "!" instead of the number, so 12 shows "!".
			if (numOfStars > 9)
			{
				Stars.text = "!";
			}
		}
	}

	/// <summary>
	/// The bars always refresh; effects run only for non-negative amounts, so a drop in a need
	/// plays no particles.
	/// </summary>
	public void ValueChanged(SGameIA.IAProperty property, int amount)
	{
        
        Sleep.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_sleep / 100f);
        Hygiene.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_hygiene / 100f);
        Hungry.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_hungry / 100f);
        Happiness.fillAmount = Mathf.Clamp01(SGamePackageSave.GetInstance().m_happiness / 100f);

		if (amount >= 0)
		{
			// The enum cast must match MakeChangeValue's cases 0 to 3; -1 is reserved for level
			// up, and duplicates are skipped while the menu is hidden.
			int property_int = (int) property;
			if (isHiden == true && ChangedValues.Contains(property_int) == false) {
				ChangedValues.Add(property_int);
			} else if (isHiden == false) {
				MakeChangeValue(property_int);
			}

			switch(property)
			{
			case SGameIA.IAProperty.Sleep:
				// CeilToInt(amount / 5f) gives one particle per 5 points, rounded up: 12 gives
				// 2.4, so 3; 0 gives none.
				Sleep3dPS.Emit(Mathf.CeilToInt(amount / 5f));
            break;
			case SGameIA.IAProperty.Hygiene:
				Hygiene3dPS.Emit(Mathf.CeilToInt(amount / 5f));
            break;
			case SGameIA.IAProperty.Hungry:
				Hungry3dPS.Emit(Mathf.CeilToInt(amount / 5f));
            break;
			case SGameIA.IAProperty.Happiness:
				Happiness3dPS.Emit(Mathf.CeilToInt(amount / 5f));
            break;
			}
		}
	}

	/// <summary>
	/// Maps a queued id to its effect; ids other than -1 to 3 do nothing.
	/// </summary>
	private void MakeChangeValue(int Variable)
	{
		switch (Variable)
		{
		case -1:
			DoOnLevelUp();
			break;
		case 0:
			SleepPS.Emit(50);
			break;
		case 1:
			HygienePS.Emit(50);
			break;
		case 2:
			HungryPS.Emit(50);
			break;
		case 3:
			HappinessPS.Emit(50);
			break;
		}
	}

    /// <summary>
    /// True while the side menus are rotated open; HideMainMenu resets it to false after reversing
    /// their tweens.
    /// </summary>
    bool rotatedMenu;
        
    public void ToggleMenuRotation()
	{
		updateCoinsGems();

		if (rotatedMenu) {
			LeftMenuTween.ReverseTween ();
			RigthMenuTween.ReverseTween ();
			HomeSpriteTween.ReverseTween ();

			// The home badge shows only when the menus close and is hidden while they are open.
			homeNotification.SetActive (SGamePackageSave.GetInstance ().m_inventory.HasNewClothes ());

			SSoundManager.GetInstance().playSoundFX(TypeSound.TS_SWITCH_UI_2);
		} else {
			LeftMenuTween.PlayTween (false);
			RigthMenuTween.PlayTween (false);
			HomeSpriteTween.PlayTween ();

			homeNotification.SetActive (false);

			SSoundManager.GetInstance().playSoundFX(TypeSound.TS_SWITCH_UI_1);
		}

		// The clothes button badge is refreshed on every toggle, whether the menu opens or closes.
		if(!SPermanetVariables.InTutorialMode)
		{
			// Always shows up when clicking in the button, it is correct because if the user has not entered the wardrobe before
			// he/she needs to know where he/she has to go
			clotheBtnNotification.SetActive (SGamePackageSave.GetInstance ().m_inventory.HasNewClothes ());
		}

		rotatedMenu = !rotatedMenu;

		// Clicking this toggle at tutorial step 8 advances the tutorial.
		if(SPermanetVariables.InTutorialMode && SPermanetVariables.TutorialState == 8)
		{
			SPermanetVariables.tutorialChangeAction.Invoke();
		}

	}
    
    /// <summary>
    /// Set by both hide methods and cleared by ShowMainMenu; while true, effects are queued instead
    /// of played.
    /// </summary>
    bool isHiden;

	public void HideMainMenu()
	{
		isHiden = true;
		LeftMenuTween.ReverseTween ();
		RigthMenuTween.ReverseTween ();
		HomeSpriteTween.ReverseTween();
		rotatedMenu = false;
		LeftPositionTween.PlayTween (false);
		RightPositionTween.PlayTween (false);
		StarPositionTween.PlayTween (false);
		HomePositionTween.PlayTween (false);
		// From and To are rewritten on each hide because the decoration variant slides the top bar
		// to a different end point (-10 instead of 160); ShowMainMenu reverses whichever values
		// were set last.
		TopPositionTween.From = new Vector2 (0, -100);
		TopPositionTween.To = new Vector2 (0, 160);
		TopPositionTween.PlayTween (false);

		MainNotification.GetComponent<ManagerNotificationPanel> ().reverseTween (ManagerNotificationPanel.notificationType.NT_CLOTHES);
        MainNotification.GetComponent<ManagerNotificationPanel>().reverseTween(ManagerNotificationPanel.notificationType.NT_FEATURETV);
		MainNotification.GetComponent<ManagerNotificationPanel> ().reverseTween (ManagerNotificationPanel.notificationType.NT_DECORATION);

        microphone.hideButton();
    }

	public void HideMainMenuInDecoration()
	{
        // Only the decoration variant hides the shop button; ShowMainMenu turns it back on.
        topShopButton.gameObject.SetActive(false);

        isHiden = true;
		LeftMenuTween.ReverseTween ();
		RigthMenuTween.ReverseTween ();
		HomeSpriteTween.ReverseTween();
		rotatedMenu = false;
		LeftPositionTween.PlayTween (false);
		RightPositionTween.PlayTween (false);
		StarPositionTween.PlayTween (false);
		HomePositionTween.PlayTween (false);
		TopPositionTween.From = new Vector2 (0, -100);
		TopPositionTween.To = new Vector2 (0, -10);
		TopPositionTween.PlayTween (false);

		MainNotification.GetComponent<ManagerNotificationPanel> ().reverseTween (ManagerNotificationPanel.notificationType.NT_CLOTHES);
        MainNotification.GetComponent<ManagerNotificationPanel>().reverseTween(ManagerNotificationPanel.notificationType.NT_FEATURETV);
		MainNotification.GetComponent<ManagerNotificationPanel> ().reverseTween (ManagerNotificationPanel.notificationType.NT_DECORATION);

        microphone.hideButton();
    }

	public void ShowMainMenu()
	{
		isHiden = false;
        topShopButton.gameObject.SetActive(true);
        LeftPositionTween.ReverseTween ();
		RightPositionTween.ReverseTween ();
		StarPositionTween.ReverseTween ();
		HomePositionTween.ReverseTween ();
		TopPositionTween.ReverseTween ();

		// Unlike UpdateNotificationBadge, each notification here is also blocked in tutorial mode.
		if(!SPermanetVariables.InTutorialMode && SGamePackageSave.GetInstance ().m_inventory.HasNewClothes ()&& SGamePackageSave.GetInstance().needShowNewClothnotification) 
		{
			MainNotification.GetComponent<ManagerNotificationPanel>().playTween(ManagerNotificationPanel.notificationType.NT_CLOTHES);
		}

        if (!SPermanetVariables.InTutorialMode && SGamePackageSave.GetInstance().m_TVShowed == false && SGamePackageSave.GetInstance().lastRoomLoaded != (int)RoomID.RI_LIVINGROOM) {
			MainNotification.GetComponent<ManagerNotificationPanel>().playTween(ManagerNotificationPanel.notificationType.NT_FEATURETV);
		}

		if(!SPermanetVariables.InTutorialMode && SGamePackageSave.GetInstance().NeedPlayDecorationTutorial == true)
		{
			MainNotification.GetComponent<ManagerNotificationPanel>().playTween(ManagerNotificationPanel.notificationType.NT_DECORATION);
		}
        checkMicrophone();

        // Makes every Button found in the scene interactable; FindObjectsOfType returns only
        // active objects.
        Button[] list = FindObjectsOfType<Button>();
        foreach (Button item in list)
        {
            item.interactable = true;
        }
    }

	public bool isCanvasHiden()
	{
		return isHiden;
	}

	/// <summary>
	/// Queue of pending effect ids (-1 for level up, 0 to 3 for needs), each held at most once.
	/// </summary>
	private List<int> ChangedValues = new List<int>();
    
    /// <summary>
    /// While the menu is still hidden the queue is kept; otherwise effects replay in the order
    /// queued and the queue is cleared. For example, a sleep change followed by a level up plays
    /// [0, -1].
    /// </summary>
    public void MenuAnimationEnd()
	{
		if (isHiden) return;

		for (int i = 0; i < ChangedValues.Count; i++) {
			MakeChangeValue(ChangedValues [i]);
		}

		ChangedValues.Clear ();
	}
    
    public void ToggleisConstelationPanel()
	{
		SAdsManager.GetInstance().HideBanner();
		SAdsManager.GetInstance().ShowInterstitial(false);

		// The save runs right away, before the fade finishes and the scene changes.
		SSaveLoad.save();

		Fade.PlayTween ();
		// A listener is added on every call; GoToScreens removes all listeners before loading, so
		// a completed fade does not keep them.
		Fade.OnCompleted.AddListener(()=>{
			GoToScreens(TypeScreen.TS_CONSTELACION);
		});
	}

	/// <summary>
	/// The room that OpenGameRoom should open; 0 means none is pending.
	/// </summary>
	int nextRoom;

	public void GotoGameRoom(int _nextRoom)
	{
        // If we are here because we're in the room that we've selected then we do nothing
        if (SGamePackageSave.GetInstance().lastRoomLoaded == _nextRoom)
            return;

		nextRoom = _nextRoom;
		// Only the fade starts here; the room itself is opened later by OpenGameRoom.
		Fade.PlayTween();

        // tutorialHideAction.Invoke when called at the OnCompleted() causes severe delays in the fade animation.
        if (SPermanetVariables.InTutorialMode && SPermanetVariables.hideTutorial != null) {
            SPermanetVariables.hideTutorial.Invoke();
        }
	}

	public void OpenGameRoom()
	{
		// Returns when no room is pending, so a second call after the reset below does nothing.
		if (nextRoom < 1)
			return;

		SAdsManager.GetInstance().ShowInterstitial(false);

        SceneTask.StartGameScene(nextRoom, false);
		SSaveLoad.save();
		// The room is cleared after starting the scene and saving.
		nextRoom = 0;

		ShowMainMenu();
		// The menu is restored and the fade reversed on the same screen, without loading a scene
		// through GoToScreens.
		Fade.ReverseTween();
	}

	public void GotoMarket()
	{
		if(SPermanetVariables.InTutorialMode)
			return;

		SAdsManager.GetInstance().HideBanner();
		SAdsManager.GetInstance().ShowInterstitial(false);
		Fade.PlayTween ();

		// The market scene loads when the fade completes; the save below runs before that.
		Fade.OnCompleted.AddListener(()=>{
			GoToScreens(TypeScreen.TS_MARKET_FOOD);
		});

		SSaveLoad.save();
	}

	public void GotoGems()
	{
		if(SPermanetVariables.InTutorialMode)
			return;

		SAdsManager.GetInstance().HideBanner();
		SAdsManager.GetInstance().ShowInterstitial(false);
		Fade.PlayTween ();

		Fade.OnCompleted.AddListener(()=>{
			GoToScreens(TypeScreen.TS_MARKET_GEMS);
		});

		SSaveLoad.save();
	}

	public void GotoGems2()
	{
		if(SPermanetVariables.InTutorialMode)
			return;

		SAdsManager.GetInstance().HideBanner();
		SAdsManager.GetInstance().ShowInterstitial(false);
		// Setting this flag before leaving is the only difference from GotoGems.
		SPermanetVariables.GotoGems = true;

		Fade.PlayTween ();

		Fade.OnCompleted.AddListener(()=>{
			GoToScreens(TypeScreen.TS_MARKET_GEMS);
		});

		SSaveLoad.save();
	}
        
    public void GotoWardrobe()
	{
		SAdsManager.GetInstance().HideBanner();
		SAdsManager.GetInstance().ShowInterstitial(false);
		Fade.PlayTween ();

		Fade.OnCompleted.AddListener(()=>{
			GoToScreens(TypeScreen.TS_CLOTHES);
		});
        
		SSaveLoad.save();
		
	}

	public void GotoCardGame()
	{
		SAdsManager.GetInstance().HideBanner();
		SAdsManager.GetInstance().ShowInterstitial(false);
		Fade.PlayTween ();

		Fade.OnCompleted.AddListener(()=>{
			GoToScreens(TypeScreen.TS_CARDGAME);
		});

		SSaveLoad.save();
	}

	public void GotoRoomTVFeature()
	{
		// Takes the normal room path, so it does nothing when the living room is already the last
		// room loaded.
		GotoGameRoom ((int)RoomID.RI_LIVINGROOM);
	}

	private void GoToScreens(TypeScreen screen)
	{
		// Clearing all listeners first means the next fade starts with none and the scene loads
		// once.
		Fade.OnCompleted.RemoveAllListeners();

                // Scenes are loaded by asset path; a screen value not listed here loads nothing.
                if( screen == TypeScreen.TS_CLOTHES )
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Assets/Scenes/Clothes.unity");

		else if( screen == TypeScreen.TS_CONSTELACION )
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Assets/Scenes/UIStars.unity");

		else if( screen == TypeScreen.TS_MARKET_FOOD )
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Assets/Scenes/UIMarket.unity");

                else if( screen == TypeScreen.TS_MARKET_GEMS )
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Assets/Scenes/UIGems.unity");

                else if( screen == TypeScreen.TS_CARDGAME )
                    UnityEngine.SceneManagement.SceneManager.LoadScene("Assets/Scenes/UICardGame.unity");
        }

	public void updateCoinsGems()
	{
		// Both label pairs read the same save values.
		Coins.text = SGamePackageSave.GetInstance().m_Coins.ToString();
		Gems.text = SGamePackageSave.GetInstance().m_Gems.ToString();

		TopCoins.text = SGamePackageSave.GetInstance().m_Coins.ToString();
		TopGems.text = SGamePackageSave.GetInstance().m_Gems.ToString();
	}

	public void setCoins(int ammount)
	{
		// Passes the amount to the ShopMainScreenBehaviour on the top bar's object.
		TopPositionTween.gameObject.GetComponent<ShopMainScreenBehaviour>().setCoins(ammount);
	}

	public void setGems(int ammount)
	{
		TopPositionTween.gameObject.GetComponent<ShopMainScreenBehaviour>().setGems(ammount);
	}



	void Update(){
		// GetKeyUp fires once per release; the Android back button also reports Escape in Unity.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK);

			if(!isPopupGiftPlayGroundShowing)
			{
				// saveFinished is hooked before the save starts so its completion is not missed.
				SSaveLoad.saveFinish += saveFinished;
				SSaveLoad.save();
				BlockedScreen.SetActive(true);
				ExitPopup.SetActive(true);	
			}
			
		}
	}

	public void NoExitApp(){

		// isSaveFinished is left as it is, so a later ExitApp quits at once if the save already
		// completed.
		isQuitYes = false;

		BlockedScreen.SetActive(false);
		ExitPopup.SetActive(false);
	}

	public void ExitApp(){

		isQuitYes = true;

		// If the save has not finished yet, the quit is left to saveFinished, which checks
		// isQuitYes.
		if(isSaveFinished)
		{
			isQuitYes = false;
			Application.Quit();
		}
	}

	public void saveFinished()
	{
		isSaveFinished = true;
		// The handler removes itself after one completion.
		SSaveLoad.saveFinish -= saveFinished;
		Debug.Log("GUARDADO FINISHED " + SGamePackageSave.GetInstance().lastRoomLoaded);

		if(isQuitYes)
		{
			// Reset before quitting, the counterpart of ExitApp resetting isQuitYes.
			isSaveFinished = false;
			Application.Quit();
		}
	}
}
