/*
 * Shows three decoration gifts in turn. nextElement swaps the opening animation for the static box
 * and shows the first item and its translated label. Each nextGift call replays the scale tween
 * and moves numItem to the next icon and label. The call after the third gift finishes the
 * parent's decoration tutorial and hides this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftBoxDecoration : MonoBehaviour {

	public GameObject giftAnimation;
	public GameObject giftStatic;
	public Text giftName;
	public GameObject[] itemIcons;
	int numItem;
	string[] giftLabels = {"gift_casa_1","gift_casa_2","gift_casa_3" };
	// Use this for initialization
	void Start () {
		numItem = 0;
	}


	public void nextElement()
	{
		SSoundManager.GetInstance().playSoundFX(TypeSound.TS_ABRIR_REGALO_GRANDE,false);
		giftAnimation.SetActive (false);
		giftStatic.SetActive (true);
		giftStatic.GetComponent<UIScaleTween> ().PlayTween();
		showItem ();
		showLabel ();
	}

	public void nextGift()
	{
		// Index 2 is the last entry of giftLabels, so itemIcons needs at least three entries.
		if (numItem == 2) {
			this.transform.parent.GetComponent<DecorationUI> ().FinishDecorationTutorial ();
			this.gameObject.SetActive (false);
			
		} else {
			giftStatic.GetComponent<UIScaleTween>().ReverseTween();
			giftStatic.GetComponent<UIScaleTween>().PlayTween();
			numItem++;
			SSoundManager.GetInstance().playSoundFX(TypeSound.TS_ABRIR_REGALO_GRANDE,false);
			// The new item and label appear 0.1 seconds after the tween is reversed and replayed.
			Invoke("showItem",0.1f);
			Invoke("showLabel",0.1f);
		}
	}

	void showItem()
	{
		for (int i = 0; i < itemIcons.Length; i++) {
			itemIcons[i].SetActive(false);
		}
		itemIcons[numItem].SetActive (true);
	}

	void showLabel()
	{
		giftName.text = Translation.GetInstance ().getString(giftLabels[numItem]);
	}
}
