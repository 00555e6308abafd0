/*
 * Slides the coin, gem, upper and lower parts of the furniture panel in or out together, and
 * tracks whether the panel is open with one flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForniturePanelCtrl : MonoBehaviour
{

	public Text Coins;
	public Text Gems;
    public GameObject MainBox;
    public GameObject MessageText;
    public GameObject ScrollViewContent;
	public GameObject DragPanel;

	public UIPositionTween CoinPosition;
	public UIPositionTween GemPosition;
	public UIPositionTween UpperPosition;
	public UIPositionTween LowerPosition;

	bool isOpen = false;


	public void ToggleState()
	{
		if (isOpen) {
			CoinPosition.ReverseTween ();
			GemPosition.ReverseTween ();
			UpperPosition.ReverseTween ();
			LowerPosition.ReverseTween ();
		} else {
			CoinPosition.PlayTween (false);
			GemPosition.PlayTween (false);
			UpperPosition.PlayTween (false);
			LowerPosition.PlayTween (false);
		}

		// The flag flips only after the tweens start, so Close on a closed panel does nothing.
		isOpen = !isOpen;
	}

	public void Close()
	{
		if (isOpen) {
			ToggleState ();
		}
	}
}
