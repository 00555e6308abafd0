/*
 * Fades in a three-part notice showing the saved episode count, then fades it out three seconds
 * later. startTweens plays each element's UIColorTween and schedules hideNumEpisodes, which
 * reverses the same three tweens.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumEpisodesAdvice : MonoBehaviour {
	
	public GameObject background;
	public GameObject numEpisodes;
	public GameObject textEpisodes;

	private int timeToHideAdviceNumEpisodes = 3;

	public void startTweens() {
		background.GetComponent <UIColorTween> ().PlayTween ();
		numEpisodes.GetComponent <UIColorTween> ().PlayTween ();
		textEpisodes.GetComponent <UIColorTween> ().PlayTween ();

		numEpisodes.GetComponent <Text> ().text = SGamePackageSave.GetInstance ().m_TotalEpisodes.ToString ();
		// Invoke finds the method by its name string, so renaming hideNumEpisodes stops the
		// fade-out without any error.
		Invoke ("hideNumEpisodes", timeToHideAdviceNumEpisodes);
	}

	private void hideNumEpisodes() {
		background.GetComponent <UIColorTween> ().ReverseTween ();
		numEpisodes.GetComponent <UIColorTween> ().ReverseTween ();
		textEpisodes.GetComponent <UIColorTween> ().ReverseTween ();
	}
}
