/*
 * Shows and changes the language used for video episodes, marking the active choice by enabling
 * one flag image. Start shows the saved choice, or the system language when none is saved.
 * changeLanguage stores the new code in the save and persists it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIInfo : MonoBehaviour {
	
	/// <summary>
	/// Indexed by VideoLanguage, so the flags must be ordered Spanish, English, Brazilian,
	/// Japanese.
	/// </summary>
	public Image[] languageList;

	private VideoLanguage currentVideoLanguage;

	public enum VideoLanguage {
		VL_SPANISH,
		VL_ENGLISH,
		VL_BRAZILIAN,
        VL_JAPANESE
	}

	// Use this for initialization
	void Start () {
		// init check language
		foreach (Image flag in languageList)
		{
			flag.enabled = false;
		}
		string currentLanguageSetted = SGamePackageSave.GetInstance().m_VideoYoutubeLanguage;
		if(currentLanguageSetted == "none") {
			currentLanguageSetted = Translation.GetInstance().getSystemLanguage();
		}
		// A code outside these four leaves every flag hidden and currentVideoLanguage at its
		// default, VL_SPANISH.
		if (currentLanguageSetted == "es") {
			currentVideoLanguage = VideoLanguage.VL_SPANISH;
			languageList [(int)VideoLanguage.VL_SPANISH].enabled = true;
		} else if (currentLanguageSetted == "en") {
			currentVideoLanguage = VideoLanguage.VL_ENGLISH;
			languageList [(int)VideoLanguage.VL_ENGLISH].enabled = true;
		} else if (currentLanguageSetted == "pt") {
			currentVideoLanguage = VideoLanguage.VL_BRAZILIAN;
			languageList [(int)VideoLanguage.VL_BRAZILIAN].enabled = true;
        }
        else if (currentLanguageSetted == "jp")
        {
            currentVideoLanguage = VideoLanguage.VL_JAPANESE;
            languageList[(int)VideoLanguage.VL_JAPANESE].enabled = true;
        }
	}

	// change between languages 
	public void changeLanguage(int language){
		// flag sound fx
		SSoundManager.GetInstance().playSoundFX (TypeSound.TP_OPEN_POPUP);

		// Picking the language that is already active only plays the sound; the flags and the save
		// are left unchanged.
		if(language == (int)this.currentVideoLanguage){
			return;
		}
		foreach (Image flag in languageList)
		{
			flag.enabled = false;
		}
		if (language == (int)VideoLanguage.VL_SPANISH) {
			SGamePackageSave.GetInstance().m_VideoYoutubeLanguage = "es";
		} else if (language == (int)VideoLanguage.VL_ENGLISH) {
			SGamePackageSave.GetInstance().m_VideoYoutubeLanguage = "en";
		} else if (language == (int)VideoLanguage.VL_BRAZILIAN) {
			SGamePackageSave.GetInstance().m_VideoYoutubeLanguage = "pt";
        }
        else if (language == (int)VideoLanguage.VL_JAPANESE) {
            SGamePackageSave.GetInstance().m_VideoYoutubeLanguage = "jp";
        }
		this.currentVideoLanguage = (VideoLanguage)language;
		// language must be a valid index into languageList.
		languageList [language].enabled = true;
		SSaveLoad.save ();
	}
}
