/*
 * Shows either an unopened gift or a dance floor, depending on the saved gift-purchase flag. Start
 * caches the flag and applies it. Other code calls the public methods to show the floor, play the
 * opening particles and swap the gift model.
 */
using UnityEngine;

public class Gift : MonoBehaviour {

	public GameObject gameObjectGift;
	public GameObject gameObjectGiftEnd;
	public GameObject gameObjectDance;
	public GameObject danceBall;

	public ParticleSystem particleOpen_1;
	public ParticleSystem particleOpen_2;

	bool boolGift;

	// Use this for initialization
	void Start(){

		boolGift = SGamePackageSave.GetInstance ().isGiftBought;
		changeGameObjects ();
	}

	public void activeFloorDance(){

		gameObjectDance.SetActive(true);
		gameObjectDance.transform.position = new Vector3 (-300, 0, 0);
	}

	public void particlesOpenGit(){
		particleOpen_1.Play ();
		particleOpen_2.Play ();
	}

	public void changeGift(){
		gameObjectGift.SetActive (false);
		gameObjectGiftEnd.SetActive (true);
	}

	public void changeGameObjects(){
		if (SGamePackageSave.GetInstance().isGiftBought) {
			gameObject.SetActive (false);
			// The ball starts 3.14 units above its resting local y of 15.86, so the tween drops it
			// into place over 1.5 seconds.
			danceBall.transform.localPosition = new Vector3 (-1, 19, -8.58f);
			gameObjectDance.transform.position = new Vector3 (0.8f, 0, 0);
			iTween.MoveTo(danceBall,iTween.Hash("x",-1,"y",15.86f,"z",-8.58f,"time",1.5f,"islocal",true,"easetype","easeOutQuad"));
		} else {
			gameObjectGift.SetActive (true);
			gameObjectDance.SetActive (false);
		}
	}

	/// <summary>
	/// Returns the flag cached in Start. A later purchase is not reflected here, unlike
	/// changeGameObjects, which rereads the save.
	/// </summary>
	public bool getStatusGift(){
		return boolGift;
	}
}
