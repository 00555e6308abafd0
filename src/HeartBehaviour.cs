/*
 * Runs a repeating heart pickup. The first child is hidden, moved to a random entry of heartLocks
 * and shown after a random delay between minTimeSpawn and maxTimeSpawn. It stays up
 * timeHeartActive + 1 seconds before its disappear animation starts. A touch or a timeout reports
 * back here, and init runs again 5 seconds later.
 */
using UnityEngine;

public class HeartBehaviour : MonoBehaviour {
	GameObject heart;

	public Vector3[] heartLocks;

	public float timeHeartActive = 5f;

	public float minTimeSpawn = 60f;
	public float maxTimeSpawn = 90f;

	// Use this for initialization
	void Start () {
		heart = transform.GetChild (0).gameObject;
		init ();
	}

	public void init(){
		heart.transform.localPosition = Vector3.zero;
		heart.transform.localRotation = Quaternion.identity;
		heart.transform.localScale = new Vector3 (1, 1, 1);
		heart.SetActive (false);

		float timeSpawn = Random.Range (minTimeSpawn, maxTimeSpawn);
		Invoke ("showHeart",timeSpawn);

		// The integer Random.Range excludes its upper bound, so the index is 0 to Length-1. An
		// empty heartLocks array throws here.
		int randomIndexHeart = Random.Range (0,heartLocks.Length);
		transform.position = heartLocks [randomIndexHeart];
	}

	public void cancelShowHeart(){
		CancelInvoke ();
		heart.SetActive (false);
	}

	public void heartTouch(){
		// CancelInvoke with no arguments stops every pending call on this component, including the
		// hideHeart timer.
		CancelInvoke ();

		MainScreenCtrl mainScreenCtrl = FindObjectOfType<MainScreenCtrl>();
		if (mainScreenCtrl) {
			// Gives 0 or 1 with equal odds, meaning 10 coins or 5 gems.
			int randomReward = Random.Range (0, 2);
			if (randomReward == 0) {
				mainScreenCtrl.setCoins (10);
			} else if (randomReward == 1) {
				mainScreenCtrl.setGems (5);
			}
		}
		Invoke ("init",5f);
	}

	public void heartHide(){
		CancelInvoke ();
		Invoke ("init",5f);
	}

	private void showHeart(){
		SSoundManager.GetInstance ().playSoundFX (TypeSound.TS_SHOWLOVE, false);
		heart.SetActive (true);
		Invoke ("hideHeart",timeHeartActive + 1f);

	}

	private void hideHeart(){
		SSoundManager.GetInstance ().playSoundFX (TypeSound.TS_HIDELOVE, false);
		heart.GetComponent<Animator> ().SetBool ("Dissapear", true);
	}

}
