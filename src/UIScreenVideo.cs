/*
 * Controls the TV screen. It switches between the episode shop (limited or unlimited), an info
 * panel, the video player and several popups, and records which one is showing in currentScreen so
 * the back key can act on it. Playing a video needs a connection, spends an episode unless
 * unlimited viewing is owned, rotates to landscape and starts a happiness timer. That timer is
 * cashed in when the video returns to the episode list. Leaving fades out and loads another scene,
 * and a timed Firebase event runs from Start to OnDestroy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIScreenVideo : MonoBehaviour {
	
	public GameObject videoYoutube;
	public GameObject uiEpisodes;
	public GameObject uiEpisodesUnlimited;
	public GameObject uiInfo;
	public GameObject fadeScreensEpisodes;
	public GameObject fadeCloseScreen;

	public GameObject gemsPopup;
	public GameObject internetPopup;

	// Use for time calculate increase happiness
	private DateTime lastHappinessTime = DateTime.MinValue;
	/// <summary>
	/// Seconds of viewing per happiness point.
	/// </summary>
	private int timeAddHappiness = 20;

	private ScreenActive currentScreen;
	public enum ScreenActive {
		SC_EPISODES,
		SC_EPISODESUNLIMITED,
		SC_INFO,
		SC_VIDEO,
		SC_GEMSPOPUP,
		SC_FADE,
		SC_INTERNETPOPUP
	}

	// Use this for initialization
	void Start () {
		// Only one of the two episode panels is active, chosen by the unlimited flag; the other
		// methods check the same flag to decide which panel to hide or show.
		if (SGamePackageSave.GetInstance ().m_HasYoutubeUnlimitedEpisodes == true) {
			this.uiEpisodes.SetActive (false);
			this.uiEpisodesUnlimited.SetActive (true);
			this.currentScreen = ScreenActive.SC_EPISODESUNLIMITED;
		} else {
			this.currentScreen = ScreenActive.SC_EPISODES;
			this.uiEpisodes.SetActive (true);
			this.uiEpisodesUnlimited.SetActive (false);
		}	
		this.videoYoutube.SetActive (false);
		this.uiInfo.SetActive (false);

		SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_TV);
	}

	public void moreInfo(){
		SSoundManager.GetInstance().playSoundFX (TypeSound.TP_OPEN_POPUP);
		if (SGamePackageSave.GetInstance ().m_HasYoutubeUnlimitedEpisodes == true) {
			this.uiEpisodesUnlimited.SetActive (false);
		} else {
			this.uiEpisodes.SetActive (false);
		}

		this.currentScreen = ScreenActive.SC_INFO;
		this.uiInfo.SetActive (true);
	}

	public void playVideoYoutube(){
		SSoundManager.GetInstance().playSoundFX (TypeSound.TS_CLICKTV);

		// Without a connection the internet popup opens and no episode is spent.
		if (!checkInternetConnection ()) {
			return;
		}

		if (SGamePackageSave.GetInstance ().m_HasYoutubeUnlimitedEpisodes == false) {
			SGamePackageSave.GetInstance ().m_TotalEpisodes--;
		}
		// video works rotated
		Screen.orientation = ScreenOrientation.LandscapeRight;
		if (SGamePackageSave.GetInstance ().m_HasYoutubeUnlimitedEpisodes == true) {
			this.uiEpisodesUnlimited.SetActive (false);
		} else {
			this.uiEpisodes.SetActive (false);
		}
		
		// The timer starts only if none is running, so a second play before returning keeps the
		// earlier start time.
		this.startCountHappiness ();

		this.currentScreen = ScreenActive.SC_VIDEO;
		this.videoYoutube.SetActive (true);
	}

	public void backToEpisodes(){
		SSoundManager.GetInstance().playSoundFX (TypeSound.TP_CLOSE_POPUP);
		if (SGamePackageSave.GetInstance ().m_HasYoutubeUnlimitedEpisodes == true) {
			this.uiEpisodesUnlimited.SetActive (true);	
			this.currentScreen = ScreenActive.SC_EPISODESUNLIMITED;
		} else {
			this.uiEpisodes.SetActive (true);
			this.currentScreen = ScreenActive.SC_EPISODES;
		}
		this.uiInfo.SetActive (false);
	}

	public void videoYoutubeToEpisodes(){
		Screen.orientation = ScreenOrientation.Portrait;

		if (SGamePackageSave.GetInstance ().m_HasYoutubeUnlimitedEpisodes == true) {
			this.uiEpisodesUnlimited.SetActive (true);	
			this.currentScreen = ScreenActive.SC_EPISODESUNLIMITED;
		} else {
			this.uiEpisodes.SetActive (true);
			this.currentScreen = ScreenActive.SC_EPISODES;
		}

		this.calculateHappiness ();
		SAdsManager.GetInstance().ShowInterstitial(true);
		this.videoYoutube.SetActive (false);	
	}

	// SHOW GEMS POPUP
	public void showGemsPopup(){
		SSoundManager.GetInstance().playSoundFX (TypeSound.TS_POPUP_1);
		this.gemsPopup.SetActive (true);
		this.currentScreen = ScreenActive.SC_GEMSPOPUP;

		// acceptBuy and noAcceptBuy each remove both handlers, whichever one the popup raises, so
		// each showing starts with a fresh subscription.
		this.gemsPopup.GetComponent <PopUpMarketGems> ().acceptBuy += acceptBuy ;
		this.gemsPopup.GetComponent <PopUpMarketGems> ().noAcceptBuy += noAcceptBuy;
	}

	// yes! change to gems scene!
	private void acceptBuy() {
		// Runs SGameIA's PLAY recalculation before leaving the scene, the same call
		// closeScreenVideo makes.
		SGameIA.recalculateIAWithAction (SGameIA.PLAY, false);
		this.gemsPopup.GetComponent <PopUpMarketGems> ().acceptBuy -= acceptBuy ;
		this.gemsPopup.GetComponent <PopUpMarketGems> ().noAcceptBuy -= noAcceptBuy;

		SceneManager.LoadScene ("Assets/Scenes/UIGems.unity");
	}

	// no! close screen
	private void noAcceptBuy() {
		this.gemsPopup.GetComponent <PopUpMarketGems> ().acceptBuy -= acceptBuy ;
		this.gemsPopup.GetComponent <PopUpMarketGems> ().noAcceptBuy -= noAcceptBuy;

		this.gemsPopup.SetActive (false);
		this.currentScreen = ScreenActive.SC_EPISODES;
	}

	// change to unlimited episodes screen
	public void initFadeUnlimitedEpisodes(){
		this.fadeScreensEpisodes.SetActive (true);
		this.currentScreen = ScreenActive.SC_FADE;
		this.fadeScreensEpisodes.GetComponent <UIColorTween> ().PlayTween ();
		this.fadeScreensEpisodes.GetComponent <UIColorTween> ().OnCompleted.AddListener (this.changeScreenEpisodesToUnlimitedEpisodes);
	}
	private void changeScreenEpisodesToUnlimitedEpisodes() {
		this.fadeScreensEpisodes.GetComponent <UIColorTween> ().OnCompleted.RemoveListener (this.changeScreenEpisodesToUnlimitedEpisodes);
		this.uiEpisodesUnlimited.SetActive (true);
		this.currentScreen = ScreenActive.SC_EPISODESUNLIMITED;
		this.uiEpisodes.SetActive (false);

		this.fadeScreensEpisodes.GetComponent <UIColorTween> ().ReverseTween ();
		this.fadeScreensEpisodes.GetComponent <UIColorTween> ().OnCompletedReverse.AddListener (this.finishFadeUnlimitedEpisodes);
	}
	private void finishFadeUnlimitedEpisodes() {
		this.fadeScreensEpisodes.GetComponent <UIColorTween> ().OnCompletedReverse.RemoveListener (this.finishFadeUnlimitedEpisodes);
		this.fadeScreensEpisodes.SetActive (false);
	}


	// INTERNET POPUP
	private bool checkInternetConnection(){
		// The internet popup reuses PopUpMarketGems, and its acceptBuy event acts as the close
		// button.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			this.internetPopup.SetActive (true);
			this.currentScreen = ScreenActive.SC_INTERNETPOPUP;
			this.internetPopup.GetComponent <PopUpMarketGems> ().acceptBuy += closeInternetPopup ;
			return false;
		}
		return true;
	}
	// close internet popup
	private void closeInternetPopup() {
		this.internetPopup.GetComponent <PopUpMarketGems> ().acceptBuy -= closeInternetPopup;
		this.internetPopup.SetActive (false);
		this.currentScreen = SGamePackageSave.GetInstance ().m_HasYoutubeUnlimitedEpisodes ? ScreenActive.SC_EPISODESUNLIMITED : ScreenActive.SC_EPISODES;
	}
	

	// GO BACK
	// CLOSE! EXIT!!
	public void closeScreenVideo(int goScreen) {
		SGameIA.recalculateIAWithAction (SGameIA.PLAY, false);
		SSoundManager.GetInstance().playSoundFX (TypeSound.TP_CLOSE_POPUP);

		this.fadeCloseScreen.SetActive (true);
		this.currentScreen = ScreenActive.SC_FADE;
		this.fadeCloseScreen.GetComponent <UIColorTween> ().PlayTween ();

		// go to main scene!
		if (goScreen == 0) {
			this.fadeCloseScreen.GetComponent <UIColorTween> ().OnCompleted.AddListener (goToMain);			
		} 
		// go to gems scene!
		else if (goScreen == 1) {
			this.fadeCloseScreen.GetComponent <UIColorTween> ().OnCompleted.AddListener (goToGems);	
		}
	}

	private void goToMain() {	
		// Static flag set before the scene load so it persists into Main.
		SPermanetVariables.isLastScreenVideoYoutube = true;
		SceneManager.LoadScene ("Assets/Scenes/Main.unity");	
	}
	private void goToGems() {			
		SceneManager.LoadScene ("Assets/Scenes/UIGems.unity");	
	}

	private void startCountHappiness() {
		if (lastHappinessTime == DateTime.MinValue) {
			lastHappinessTime = System.DateTime.Now;
		}
	}

	/// <summary>
	/// The cast applies to TotalSeconds before the division, so 125.7 seconds gives 125 / 20 = 6
	/// points. The setter caps happiness at 100, and the timer is cleared for the next video.
	/// </summary>
	private void calculateHappiness() {
		if (lastHappinessTime != DateTime.MinValue) {
			TimeSpan difference = DateTime.Now - lastHappinessTime;		
			int happinessUp = (int)difference.TotalSeconds/timeAddHappiness;			
			SGamePackageSave.GetInstance ().m_happiness += happinessUp;
			lastHappinessTime = DateTime.MinValue;
		}	
	}
		
	/// <summary>
	/// Closes the timed event opened in Start and preloads the next interstitial.
	/// </summary>
	void OnDestroy(){
		SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_TV);

		SAdsManager.GetInstance ().LoadInterstitial ();
	}

	// android back button
	void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (this.currentScreen == ScreenActive.SC_EPISODES || this.currentScreen == ScreenActive.SC_EPISODESUNLIMITED) {				
				this.closeScreenVideo (0);
			} else if (this.currentScreen == ScreenActive.SC_VIDEO) {
				// The back key does nothing during playback; a stopped video is closed through
				// stopAndClose.
				VideoYoutube videoScript = this.videoYoutube.GetComponent <VideoYoutube>();
				if (!videoScript.isVideoPlaying ()) {
					videoScript.stopAndClose ();
				}

			} else if (this.currentScreen == ScreenActive.SC_INFO) {
				this.backToEpisodes();
			} else if (this.currentScreen == ScreenActive.SC_GEMSPOPUP) {
				this.noAcceptBuy();
			} else if (this.currentScreen == ScreenActive.SC_INTERNETPOPUP) {
				this.closeInternetPopup();
			} else if (this.currentScreen == ScreenActive.SC_FADE) {
			}			
		}
	}
}
