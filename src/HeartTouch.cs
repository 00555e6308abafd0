/*
 * Handles taps on the heart. The flag blocks repeat taps while the touch animation plays.
 * Animation-event callbacks then hide the heart and report a touch or a timeout to the parent
 * HeartBehaviour.
 */
using UnityEngine;

public class HeartTouch : MonoBehaviour {

	GameObject parent;
	bool isHeartTouched;

	// Use this for initialization
	void Start () {
		parent = transform.parent.gameObject;
	}

	void OnMouseDown() {
		if (isHeartTouched == false) {
			SSoundManager.GetInstance ().playSoundFX (TypeSound.TS_TOUCHHEART, false);
			GetComponent<Animator> ().SetBool ("Touch", true);
			isHeartTouched = true;
		}
	}

	public void animationTouchFinish(){
		gameObject.SetActive (false);
		parent.GetComponent<HeartBehaviour> ().heartTouch ();
		isHeartTouched = false;
	}

	public void animationDissapearFinish(){
		gameObject.SetActive (false);
		parent.GetComponent<HeartBehaviour> ().heartHide();
		isHeartTouched = false;
	}
}
