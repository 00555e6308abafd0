/*
 * On start, uses the saved time of the last card game to decide whether the card game counts as
 * done, and shows the tree's children only while it does not. showPopup opens the card-game popup
 * under the same rule.
 */
using UnityEngine;
using System;

public class ChristmasTreeRoom : MonoBehaviour {

    public GameObject christmasTree;
    public GameObject popupChristmasTree;
	// Use this for initialization
	void Start () {
        checkActiveCardGameLaunch();
	}

    private void checkActiveCardGameLaunch()
    {
        // An empty saved time means no game has been played yet, so the game is marked not done.
        if (SGamePackageSave.GetInstance().m_TimeCardGame != string.Empty)
        {
            DateTime lastGame = DateTime.Parse(SGamePackageSave.GetInstance().m_TimeCardGame);
            TimeSpan difference = DateTime.Now.Subtract(lastGame);
            // TimeSpan.Days counts whole days only, so 23 hours after the last game it still
            // counts as done.
            if (difference.Days >= 1)
            {
                SGamePackageSave.GetInstance().m_CardGameDone = false;
            } else
            {
                SGamePackageSave.GetInstance().m_CardGameDone = true;
            }
        } else
        {
            SGamePackageSave.GetInstance().m_CardGameDone = false;
        }

        // Every direct child of the tree is hidden once the game is done and shown again
        // otherwise.
        for (int index = 0, total = christmasTree.transform.childCount; index < total; index++)
        {
            christmasTree.transform.GetChild(index).gameObject.SetActive(!SGamePackageSave.GetInstance().m_CardGameDone);
        }
    }
    /// <summary>
    /// The popup's play button goes to the card game, its close button hides it.
    /// </summary>
    public void showPopup()
    {
        if (SGamePackageSave.GetInstance().m_CardGameDone)
            return;
        popupChristmasTree.SetActive(true);
        popupChristmasTree.GetComponent<PopUpMarketGems>().acceptBuy = () => GameObject.Find("Canvas/MainScreen").GetComponent<MainScreenCtrl>().GotoCardGame();
        popupChristmasTree.GetComponent<PopUpMarketGems>().noAcceptBuy = () => popupChristmasTree.SetActive(false);
    }
}
