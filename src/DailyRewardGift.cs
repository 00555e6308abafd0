/*
 * Shows one day's tile in the daily reward row: a white or grey background, a tick, and a shake.
 * It keeps the isToActivate flag that DailyReward reads through isGiftActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardGift : MonoBehaviour {

	public Image background;
	public Text dayText;
	public Text giftText;
	public GameObject tick;

	private bool isToActivate;

	// Use this for initialization
	void Start () {
		enableGift (false);
		if (tick != null) {
			tick.SetActive (false);
		}
	}
	
	public void enableGift( bool enable ){
		isToActivate = enable;
		if (enable) {
			background.color = Color.white;
		} else {
			background.color = Color.grey;
		}
	}

	public void enableTick( bool enable ){
		if (tick != null) {
			tick.SetActive (enable);
			if (enable) {
				// Ticking clears the flag, but a later enableGift(true), as markGift calls, sets
				// it again.
				isToActivate = false;
				tick.GetComponent<UIScaleTween> ().PlayTween ();
				tick.GetComponent<UIColorTween> ().PlayTween ();
			}
		}
	}

	public void activeShake(){
		GetComponent<UIShakeTween> ().PlayTween ();
	}

	public void deActiveShake(){
		GetComponent<UIShakeTween> ().enabled = false;
	}

	public bool isGiftActive(){
		return isToActivate;
	}
}
