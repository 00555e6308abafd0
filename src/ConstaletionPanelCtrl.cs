/*
 * Runs the constellation screen. On start it shows the player's level bar and remaining-star
 * badge, and it turns the star toggles of every held ConstelationCtrl on or off. It can also
 * scroll to one requested constellation, and it starts music and an analytics timer that OnDestroy
 * ends. ConstelationCompleted(i) shows a popup with RewardImg[i] and grants DisguiseUID[i]. Close
 * and GotoClothes save and then leave by scene load, and the Escape key also calls Close.
 */
using UnityEngine;
using UnityEngine.UI;
using DQA;
using UnityEngine.SceneManagement;

public class ConstaletionPanelCtrl : MonoBehaviour {
	public GameObject CompletedPopup;
	public Image RewardImgPopup;
	public GameObject NoStarFeedback;
	public ParticleSystem Explosion;
	public ParticleSystem Glow;
	public ParticleSystem Shine;
	public ScrollRect ConstelationRect;
	public ConstelationCtrl[] constelations;

	/// <summary>
	/// DisguiseUID and RewardImg are parallel arrays, both indexed by the constellation number
	/// passed to ConstelationCompleted.
	/// </summary>
	public int[] DisguiseUID;
	public Sprite[] RewardImg;

	// Level data
	public Image Level;
	public Text LevelText;
	public GameObject StarsCounter;
	public Text Stars;
	// FIN
	public ParametersDataGame data;

	void Awake(){
		CompletedPopup.SetActive(false);
	}

	void Start(){
		SetupLevel ();
		uint stars = SGamePackageSave.GetInstance().m_RemainStarts;
		ToggleEnableStars (stars != 0);

		// LoadWithConstelation is a one-shot request where -1 means none. It must be a valid index
		// into constelations, and it is reset after centering so it is acted on only once.
		if (SPermanetVariables.LoadWithConstelation > -1) {
			var constelationTransform = constelations [SPermanetVariables.LoadWithConstelation].gameObject.GetComponent<RectTransform> ();
			GetComponent<ScrollRectEnsureVisible> ().CenterOnItem (constelationTransform);
			SPermanetVariables.LoadWithConstelation = -1;
		}

        SSoundManager.GetInstance().playMusic(TypeSound.TS_NOCHE);

        SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_CONSTELACION);
    }

	//Update max level progress
	public void SetupLevel(){
        
		// A level at or past the end of NextLevelXp has no next threshold, so its bar is shown
		// empty. For example, level 3 with 150 points and NextLevelXp[3] = 300 fills the bar to
		// 0.5.
		if(SGamePackageSave.GetInstance().m_Level < data.NextLevelXp.Length ){
			uint level = SGamePackageSave.GetInstance().m_Level;
			uint current_xp = SGamePackageSave.GetInstance().m_LevelPoints;
			int max_xp = data.NextLevelXp[level];
			// The float cast avoids integer division, which would leave the bar at 0 until it is
			// full.
			Level.fillAmount = (float) current_xp / max_xp;
			LevelText.text = level.ToString ();

			StarBadgeUpdate ();
		}else{
			Level.fillAmount = 0.0f;
			LevelText.text = SGamePackageSave.GetInstance().m_Level.ToString ();

			StarBadgeUpdate ();
		}

	}
	//Stars
	public void StarBadgeUpdate(){
        

		uint stars = SGamePackageSave.GetInstance ().m_RemainStarts;
		// Stars is unsigned, so this branch means exactly zero, and it locks every star toggle.
		if (stars <= 0) {
			StarsCounter.SetActive (false);
			ToggleEnableStars (stars != 0);
		} else {
			StarsCounter.SetActive (true);
			Stars.text = stars.ToString ();
			// A count above nine shows "!" instead of the number, so 12 stars display as "!".
			if (stars > 9) {
				Stars.text = "!";
			}
		}
	}

	public void ToggleEnableStars(bool enable){
		foreach(ConstelationCtrl constelation in constelations){
			constelation.ToggleStarsInteractive (enable);
		}
    }

	public void ConstelationCompleted(int i){
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_NUEVA_CONSTELACION, false);
		
        RewardImgPopup.sprite = RewardImg [i];
		Explosion.Emit (500);
		Glow.Emit (500);
		Shine.Emit (500);
		CompletedPopup.SetActive (true);
		// Adds the disguise and remembers its UID for later scenes, then saves. GotoClothes keeps
		// this UID, while Close clears it.
		SGamePackageSave.GetInstance().m_inventory.addDisguise(DisguiseUID[i],true);
        SPermanetVariables.LoadWithDisguiseUID = DisguiseUID[i];
		SSaveLoad.save();
	}

	public void NoStarsFeedBack(){
        SSoundManager.GetInstance().playSoundFX(TypeSound.TP_STAR_OFF, false);
        NoStarFeedback.SetActive (true);
	}

	public void GotoClothes(){
        SSoundManager.GetInstance().stopMusic();
        SSaveLoad.save();
		SPermanetVariables.fromScene = SPermanetVariables.SceneType.ST_CONSTELLATIONS;
		SceneManager.LoadScene("Assets/Scenes/Clothes.unity");
	}

	public void Close(){

        // Clears the disguise remembered by ConstelationCompleted before leaving.
        SPermanetVariables.LoadWithDisguiseUID = -1;
        SSoundManager.GetInstance().stopMusic();
        SSaveLoad.save();

		// If the screen was opened from Clothes, closing returns there and resets fromScene to
		// ST_MAIN. Any other origin goes to Main.
		if (SPermanetVariables.fromScene == SPermanetVariables.SceneType.ST_CLOTHES) {
			SPermanetVariables.fromScene = SPermanetVariables.SceneType.ST_MAIN;
			SceneManager.LoadScene("Assets/Scenes/Clothes.unity");
		} else {
			SceneManager.LoadScene("Assets/Scenes/Main.unity");
		}

	}

	void OnDestroy(){
		SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_CONSTELACION);
	}

	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CLICK, false);
            Close ();
		}
	}
}
