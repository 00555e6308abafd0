/*
 * Card game HUD and reward flow. It keeps a life counter that starts at 4, shows a popup for each
 * matched pair, and applies the reward to the save when the player accepts it. It opens the duck
 * popup at zero lives, on a close request or when the game is finished. managerCards drives it
 * through launchPopupReward and removeLife, and listens on popupFinish to re-enable its cards.
 * Closing fades the screen, records today's date, saves and loads the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class UICardGame : MonoBehaviour {

    public ShopMainScreenBehaviour coinsGems;
    public GameObject lifesObj;
    public GameObject popUp;
    public GameObject popUpPato;
    public Text popupText;
    public Image popupImage;
    public GameObject heartWon;
    public GameObject fadeScreen;

    /// <summary>
    /// The life count is held only in this field. It is displayed in lifesText, which is child 1 of
    /// lifesObj; child 0 is the heart icon.
    /// </summary>
    int lifes = 4;
    Text coinsText, gemsText, lifesText;
    GameObject lifesHeart;

    managerCards.CardInfo currentCard;

    /// <summary>
    /// managerCards sets this when every disguise is already owned. In that case the disguise slot
    /// holds a food, so the sound and the granted reward are handled as food.
    /// </summary>
    [HideInInspector]
    public bool hasAllDisgueses;

    /// <summary>
    /// Once this is set, the video offer is not made again; later zero-life events fall through to
    /// the losing exit.
    /// </summary>
    bool isVideoPopupLaunched;

    /// <summary>
    /// Raised when a reward popup is accepted or the heart animation ends. managerCards adds its
    /// handler before each reward and removes it inside that handler.
    /// </summary>
    public System.Action popupFinish;

    // Use this for initialization
    void Start () {

        lifesText = lifesObj.transform.GetChild(1).GetComponent<Text>();
        lifesText.text = lifes.ToString();
        lifesHeart = lifesObj.transform.GetChild(0).gameObject;

        // An ad is preloaded so the duck popup's video button can be enabled as soon as lives run
        // out.
        SAdsManager.GetInstance().LoadVideoReward();
    }

    public void addLife ()
    {
        lifes++;
        // The tween colour is set before playing: green for a gain here, red for a loss in
        // removeLife.
        lifesHeart.GetComponent<UIScaleTween>().PlayTween();
        lifesText.gameObject.GetComponent<UIScaleTween>().PlayTween();
        lifesText.gameObject.GetComponent<UIColorTween>().To = Color.green;
        lifesText.gameObject.GetComponent<UIColorTween>().PlayTween();
        lifesText.text = lifes.ToString();
    }

    public void removeLife ()
    {
        lifes--;
        lifesHeart.GetComponent<UIScaleTween>().PlayTween();
        lifesText.gameObject.GetComponent<UIScaleTween>().PlayTween();
        lifesText.gameObject.GetComponent<UIColorTween>().To = Color.red;
        lifesText.gameObject.GetComponent<UIColorTween>().PlayTween();
        lifesText.text = lifes.ToString();

        // At zero lives the offer order is gems once for buyers, the video once for everyone else,
        // and the losing exit otherwise.
        if (lifes <= 0)
        {
            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CARDGAME_POPUP);

            popUpPato.SetActive(true);

            

            if (SGamePackageSave.GetInstance().m_IsGameBought && !popUpPato.GetComponent<PopupPatoBehaviour>().isPopupGemsUsed)
            {
                popUpPato.GetComponent<PopupPatoBehaviour>().showPatoGems(this);
            }
            else if (!SGamePackageSave.GetInstance().m_IsGameBought && !isVideoPopupLaunched)
            {
                isVideoPopupLaunched = true;
                popUpPato.GetComponent<PopupPatoBehaviour>().showPatoVideo(this);
            }
            else
            {
                popUpPato.GetComponent<PopupPatoBehaviour>().showPatoExitLose(this);
            } 
        }
    }

    public void tryCloseGame ()
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CARDGAME_POPUP);

        popUpPato.SetActive(true);
        popUpPato.GetComponent<PopupPatoBehaviour>().showPatoConfirmationExit(this);
    }

    public void adviceFinishGame ()
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CARDGAME_POPUP);

        popUpPato.SetActive(true);
        popUpPato.GetComponent<PopupPatoBehaviour>().showPatoExitWin(this);
    }

    public void launchPopupReward (managerCards.CardInfo card)
    {
        // The card is kept so that receiveReward, which takes no argument, knows what to grant.
        // CardInfo is a struct, so renaming card.name below changes only the local copy and the
        // popup text, not currentCard.
        currentCard = card;
        if (card.type == managerCards.CardType.CT_MONEY || card.type == managerCards.CardType.CT_MANYMONEY)
        {
            if (currentCard.type == managerCards.CardType.CT_MONEY)
            {
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_COIN);
            }
            else
            {
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BUY_COINS);
            }
            card.name = Translation.GetInstance().getString("95754f7bd1bf908a");
            popUp.SetActive(true);
            popupImage.overrideSprite = card.image;
            // The popup text is the unit count, a space and the translated currency word; for
            // example, units of 50 give "50" followed by that word.
            popupText.text = card.units.ToString() + " " + card.name;
        } else if (card.type == managerCards.CardType.CT_GEMS)
        {
            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BUY_GEMS);
            card.name = Translation.GetInstance().getString("df964faea832cf0a");
            popUp.SetActive(true);
            popupImage.overrideSprite = card.image;
            popupText.text = card.units.ToString() + " " + card.name;
        } else if (card.type == managerCards.CardType.CT_FOOD || card.type == managerCards.CardType.CT_DISGUISES)
        {
            if (card.type == managerCards.CardType.CT_FOOD)
            {
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_COMBER_CONGANAS);
            } else if (card.type == managerCards.CardType.CT_DISGUISES)
            {
                if (!hasAllDisgueses)
                {
                    SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BUY_CLOTHES);
                }
                else
                {
                    SSoundManager.GetInstance().playSoundFX(TypeSound.TS_COMBER_CONGANAS);
                }
            }
            popUp.SetActive(true);
            popupImage.overrideSprite = card.image;
            // For food and disguises, card.name is passed to Translation as a key, and the unit
            // count is not shown.
            popupText.text = Translation.GetInstance().getString(card.name);
        }
        else if (currentCard.type == managerCards.CardType.CT_HEART)
        {
            // A heart card skips the popup. The icon scales in, moveHeartWon reverses the scale
            // and plays the position tween, and finishHeartWon adds the life and raises
            // popupFinish.
            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CARDGAME_HEART);

            heartWon.SetActive(true);
            heartWon.GetComponent<UIScaleTween>().PlayTween();
            heartWon.GetComponent<UIScaleTween>().OnCompleted.AddListener(moveHeartWon);
        }
    }

    void moveHeartWon ()
    {
        // Each listener is removed as soon as it fires, so the next heart on the same tweens does
        // not run these steps twice.
        heartWon.GetComponent<UIScaleTween>().OnCompleted.RemoveListener(moveHeartWon);
        heartWon.GetComponent<UIScaleTween>().Duration = 0.8f;
        heartWon.GetComponent<UIScaleTween>().Ease = EaseType.Linear;
        heartWon.GetComponent<UIScaleTween>().ReverseTween();
        heartWon.GetComponent<UIPositionTween>().PlayTween(false);
        heartWon.GetComponent<UIPositionTween>().OnCompleted.AddListener(finishHeartWon);
    }

    void finishHeartWon ()
    {
        heartWon.GetComponent<UIPositionTween>().OnCompleted.RemoveListener(finishHeartWon);
        heartWon.SetActive(false);
        addLife();
        if (popupFinish != null)
        {
            popupFinish();
        }
    }

    /// <summary>
    /// Called from the popup's accept button; heart cards never reach this method. When every
    /// disguise is owned, the disguise card is granted through addFood, matching the food that
    /// managerCards placed in that slot.
    /// </summary>
    public void receiveReward ()
    {
        SGamePackageSave data = SGamePackageSave.GetInstance();

        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_CARDGAME_POPUP);
        if (currentCard.type == managerCards.CardType.CT_MONEY || currentCard.type == managerCards.CardType.CT_MANYMONEY)
        {
            updateCoins (currentCard.units);
        } else if (currentCard.type == managerCards.CardType.CT_GEMS)
        {
            updateGems(currentCard.units);
        } else if (currentCard.type == managerCards.CardType.CT_FOOD)
        {
            data.m_inventory.addFood(currentCard.UID);
        } else if (currentCard.type == managerCards.CardType.CT_DISGUISES)
        {
            if (!hasAllDisgueses)
            {
                data.m_inventory.addDisguise(currentCard.UID, true);
            } else
            {
                data.m_inventory.addFood(currentCard.UID);
            }
        }
        // The reward is saved before the popup hides and popupFinish re-enables play.
        SSaveLoad.save();
        popUp.SetActive(false);
        if (popupFinish != null)
        {
            popupFinish ();
        }
    }

    public void updateCoins (int coins)
    {
        coinsGems.setCoins(coins);
    }

    public void updateGems (int gems)
    {
        coinsGems.setGems(gems);
    }

    public void close ()
    {
        fadeScreen.SetActive(true);
        // The 0.8-second Invoke delay lets the fade screen show before changeScreen loads the
        // scene.
        Invoke("changeScreen", 0.8f);
    }

    void changeScreen ()
    {
        // Today's date, without a time of day, is stored as text and saved before the scene
        // changes.
        SGamePackageSave.GetInstance().m_TimeCardGame = DateTime.Today.ToString();
        SSaveLoad.save();
        SceneManager.LoadScene("Assets/Scenes/Main.unity");
    }
}
