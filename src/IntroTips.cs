using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Intro tips.
/// This Class allow to set a random tips for show in the upper side of the loading panel in the top level scene
/// It should be attached to the same manager class that handles the level loading screen
/// </summary>
public class IntroTips : MonoBehaviour
{
	public Text Tips;
	public GameObject backBtn;
	public GameObject retryBtn;
	public Text loadingText;
	public GameObject animPocoyo;
	public GameObject animPocoyoColorWheel;
	public Sprite errorLoadingSprite;
	string[] strTips = {"tips_estrategia_1",
		"tips_estrategia_2",
		"tips_estrategia_3",
		"tips_estrategia_4",
		"tips_estrategia_5",
		"tips_estrategia_6",
		"tips_estrategia_7",
		"tips_estrategia_8",
		"tips_estrategia_9",
		"tips_estrategia_10",
		"tips_estrategia_11",
		"tips_estrategia_12",
		"tips_estrategia_13"};

	string loadError="load_fail";
	string loadText="gamemusic_loading";

	void Start ()
	{
		if (backBtn) {
			backBtn.SetActive (false);
		}
		if (retryBtn) {
			retryBtn.SetActive (false);
		}

		if (animPocoyo) {
			animPocoyo.GetComponent<Animator>().StopPlayback();
		}
		if (Tips == null)
			return;
		// Random.Range with ints excludes the upper bound, so rand always falls within 0 to
		// strTips.Length - 1.
		int rand = Random.Range (0, strTips.Length);
		Tips.text = Translation.GetInstance ().getString( strTips [rand]);
	}


	public void loadingError()
	{
		// Keeps the shown loading text so retryLoad can restore it; runs before loadingText is
		// null-checked, so loadingText must be assigned.
		loadText = loadingText.text;
		// animPocoyoColorWheel and animPocoyo are used without null checks here and in retryLoad,
		// unlike in Start.
		animPocoyoColorWheel.GetComponent<UIRotationTween> ().Stop ();
		animPocoyo.GetComponent<Animator> ().enabled = false;
		animPocoyo.GetComponent<Image> ().sprite = errorLoadingSprite;
		if (loadingText) {
			loadingText.text =Translation.GetInstance ().getString( loadError);
		}
		if (backBtn) {
			backBtn.SetActive (true);
		}
		if (retryBtn) {
			retryBtn.SetActive (true);
		}
	}

	public void retryLoad()
	{
		animPocoyoColorWheel.GetComponent<UIRotationTween> ().PlayTween (true);
		animPocoyo.GetComponent<Animator> ().enabled = true;
		// loadText now holds already shown text, which is looked up again as a translation key.
		loadingText.text = Translation.GetInstance ().getString( loadText);
		if (backBtn) {
			backBtn.SetActive (false);
		}
		if (retryBtn) {
			retryBtn.SetActive (false);
		}
	}


}
