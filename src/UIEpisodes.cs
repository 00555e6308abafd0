/*
 * Runs the episode shop panel. It shows the gem balance and remaining episodes, prices the packs,
 * and lets the player spend gems on 3, 5 or 10 episodes or on unlimited viewing. Buttons are
 * re-evaluated from the save on every enable and after each pack purchase. With too few gems it
 * opens the parent UIScreenVideo's gems popup. The unlimited purchase hands off to that screen's
 * fade into the unlimited panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIEpisodes : MonoBehaviour {

	public Text gemsText;
	public Text totalEpisodes;

	public GameObject threeEpisodes;
	public GameObject fiveEpisodes;
	public GameObject tenEpisodes;

	public Text unlimitedEpisodes;
	public Button playButton;

	public GameObject shakeThreeEpisodesBtn;

	private UIScreenVideo uiScreenVideo;

	// array for gems of bought episodes
	private int[] episodesGems = new int[] {30, 45, 80, 1000};
	// array for episodes bought
	private int[] episodesValues = new int[] {3, 5, 10};
	// array for firebase events
	private SFirebaseEvents.FirebaseEvents[] episodesFirebase = new SFirebaseEvents.FirebaseEvents[] {
		SFirebaseEvents.FirebaseEvents.FE_BUY_3_EPI, SFirebaseEvents.FirebaseEvents.FE_BUY_5_EPI, SFirebaseEvents.FirebaseEvents.FE_BUY_10_EPI};


	[SerializeField]
	public enum TypeEpisodes {
		TE_THREE,
		TE_FIVE,
		TE_TEN,
		TE_UNLIMITED
	}

	// Use this for initialization
	void Start () {
		uiScreenVideo = GetComponentInParent <UIScreenVideo> ();
		initValues ();
	}

	/// <summary>
	/// Refreshes on each enable, so counts and buttons reflect changes made while the panel was
	/// hidden.
	/// </summary>
	void OnEnable() {
		resetValues ();
	}

	// init all gems, versions and bg stuff
	private void initValues(){
		this.resetValues ();

		threeEpisodes.GetComponentInChildren <Text> ().text = episodesGems [0].ToString();
		fiveEpisodes.GetComponentInChildren <Text> ().text = episodesGems [1].ToString();
		tenEpisodes.GetComponentInChildren <Text> ().text = episodesGems [2].ToString();
		unlimitedEpisodes.text = episodesGems [3].ToString();
	}

	private void resetValues(){
		int totalEpisodesValue = SGamePackageSave.GetInstance ().m_TotalEpisodes;
		gemsText.text = SGamePackageSave.GetInstance ().m_Gems.ToString ();
		totalEpisodes.text = totalEpisodesValue.ToString ();

		// save and play button
		if (totalEpisodesValue <= 0) {
			playButton.interactable = false;
		} else {
			playButton.interactable = true;
		}

		// Each threshold plus its pack size is 99 (89+10, 94+5, 96+3), so a pack is switched off
		// once buying it would push the total past 99. At 95, for example, the ten and five
		// buttons are switched off and the three button is left as it was.
		if (totalEpisodesValue <= 89) {
			tenEpisodes.GetComponent<Button> ().interactable = true;
			fiveEpisodes.GetComponent<Button> ().interactable = true;
			threeEpisodes.GetComponent<Button> ().interactable = true;
		} else {
			if (totalEpisodesValue > 89) {
				tenEpisodes.GetComponent<Button> ().interactable = false;
			}
			if (totalEpisodesValue > 94) {
				fiveEpisodes.GetComponent<Button> ().interactable = false;
			}
			if (totalEpisodesValue > 96) {
				threeEpisodes.GetComponent<Button> ().interactable = false;
			}
		}
		// The shake hint shows only while the play button is off, which means no episodes remain.
		shakeThreeEpisodesBtn.SetActive (!playButton.IsInteractable ());
	}

	// for idle anims
	public void shakeAddEpisodes () {
		SSoundManager.GetInstance().playSoundFX (TypeSound.TP_STAR_OFF);
		threeEpisodes.transform.parent.GetComponent <UIShakeTween> ().PlayTween ();
	}

	// depend type of episode we add more or less - go to market 
	public void addEpisodes(int episodes) {		
		if (SGamePackageSave.GetInstance ().m_Gems < episodesGems[episodes]) {
			// batton fx
			if (uiScreenVideo) {
				uiScreenVideo.showGemsPopup ();
			} else {
				Debug.LogWarning ("Falta el UIScreenVideo GameObj");
			}
		} else {
			// money symbol and coins falling fx
			SSoundManager.GetInstance ().playSoundFX (TypeSound.TS_BUY_GEMS);


			if (episodes != (int)TypeEpisodes.TE_UNLIMITED) {
				// firebase event
				SFirebaseEvents.GetInstance ().firebaseEvent (episodesFirebase [episodes]);

				// money symbol fx
				SSoundManager.GetInstance ().playSoundFX (TypeSound.TS_BUY_GEMS2);

				SGamePackageSave.GetInstance ().m_Gems -= episodesGems[episodes];
				SGamePackageSave.GetInstance ().m_TotalEpisodes += episodesValues[episodes];
				resetValues ();
			} else {
				// firebase event
				SFirebaseEvents.GetInstance ().firebaseEvent (SFirebaseEvents.FirebaseEvents.FE_BUY_ILIM_EPI);
					
				SGamePackageSave.GetInstance ().m_Gems -= episodesGems[episodes];
				SGamePackageSave.GetInstance ().m_HasYoutubeUnlimitedEpisodes = true;
				// The unlimited purchase sets the flag and a count of 1, and resetValues is not
				// called; the fade started next hides this panel.
				SGamePackageSave.GetInstance ().m_TotalEpisodes = 1;

				if (uiScreenVideo) {
					uiScreenVideo.initFadeUnlimitedEpisodes ();
				} else {
					Debug.LogWarning ("Falta el UIScreenVideo GameObj");
				}
			}
			// save all changes in money and episodes
			SSaveLoad.save ();
		}
	}
}
