/*
 * Keeps an animator off, appends the next day number (saved count plus one) to a label after 0.1
 * seconds, and turns the animator on after 0.8 seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class DailyRewardGiftAnimation : MonoBehaviour {

	public Animator animator;
	public Text dayText;

	void Start () {
		animator.enabled = false;
		Invoke ("addDayText", 0.1f);
		Invoke("startAnim", 0.8f);
	}

	void addDayText(){
		if (dayText != null) {
			dayText.text += " "+ (SGamePackageSave.GetInstance ().m_DailyRewardCount+1).ToString ();
		}
	}

	void startAnim(){
		animator.enabled = true;
	}
}
