/*
 * Controls one item row in a market list. It locks the buy button behind a level requirement and
 * briefly shows a level message when a locked item is tapped. On buy it shows coin feedback and
 * passes the item's data index to indexItemDelegate. level, iPrice and ItemIndexInData must be set
 * before Start runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MarketElementCtrl : MonoBehaviour {

	public Image Icon;
	public Text Name;
	public Text Description;
	public Text Price;
    public Button Buy;
    public GameObject feedback;
    public GameObject UnSelectableButton;
    public GameObject Padlock;
    [HideInInspector]
    public int iPrice;
    [HideInInspector]
    public int level;
	[HideInInspector]
    public int ItemIndexInData;

    /// <summary>
    /// Called by OnBuy with ItemIndexInData; the listener performs the actual purchase check.
    /// </summary>
    public Action<int> indexItemDelegate;

    /// <summary>
    /// True while the level message is showing; keeps levelPadLock from replaying the tween and
    /// padLockAnimationActive from reversing twice.
    /// </summary>
    private bool activePadLock;

    /// <summary>
    /// Translation key for the text placed before the level number.
    /// </summary>
    private string blockText = "353fcd7a6bf6b8cb";

	// Use this for initialization
	void Start () {
        feedback.SetActive(false);
       
        checkItemLevel();
	}

    /// <summary>
    /// Shows the required level on the blocking button, for level 5 the translated text followed by
    /// " 5", and hides the padlock's own number meanwhile.
    /// </summary>
    public void levelPadLock()
    {
        if (!activePadLock)
        {
            activePadLock = true;
            UnSelectableButton.GetComponent<UIColorTween>().PlayTween();
            UnSelectableButton.GetComponentInChildren<Text>().enabled = true;
            string lvl = Translation.GetInstance().getString(blockText);
            lvl = lvl + " " + level.ToString();
            UnSelectableButton.GetComponentInChildren<Text>().text = lvl;
            Padlock.GetComponent<UIColorTween>().PlayTween();
            Padlock.GetComponentInChildren<Text>().enabled = false;
        }
    }

    public void padLockAnimation()// padlock animation
    {
        // Reverses the message one second later.
        Invoke("padLockAnimationActive", 1f);
    }

    void padLockAnimationActive()
    {
        // Drops any other pending call so earlier taps don't trigger another reverse later.
        CancelInvoke("padLockAnimationActive");
        if (activePadLock)
        {
            activePadLock = false;
            UnSelectableButton.GetComponent<UIColorTween>().ReverseTween();
            UnSelectableButton.GetComponentInChildren<Text>().enabled = false;
            Padlock.GetComponent<UIColorTween>().ReverseTween();
            Padlock.GetComponentInChildren<Text>().enabled = true;
        }
    }

    /// <summary>
    /// Runs only from Start, so a player level-up is not reflected until the row starts again.
    /// </summary>
    private void checkItemLevel()
    {
        int lvl = this.level;
        uint userLvl = SGamePackageSave.GetInstance().m_Level;

        // Item level above the player's saved level: the blocking button covers buy and the
        // padlock shows the level.
        if (lvl > userLvl)
        {
            UnSelectableButton.SetActive(true);
            Padlock.GetComponentInChildren<Text>().text = lvl.ToString();
        }
        else
            UnSelectableButton.SetActive(false);
    }

    public void OnBuy()
    {
        // The feedback only predicts success from iPrice; the delegate below is invoked whether or
        // not coins suffice.
        if (SGamePackageSave.GetInstance().m_Coins >= iPrice)
        {
            feedback.SetActive(true);
            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_COIN);
        }
       
        indexItemDelegate(ItemIndexInData);
    }

    /// <summary>
    /// Puts feedback back to white at its tween start, hidden, so it can play on the next purchase.
    /// </summary>
    public void ResetFeedBack()
    {
        feedback.GetComponent<Image>().color = Color.white;
        feedback.GetComponent<RectTransform>().localPosition = feedback.GetComponent<UIPositionTween>().From;
        feedback.SetActive(false);
    }
}
