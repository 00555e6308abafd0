/*
 * Drives the duck popup shown over the card game. Each show method records the calling UICardGame
 * and activates one child panel, and the panel buttons call back into that game to add a life,
 * spend gems or close. The rewarded-video path subscribes to SAdsManager events. Update enables
 * the video button only once an ad is loaded, and a life is granted only if the OK callback fired
 * before the close callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupPatoBehaviour : MonoBehaviour {

    public GameObject video;
    public GameObject gems;
    public GameObject exitLose;
    public GameObject exitWin;
    public GameObject confirmationExit;

    private bool isVideoRewardSaw;

    /// <summary>
    /// Gem price of one extra life. It is shown on the gems panel and deducted in
    /// useGemsAddExtraLife.
    /// </summary>
    int amountGems = 10;
    bool isVideoPopupShowing;
    bool isVideoPopupButtonActive;
    /// <summary>
    /// UICardGame.removeLife reads this flag so the gems offer is not made again after it has been
    /// used.
    /// </summary>
    public bool isPopupGemsUsed;

    UICardGame managerGame;

    //Init popupPato with data of video button
    public void showPatoVideo (UICardGame cardGame)
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_EXITHEARTGAME);

        managerGame = cardGame;
        video.SetActive(true);

        // The video button starts disabled, and Update enables it as soon as an ad reports loaded.
        video.transform.GetChild(1).GetComponent<Button>().interactable = false;

        isVideoPopupShowing = true;
    }

    //Init popupPato with data of gems button
    public void showPatoGems (UICardGame cardGame)
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_EXITHEARTGAME);

        managerGame = cardGame;
        gems.SetActive(true);

        gems.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = amountGems.ToString();
    }
    
    public void showPatoExitLose(UICardGame cardGame)
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_EXITHEARTGAME);

        managerGame = cardGame;

        exitLose.SetActive(true);
    }
    public void showPatoExitWin(UICardGame cardGame)
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_EXITHEARTGAME);

        managerGame = cardGame;

        exitWin.SetActive(true);
    }
    public void showPatoConfirmationExit(UICardGame cardGame)
    {
        managerGame = cardGame;

        confirmationExit.SetActive(true);
    }
    public void closePatoConfirmationExit()
    {
        confirmationExit.SetActive(false);

        gameObject.SetActive(false);
    }

    public void useGemsAddExtraLife ()
    {
        isPopupGemsUsed = true;
        managerGame.addLife();
        // The price is passed as a negative amount, for example -10 with the default amountGems.
        managerGame.updateGems(-amountGems);

        gems.SetActive(false);
        gameObject.SetActive(false);
        SSaveLoad.save();
    }

    public void closeGame ()
    {
        if (managerGame)
        {
            managerGame.close ();
        } else
        {
            Debug.LogWarning("UICardGame doesn't exist");
        }
    }

    //Launch rewarded video.
    public void launchVideoReward ()
    {
        // The flag is reset before subscribing so that a result from an earlier video cannot count
        // for this one.
        isVideoRewardSaw = false;
        SAdsManager.GetInstance().m_VideoRewardOK += videoRewardOK;
        SAdsManager.GetInstance().m_VideoRewardClose += videoRewardCancel;
        SAdsManager.GetInstance().ShowRewardBasedVideo();
    }

    //User saw full ad but he may leave video pressing cancel before video is closed.
    void videoRewardOK ()
    {
        Debug.Log("videoRewardOK");
        isVideoRewardSaw = true;
    }

    void videoRewardSaw ()
    {
        managerGame.addLife();
        isVideoPopupShowing = false;
        isVideoPopupButtonActive = false;
        video.SetActive(false);
        gameObject.SetActive(false);
    }

    //Unsubscribe events and load video to use later.
    void videoRewardCancel ()
    {
        SAdsManager.GetInstance().m_VideoRewardOK -= videoRewardOK;
        SAdsManager.GetInstance().m_VideoRewardClose -= videoRewardCancel;

        // Both handlers are removed when the video closes. If OK never fired, nothing is granted
        // and a new ad is requested. Otherwise videoRewardSaw adds the life one second later
        // through Invoke.
        if (!isVideoRewardSaw)
        {
            SAdsManager.GetInstance().LoadVideoReward();
        } else
        {
            Invoke("videoRewardSaw", 1f);
        }
    }

    void Update()
    {
        // Update polls every frame because the ad loads asynchronously; the active flag stops the
        // polling once the button is enabled.
        if (isVideoPopupShowing)
        {
            if (!isVideoPopupButtonActive)
            {
                if (SAdsManager.GetInstance().IsVideoRewardLoaded())
                {
                    isVideoPopupButtonActive = true;
                    video.transform.GetChild(1).GetComponent<Button>().interactable = true;
                }
            }
        }
    }
}
