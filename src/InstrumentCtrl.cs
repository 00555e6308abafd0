/*
 * Hides each assigned instrument and dance object when the scene starts, skipping fields left
 * empty, and caches the scene's MainScreenCtrl.
 */
using UnityEngine;

public class InstrumentCtrl : MonoBehaviour {

	public GameObject Dj;
	public GameObject Drums;
	public GameObject Guitar;
	public GameObject Keyboard;
	public GameObject Dance;
	MainScreenCtrl mc;
	// Use this for initialization
	void Start () {
		mc = FindObjectOfType<MainScreenCtrl> ();
		if (Dj) {
			Dj.SetActive (false);
		}
		if (Drums) {
			Drums.SetActive (false);
		}
		if (Guitar) {
			Guitar.SetActive (false);
		}
		if (Keyboard) {
			Keyboard.SetActive (false);
		}
		if (Dance) {
			Dance.SetActive (false);
		}
	}
}
