/*
 * Controls a bedside lamp. Showing it starts sleep music and slides it in, and hiding it stops the
 * music and slides it back. turnOnOff plays or reverses the click animation with the lamp sound.
 */
using UnityEngine;

public class LampBedBehaviour : MonoBehaviour {
	public UIPositionTween clickAnim;
	public void showLamp()
	{
		SSoundManager.GetInstance().SleepMusic();
		GetComponent<UIPositionTween>().PlayTween(false);
	}

	public void hideLamp()
	{
		SSoundManager.GetInstance().stopMusic();
		GetComponent<UIPositionTween>().ReverseTween();
	}

	public void turnOnOff(bool enable)
	{
		if (enable) {
			clickAnim.PlayTween(false);
			SSoundManager.GetInstance().playSoundFX(TypeSound.TP_LAMPARA,false);
		} else {
			// Turning off disables the button above the click animation, and nothing here enables
			// it again.
			clickAnim.gameObject.GetComponentInParent<UnityEngine.UI.Button>().interactable = false;
			clickAnim.ReverseTween();
			SSoundManager.GetInstance().playSoundFX(TypeSound.TP_LAMPARA,false);
		}
	}

	public void lampClickFinish()
	{
		Debug.Log("Finish");
	}
}
