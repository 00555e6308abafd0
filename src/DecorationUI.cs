/*
 * Runs the main screen's decoration mode. It slides a category panel in and out, switches screen
 * orientation, hides the standard character and turns buttons back on when the mode closes, and
 * lets the player pick, place and buy decoration items. switchMainUIDecoration is both the entry
 * and the exit: it forces isDecorationShow so that the toggle in hideMainUIShowDecorationUI lands
 * on the wanted state, and showHideDecoration finishes the change after a delay. Picking a
 * category goes through changeDecoration; dropping an item goes through
 * showDecorationInDecorationMode and InstanceIconDecoration. OpenPopupConfirmationToBuy and
 * AcceptBuyItem share the pending price and item fields, while a tutorial moves
 * decorationTutorialStep through its steps and gates which actions respond.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class DecorationUI : MonoBehaviour
{
    public MainScreenCtrl mainCanvas;
    public DecorationPanelCrtl list;
    public UIPositionTween closeButton;
    public GameObject[] buttonList;
    public GameObject boundingDecoration;
    public ScrollRect scrollbar;
    public GameObject octopusDown;
    public GameObject octopusUp;
    public Sprite octopusImageOriginal;
    public Sprite octopusImageToReplace;
    /// <summary>
    /// Most recently spawned floor or wall object from InstanceIconDecoration; each spawn
    /// overwrites it.
    /// </summary>
    GameObject newDecoration;
	/// <summary>
	/// Cached character object, found by name on first use in switchMainUIDecoration or
	/// hideStandardPocoyo.
	/// </summary>
	GameObject pref_standard;
	SGamePackageSave manager;
    /// <summary>
    /// Selected category. -1 means none, and switchMainUIDecoration sets it on opening so that the
    /// next changeDecoration call always reloads the list. Values 2 and 3 spawn a movable FLOOR or
    /// WALL object; 0, 1, 4 and 5 swap which scene item is active.
    /// </summary>
    [HideInInspector]
    public int actualDecorationIndex = -1;

    public GameObject PopupConfirmationBuy;
    public Text PopupConfirmationBuyItemText;
    public Text PopupConfirmatinBuyText;
    public Image PopupConfirmationBuyIcon;
    /// <summary>
    /// Price of the pending purchase, set by OpenPopupConfirmationToBuy together with itemName and
    /// itemToBuy and read by AcceptBuyItem.
    /// </summary>
    int coins;
	int gems;
    string itemName;
    /// <summary>
    /// The live not-enough-funds popup. AcceptBuyItem creates one only while this is null, and both
    /// popup callbacks destroy it.
    /// </summary>
    GameObject currentPopupNotCoins;
    /// <summary>
    /// True when the missing currency is gems; passed on to GotoGemsMarket, which stores it in
    /// SPermanetVariables.GotoGems.
    /// </summary>
    bool missGems;
    GameObject itemToBuy;
    public GameObject iconCoins;
    public GameObject iconGems;
    public Text labelPrice;

    private int direction;
    private bool isPressed;
    /// <summary>
    /// True while the panel is at full height; pressArrow reads it to choose between collapse and
    /// expand.
    /// </summary>
    private bool menuMaximized;
    /// <summary>
    /// Event systems other than the current one, deactivated while the purchase popup is open and
    /// reactivated in HidePopupConfirmationToBuy.
    /// </summary>
    private List<EventSystem> hiddenEventSystems = new List<EventSystem>();
    /// <summary>
    /// True while decoration mode is open or opening; switchMainUIDecoration forces it and then
    /// hideMainUIShowDecorationUI flips it.
    /// </summary>
    [HideInInspector]
    public bool isDecorationShow;
    /// <summary>
    /// Set by InstanceIconDecoration after a spawn; picks a zero delay instead of 0.5 s when the
    /// panel slides back.
    /// </summary>
    [HideInInspector]
    public bool isCorrectlyPlaced;
    /// <summary>
    /// Set by activeBounding; both branches of showDecorationInDecorationMode act only while it is
    /// true.
    /// </summary>
    [HideInInspector]
    public bool isBoundActive;

    [Header("POPUP Not Coins")]
    public GameObject popupNotCoins;
    public GameObject popupNotGems;

    float speedPocoyo;
    /// <summary>
    /// Absolute x of the character's min and max markers, read in hideStandardPocoyo and used to
    /// clamp the background drag in Update.
    /// </summary>
    float min_X;
    float max_X;
    GameObject backGround;

    /// <summary>
    /// While true, Update ignores touches; FinishDecorationTutorial sets it.
    /// </summary>
    public bool objectEnabled;

    public GameObject tabs;
    public Canvas canvas;
    public GameObject arrow;
    public MainScreenCtrl mainScreenCtrl;

    float pressedPosX;
    /// <summary>
    /// Set by a touch that begins while isPressed is true, and cleared when that touch ends.
    /// </summary>
    bool dragging;

    [Header("Tutorial Steps")]
    public GameObject tutorial;
    public GameObject tutorialStep1;
    public GameObject tutorialStep2;
    public GameObject tutorialStep3;
    public GameObject tutorialStep4;
    public GameObject tutorialStep5;
    public GameObject tutorialStep6;
    public GameObject tutorialStep7;
    public GameObject tutorialStep8;
    public GameObject popupDecorationGifts;
    /// <summary>
    /// Tutorial progress. 0 means no tutorial is running and normal input works; other values track
    /// the visible tutorial step.
    /// </summary>
    public int decorationTutorialStep;

    public Text tutorialText1;
    public Text tutorialText2;
    public Text tutorialText3;
    public Text tutorialText4;
    public Text tutorialText5;
    public Text tutorialText6;
    public Text tutorialText7;
    public Text tutorialText8;
    public Text tutorialCheck;

    [HideInInspector]
    public bool PressObjectBlocked;

    // Use this for initialization
    void Start()
    {
        PressObjectBlocked = false;
        tutorialText1.text = Translation.GetInstance().getString("df0b86e391985ffc");
        tutorialText2.text = Translation.GetInstance().getString("82ec742dfe4693bc");
        tutorialText3.text = Translation.GetInstance().getString("cbbc27a3707adcbc");
        tutorialText4.text = Translation.GetInstance().getString("d29a5723459c7a6c");
        tutorialText5.text = Translation.GetInstance().getString("49b9528af5d403fc");
        tutorialText6.text = Translation.GetInstance().getString("bfe33949db5b765c");
        tutorialText7.text = Translation.GetInstance().getString("51129856f984e7fc");
        tutorialText8.text = Translation.GetInstance().getString("3c101c3f9f5203ec");
        tutorialCheck.text = Translation.GetInstance().getString("3aaf0917a791ee6c");
    }

    /// <summary>
    /// Opens and closes decoration mode. When the main canvas is visible, it forces
    /// isDecorationShow to false, so the toggle in hideMainUIShowDecorationUI turns it true. When
    /// the canvas is hidden, it forces true, so the toggle closes the mode. Example: opening from
    /// the main screen gives false, then true, and the delayed visibility call then deactivates the
    /// character.
    /// </summary>
    public void switchMainUIDecoration()
	{
		// Only on opening: makes every active Button non-interactable for the transition.
		// hideMainUIShowDecorationUI on closing and GotoGemsMarket make them interactable again.
		if(!isDecorationShow)
		{
			Button[] buttons = GameObject.FindObjectsOfType<Button>();

			foreach (Button button in buttons) {
				button.interactable = false;
			}
		}

        // Starts the tutorial only while the step is 0. Later re-entries see a nonzero step and
        // skip this block.
        if (SGamePackageSave.GetInstance().NeedPlayDecorationTutorial && decorationTutorialStep == 0)
        {
            closeButton.gameObject.SetActive(false);
            scrollbar.enabled = false;
            decorationTutorialStep = 1;
            tutorialStep1.SetActive(true);
            tutorialStep1.GetComponent<UIAlphaTween>().PlayTween();
        }

        manager = SGamePackageSave.GetInstance ();

        // Step 1 must run in the living room. If another room is loaded, this switches rooms and
        // calls this method again after 1 s. The step stays 1, so the tutorial start above does
        // not repeat.
        if (decorationTutorialStep == 1)
        {
            if (manager.lastRoomLoaded != (int)RoomID.RI_LIVINGROOM)
            {
                mainScreenCtrl.GotoGameRoom((int)RoomID.RI_LIVINGROOM);
                Invoke("switchMainUIDecoration", 1.0f);
                Invoke("hideStandardPocoyo", 1.0f);
                return;
            }
        }
        else if (decorationTutorialStep == 4)
        {
            // Step 4 ends here instead of closing the panel: fade out step 4, show step 5, move to
            // the bathroom and return without toggling the mode.
            closeButton.gameObject.SetActive(false);
            tutorialStep4.GetComponent<UIAlphaTween>().Delay = 0;
            tutorialStep4.GetComponent<UIAlphaTween>().ReverseTween();
            decorationTutorialStep = 5;
            tutorialStep5.SetActive(true);
            tutorialStep5.GetComponent<UIAlphaTween>().PlayTween();
            mainScreenCtrl.GotoGameRoom((int)RoomID.RI_BATHROOM);
            Invoke("hideStandardPocoyo", 1.0f);
            return;
        }

        // A visible canvas means this call opens the mode. Reset the panel to (0, -650) with the
        // arrow turned as for a maximized menu, and stop taps before the panel appears.
        if (!mainCanvas.isCanvasHiden() )
		{
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0.0f, -650.0f);
			arrow.transform.rotation = Quaternion.Euler (0, 0, 180);
			menuMaximized = true;

            actualDecorationIndex = -1;
            isDecorationShow = false;
            Taps tapComponent = GameObject.FindObjectOfType<Taps>();
            tapComponent.stopTaps();
        }
		else
		{
			SSoundManager.GetInstance().playSoundFX(TypeSound.TP_CLOSE_POPUP);
            isDecorationShow = true;
        }

		// Cached once. The speed and the background come from the same Standard component, and the
		// background is what Update drags.
		if(pref_standard == null)
		{
			pref_standard = GameObject.Find ("pref_CH_Standard");
			speedPocoyo = pref_standard.GetComponent<Standard>().speed;
			backGround = pref_standard.GetComponent<Standard>().backGround;
		}

        hideMainUIShowDecorationUI();
        isPressed = false;

        // After 0.2 s the character object is hidden if isDecorationShow, as toggled above, is
        // true, and shown if it is false.
        Invoke("hideStandardPocoyo", 0.2f);
    }

	/// <summary>
	/// Shows the character only outside decoration mode and refreshes the drag bounds from its min
	/// and max markers. On any nonzero tutorial step, the close button is hidden again, undoing the
	/// activation in hideMainUIShowDecorationUI.
	/// </summary>
	void hideStandardPocoyo()
	{
		if(pref_standard == null)
		{
			pref_standard = GameObject.Find ("pref_CH_Standard");
		}
		pref_standard.gameObject.SetActive (!isDecorationShow);

		min_X = Mathf.Abs (pref_standard.GetComponent<Standard>().min.localPosition.x);
		max_X = Mathf.Abs(pref_standard.GetComponent<Standard>().max.localPosition.x);

        if(decorationTutorialStep > 0)
        {
            closeButton.gameObject.SetActive(false);
        }

	}

	/// <summary>
	/// Flips isDecorationShow and starts the matching transition. Opening sets landscape and calls
	/// showHideDecoration after 1 s. Closing sets portrait, makes buttons interactable, slides the
	/// panel to (0, -650) and calls showHideDecoration after 0.7 s.
	/// </summary>
	void hideMainUIShowDecorationUI()
	{
        isDecorationShow = !isDecorationShow;

        if (isDecorationShow)
        {
            closeButton.gameObject.SetActive(true);
            gameObject.SetActive(true);
            boundingDecoration.SetActive(true);
            mainCanvas.HideMainMenuInDecoration();
			UnityEngine.Screen.orientation = ScreenOrientation.LandscapeRight;

            Invoke("showHideDecoration", 1.0f);
        }
        else
        {
            Screen.orientation = ScreenOrientation.Portrait;
            Button[] buttons = GameObject.FindObjectsOfType<Button>();

            foreach (Button button in buttons)
            {
                button.interactable = true;
            }

            closeButton.ReverseTween();
            GetComponent<UIPositionTween>().From = GetComponent<RectTransform>().anchoredPosition;
            GetComponent<UIPositionTween>().To = new Vector2(0, -650);
            GetComponent<UIPositionTween>().Stop();
            GetComponent<UIPositionTween>().PlayTween(false);

            Invoke("showHideDecoration", 0.7f);
            // Stops hiding the banner on each m_BannerReady and shows it again, since decoration
            // mode is closing.
            SAdsManager.GetInstance().m_BannerReady -= HideBanner;
            SAdsManager.GetInstance().ShowBanner();
        }
    }

	/// <summary>
	/// Second half of the transition, branching on the already flipped isDecorationShow: the open
	/// branch slides the panel up, and the closed branch deactivates the panel and brings back the
	/// main menu.
	/// </summary>
	void showHideDecoration()
	{
        if (isDecorationShow)
        {
            // With HideBanner subscribed, any banner that signals ready while the panel is open is
            // hidden again.
            SAdsManager.GetInstance().m_BannerReady += HideBanner;
            SAdsManager.GetInstance().HideBanner();

            RectTransform canvasRect = canvas.GetComponent<RectTransform>();
            // The tabs scale with canvas width divided by 1027: a canvas 2054 wide gives a scale
            // of 2.
            float scale = canvasRect.rect.width / 1027f;
            tabs.transform.localScale = new Vector2(scale, scale);

            closeButton.PlayTween(false);
            GetComponent<UIPositionTween>().From = new Vector2(0, -650);
            GetComponent<UIPositionTween>().To = new Vector2(0, 0);
            GetComponent<UIPositionTween>().Stop();
            GetComponent<UIPositionTween>().PlayTween(false);

            // -1 always passes the gate in changeDecoration and selects category 0. Because
            // opening reset actualDecorationIndex to -1, the category 0 list is always reloaded
            // here.
            changeDecoration(-1);
        }
        else
        {
            closeButton.gameObject.SetActive(false);
            gameObject.SetActive(false);
            boundingDecoration.SetActive(false);
            mainCanvas.ShowMainMenu();
        }
    }

    public void HideBanner()
    {
        SAdsManager.GetInstance().HideBanner();
    }

    /// <summary>
    /// Lowers the panel while a dragged item is being placed. FLOOR shows octopusDown and any other
    /// type shows octopusUp. The placement sensor is searched among inactive objects too, and the
    /// collision sensor's renderer is visible for every type except WALL.
    /// </summary>
    public void CloseDecorationToMove(string type)
    {
        boundingDecoration.GetComponent<Image>().raycastTarget = false;
        closeButton.ReverseTween();
        GetComponent<UIPositionTween>().From = GetComponent<RectTransform>().anchoredPosition;
        GetComponent<UIPositionTween>().To = new Vector2(0, -650);
        GetComponent<UIPositionTween>().Stop();
        GetComponent<UIPositionTween>().PlayTween(false);
        scrollbar.enabled = false;

        if (type == "FLOOR")
        {
            octopusDown.SetActive(true);
        } else
        {
            octopusUp.SetActive(true);
        }

        GameObject sensor_Y_Pocoyo = (GameObject)FindHiddenObjects("SensorsAvoidPlaceDecoration", typeof(GameObject));
        if (sensor_Y_Pocoyo)
        {
            sensor_Y_Pocoyo.SetActive(true);
        }

        GameObject sensorCollision = GameObject.Find("sensorPocoyo");
        if (sensorCollision)
        {
            if(type == "WALL")
            {
                sensorCollision.GetComponent<MeshRenderer>().enabled = false;
            }
            else
            {
                sensorCollision.GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Stores the purchase for AcceptBuyItem and shows the popup at alpha 1. Both AcceptBuyItem and
    /// ClosePopupConfirmationToBuy act only at that alpha.
    /// </summary>
    public void OpenPopupConfirmationToBuy(string itemLabel, string _itemName, Sprite image, int _coins, int _gems, GameObject _itemToBuy)
    {
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1);

        itemName = _itemName;
        coins = _coins;
		gems = _gems;
        itemToBuy = _itemToBuy;
        PopupConfirmationBuy.SetActive(true);
        PopupConfirmationBuyItemText.text = itemLabel;
        PopupConfirmationBuyIcon.overrideSprite = image;
        PopupConfirmationBuy.transform.GetChild(0).GetComponent<CanvasGroup>().alpha = 1.0f;
        PopupConfirmationBuy.transform.GetChild(0).GetComponent<UIScaleTween>().PlayTween();
        PopupConfirmatinBuyText.text = Translation.GetInstance().getString("a5e8933eb3723cb1");

        // Coins take precedence, so an item with both prices is shown and charged in coins. If
        // both prices are zero, the label and icons keep their previous state.
        if (coins > 0)
        {
            labelPrice.text = coins.ToString();
            iconCoins.SetActive(true);
            iconGems.SetActive(false);
        }
        else if (gems > 0)
        {
            labelPrice.text = gems.ToString();
            iconCoins.SetActive(false);
            iconGems.SetActive(true);
        }

        // Each EventSystem except the current one is deactivated and remembered, so only the
        // current one stays active until HidePopupConfirmationToBuy restores the others.
        EventSystem[] allEventSystems = GameObject.FindObjectsOfType<EventSystem>();
        foreach (EventSystem eventSystem in allEventSystems)
        {
            if (eventSystem != EventSystem.current)
            {
                hiddenEventSystems.Add(eventSystem);
                eventSystem.gameObject.SetActive(false);
            }
        }
    }

	public void AcceptBuyItem()
	{
        // Only act while the popup is fully shown, so that the item can not be
        // bought more than once while the popup is closing.
        if (PopupConfirmationBuy.transform.GetChild(0).GetComponent<CanvasGroup>().alpha == 1)
        {
            // With enough coins: charge, record the item as bought, save, hide the item's first
            // child and mark it enabled. Example: 120 coins against a price of 100 leaves 20.
            if (coins > 0)
            {
                if (SGamePackageSave.GetInstance().m_Coins >= coins)
                {
                    missGems = false;
                    SGamePackageSave.GetInstance().m_Coins -= coins;
                    SGamePackageSave.GetInstance().m_inventoryDecoration.addDecorationBought(itemName);
                    SSaveLoad.save();
                    itemToBuy.transform.GetChild(0).gameObject.SetActive(false);
                    itemToBuy.GetComponent<DecorationItemInfo>().itemEnabled = true;
                    SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BUY_COINS);
                    mainScreenCtrl.updateCoinsGems();
                }
                else if (currentPopupNotCoins == null)
                {
                    // Too few coins: open at most one not-enough popup and wire its two callbacks.
                    // missGems false is what GotoGemsMarket will receive.
                    missGems = false;
                    currentPopupNotCoins = Instantiate(popupNotCoins, transform);
                    currentPopupNotCoins.GetComponent<PopUpMarketGems>().acceptBuy += acceptMarketGems;
                    currentPopupNotCoins.GetComponent<PopUpMarketGems>().noAcceptBuy += closePopupNotCoins;
                    SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1);
                }
            }
            else if (gems > 0)
            {
                // Same flow as coins, but missGems is set true whether the purchase succeeds or
                // the popup opens.
                if (SGamePackageSave.GetInstance().m_Gems >= gems)
                {
                    missGems = true;
                    SGamePackageSave.GetInstance().m_Gems -= gems;
                    SGamePackageSave.GetInstance().m_inventoryDecoration.addDecorationBought(itemName);
                    SSaveLoad.save();
                    itemToBuy.transform.GetChild(0).gameObject.SetActive(false);
                    itemToBuy.GetComponent<DecorationItemInfo>().itemEnabled = true;
                    SSoundManager.GetInstance().playSoundFX(TypeSound.TS_BUY_GEMS);
                    mainScreenCtrl.updateCoinsGems();
                }
                else if (currentPopupNotCoins == null)
                {
                    missGems = true;
                    currentPopupNotCoins = Instantiate(popupNotGems, transform);
                    currentPopupNotCoins.GetComponent<PopUpMarketGems>().acceptBuy += acceptMarketGems;
                    currentPopupNotCoins.GetComponent<PopUpMarketGems>().noAcceptBuy += closePopupNotCoins;
                    SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1);
                }
            }
            // Runs on success and on failure, so every press handled at full alpha starts the
            // close.
            ClosePopupConfirmationToBuy();
        }
    }

	public void ClosePopupConfirmationToBuy()
	{
		// Once alpha drops below 1, later calls do nothing, so the tween is not restarted.
		if (PopupConfirmationBuy.transform.GetChild(0).GetComponent<CanvasGroup>().alpha == 1)
		{
			SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_2);
			PopupConfirmationBuy.transform.GetChild(0).GetComponent<UIAlphaTween>().PlayTween();
		}
	}

	/// <summary>
	/// Undoes the EventSystem change from OpenPopupConfirmationToBuy and deactivates the popup.
	/// Clearing the list stops the next popup from reactivating old entries.
	/// </summary>
	public void HidePopupConfirmationToBuy()
	{
		// The hidden ones are inactive, so FindObjectsOfType would not find them.
		foreach (EventSystem eventSystem in hiddenEventSystems)
		{
			eventSystem.gameObject.SetActive(true);
		}
		hiddenEventSystems.Clear();

		PopupConfirmationBuy.SetActive(false);
	}

	public void PointerEventTrigger(bool show)
    {
        // WaitForSeconds(0.01) resumes no earlier than the next frame, so the show or drop runs
        // after the current pointer event.
        StartCoroutine(ShowDecorationAfterDelay(show, 0.01f));
    }

    IEnumerator ShowDecorationAfterDelay(bool show, float delayTime)
    {
        yield return new WaitForSeconds(delayTime);
        showDecorationInDecorationMode(show);
    }

    /// <summary>
    /// Called with true to bring the panel back and with false when an item is dropped. Both
    /// branches need isBoundActive, so while bounding is off only the scrollbar line takes effect,
    /// and it runs only outside the tutorial.
    /// </summary>
    public void showDecorationInDecorationMode(bool show)
    {
        if(decorationTutorialStep == 0)
        {
            scrollbar.enabled = true;
        }

        if (show && isBoundActive)
        {
            // A correctly placed item brings the panel back at once; otherwise the close button
            // and the panel wait 0.5 s.
            if (isCorrectlyPlaced)
            {
                closeButton.Delay = 0;
                GetComponent<UIPositionTween>().Delay = 0;
            }
            else
            {
                closeButton.Delay = 0.5f;
                GetComponent<UIPositionTween>().Delay = 0.5f;
            }

            closeButton.PlayTween(false);

            arrow.transform.rotation = Quaternion.Euler(0, 0, 180);
            menuMaximized = true;

            GetComponent<UIPositionTween>().From = GetComponent<RectTransform>().anchoredPosition;
            GetComponent<UIPositionTween>().To = new Vector2(0.0f, 0.0f);
            GetComponent<UIPositionTween>().Stop();
            GetComponent<UIPositionTween>().PlayTween(false);

            // OnStartDecoration runs when that delay ends and acts only if bounding has been
            // switched off by then.
            Invoke("OnStartDecoration", closeButton.Delay);
        }
        else if(!show && isBoundActive)
        {
            // Drop: spawn or apply the chosen item, block raycasts on the bounding area and lower
            // the panel to (0, -650).
            GetComponent<UIPositionTween>().Delay = 0;
            boundingDecoration.GetComponent<Image>().raycastTarget = false;
            InstanceIconDecoration();
            closeButton.ReverseTween();
            GetComponent<UIPositionTween>().From = GetComponent<RectTransform>().anchoredPosition;
            GetComponent<UIPositionTween>().To = new Vector2(0, -650);
            GetComponent<UIPositionTween>().Stop();
            GetComponent<UIPositionTween>().PlayTween(false);
            scrollbar.enabled = false;

            // Only categories 2 (shows octopusDown) and 3 (shows octopusUp) get an octopus image
            // and the placement sensors, as CloseDecorationToMove does for FLOOR and WALL.
            if (actualDecorationIndex == 2 || actualDecorationIndex == 3)
            {
                if (actualDecorationIndex == 2)
                {
                    octopusDown.SetActive(true);
                }
                else
                {
                    octopusUp.SetActive(true);
                }

                GameObject sensor_Y_Pocoyo = (GameObject)FindHiddenObjects("SensorsAvoidPlaceDecoration", typeof(GameObject));
                if (sensor_Y_Pocoyo)
                {
                    sensor_Y_Pocoyo.SetActive(true);
                }

                GameObject sensorCollision = GameObject.Find("sensorPocoyo");
                if (sensorCollision)
                {
                    if (actualDecorationIndex == 3)
                    {
                        sensorCollision.GetComponent<MeshRenderer>().enabled = false;
                    }
                    else
                    {
                        sensorCollision.GetComponent<MeshRenderer>().enabled = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Puts the original sprite back on both octopus images, hides them after 0.2 s and deactivates
    /// the placement sensor, but only once bounding is off. activeBounding(false) calls
    /// showDecorationInDecorationMode(true) before clearing isBoundActive, so this delayed call
    /// sees false.
    /// </summary>
    public void OnStartDecoration()
    {
        if (!isBoundActive)
        {
            ChangeOctopusImage(true);
            Invoke("HideOctopus", 0.2f);

            GameObject sensor_Y_Pocoyo = (GameObject)FindHiddenObjects("SensorsAvoidPlaceDecoration", typeof(GameObject));
            if (sensor_Y_Pocoyo)
            {
                sensor_Y_Pocoyo.SetActive(false);
            }
        }
    }

    void HideOctopus()
    {
        octopusDown.SetActive(false);
        octopusUp.SetActive(false);
    }

    /// <summary>
    /// true puts octopusImageOriginal on both images; false puts octopusImageToReplace on both.
    /// </summary>
    public void ChangeOctopusImage(bool original)
    {
        if (original)
        {
            octopusDown.GetComponent<Image>().sprite = octopusImageOriginal;
            octopusUp.GetComponent<Image>().sprite = octopusImageOriginal;
        }
        else
        {
            octopusDown.GetComponent<Image>().sprite = octopusImageToReplace;
            octopusUp.GetComponent<Image>().sprite = octopusImageToReplace;
        }
    }

    /// <summary>
    /// Applies the item chosen in list to the selected category. In any category, it then advances
    /// the tutorial from step 6 to 7.
    /// </summary>
    void InstanceIconDecoration()
    {
        if (actualDecorationIndex == 2 || actualDecorationIndex == 3)
        {
            // Floor and wall: instantiate the prefab that list names from Resources under
            // PrefDecorations into DecorationObjectsContainer, and copy the ObjDecoration settings
            // carried by itemDemoDecoration.
            isCorrectlyPlaced = true;
            newDecoration = (GameObject)Instantiate(Resources.Load("PrefDecorations/" + list.getNameDecoration(), typeof(GameObject)), GameObject.Find("DecorationObjectsContainer").transform);
            GameObject itemPosition = GameObject.Find("itemDemoDecoration");

            newDecoration.tag = "Decoration";
            newDecoration.transform.position = Vector3.zero;
            // The trigger box keeps the prefab's x and y size and sets the depth to 2.
            newDecoration.AddComponent<BoxCollider>();
            newDecoration.GetComponent<BoxCollider>().isTrigger = true;

            newDecoration.GetComponent<BoxCollider>().size = new Vector3(newDecoration.GetComponent<BoxCollider>().size.x,
                                                                            newDecoration.GetComponent<BoxCollider>().size.y,
                                                                            2.0f);

            // Unity reports trigger contacts only when a Rigidbody is involved. Making it
            // kinematic without gravity keeps physics from moving the object.
            newDecoration.AddComponent<Rigidbody>();
            newDecoration.GetComponent<Rigidbody>().useGravity = false;
            newDecoration.GetComponent<Rigidbody>().isKinematic = true;
            newDecoration.AddComponent<ObjDecoration>();
            newDecoration.GetComponent<ObjDecoration>().Scene = itemPosition.GetComponent<ObjDecoration>().Scene;
            newDecoration.GetComponent<ObjDecoration>().speed = itemPosition.GetComponent<ObjDecoration>().speed;
            newDecoration.GetComponent<ObjDecoration>().min_X = itemPosition.GetComponent<ObjDecoration>().min_X;
            newDecoration.GetComponent<ObjDecoration>().max_X = itemPosition.GetComponent<ObjDecoration>().max_X;
            newDecoration.GetComponent<ObjDecoration>().min_Z = itemPosition.GetComponent<ObjDecoration>().min_Z;
            newDecoration.GetComponent<ObjDecoration>().wall_Z = itemPosition.GetComponent<ObjDecoration>().wall_Z;

            // Range(0, 2) on ints yields 0 or 1, picking either drag sound with equal chance.
            if (Random.Range(0, 2) == 0)
            {
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_DRAG1);
            }
            else
            {
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_DRAG2);
            }

            if (actualDecorationIndex == 2)
            {
                newDecoration.GetComponent<ObjDecoration>().type = "FLOOR";
            }
            else
            {
                newDecoration.GetComponent<ObjDecoration>().type = "WALL";
            }

        }
        else if (actualDecorationIndex == 0 || actualDecorationIndex == 1 || actualDecorationIndex == 4 || actualDecorationIndex == 5)
        {
            SSoundManager.GetInstance().playSoundFX(TypeSound.TS_PLACEITEM);

			// The chosen object and its alternatives are siblings. nameWithIndex becomes the name
			// of the last active sibling before the swap, or stays empty if none is active.
			string nameWithIndex = string.Empty;
			string nameWithoutIndex = list.getNameDecoration();
            GameObject demoItemToActive = (GameObject)FindHiddenObjects(nameWithoutIndex, typeof(GameObject));

            for (int i = 0; i < demoItemToActive.transform.parent.transform.childCount; i++)
            {
                if (demoItemToActive.transform.parent.transform.GetChild(i).gameObject.activeSelf)
                {
					nameWithIndex = demoItemToActive.transform.parent.transform.GetChild (i).gameObject.name;
                }
            }

            // Saved only outside the tutorial; FinishDecorationTutorial writes slot 5 itself.
            if(!SGamePackageSave.GetInstance().NeedPlayDecorationTutorial)
            {
                manager.m_inventoryDecoration.updateDecorationName(actualDecorationIndex, nameWithIndex, nameWithoutIndex);
                SSaveLoad.save();
            }

            // Deactivate every alternative, then activate only the chosen one unless it is NoFX,
            // which leaves the group empty and stops the rain sound. RainFX starts its sound
            // looping.
            for (int i = 0; i < demoItemToActive.transform.parent.transform.childCount; i++)
            {
                demoItemToActive.transform.parent.transform.GetChild(i).gameObject.SetActive(false);
            }

			if(nameWithoutIndex != "NoFX")
			{

				if(nameWithoutIndex == "RainFX")
				{
					SSoundManager.GetInstance().playSoundFX(TypeSound.TS_RAIN, true);
				}

				demoItemToActive.gameObject.SetActive(true);
			}
			else
			{
				SSoundManager.GetInstance().stopSFX(TypeSound.TS_RAIN);
			}

            // Slot 5: tween the stage node's x to its current x minus the x of the object named
            // after the group's tag. Example: stage at 2 and object at 5 gives a target of -3 over
            // 0.5 s.
            if (actualDecorationIndex == 5)
            {
                GameObject currentForniture = (GameObject)FindHiddenObjects(demoItemToActive.transform.parent.tag, typeof(GameObject));
                GameObject replasableNode = GameObject.FindGameObjectWithTag("stage");
                iTween.Stop(replasableNode.gameObject);
                iTween.MoveTo(replasableNode.gameObject, iTween.Hash("x", ((-1) * currentForniture.transform.position.x) + replasableNode.gameObject.transform.position.x, "time", 0.5f, "easetype", "easeInOutQuad"));
            }
        }

		// Placing any item on step 6 advances the tutorial to step 7.
		if(decorationTutorialStep == 6)
		{
			tutorialStep6.SetActive (false);
			tutorialStep7.SetActive (true);
			tutorialStep7.GetComponent<UIAlphaTween> ().PlayTween ();
			decorationTutorialStep = 7;
		}
    }


	/// <summary>
	/// Drags the background sideways with one finger, outside the tutorial and while objectEnabled
	/// is false. A drag starts only if the touch begins while CheckAreaIsPressed has set isPressed.
	/// </summary>
	void Update()
	{
		// Movement of Pocoyo
		if (!objectEnabled && decorationTutorialStep == 0 && Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);

			switch (touch.phase)
			{
				case TouchPhase.Began:
					if (isPressed)
					{
						pressedPosX = touch.position.x;
						dragging = true;
					}
					break;

				case TouchPhase.Moved:
					if (dragging)
					{
						// Moves against the horizontal mouse axis at a third of its value, clamped
						// to [min_X, max_X]. Example: x 5, axis 3, bounds 2 and 8 gives 4; axis
						// -12 gives 9, clamped to 8. If min_X exceeds max_X, the result is min_X.
						float newX = backGround.transform.localPosition.x - Input.GetAxis("Mouse X") / 3f;
						newX = Mathf.Max(Mathf.Min(newX, max_X), min_X);

						backGround.transform.localPosition = new Vector3(newX, backGround.transform.localPosition.y, backGround.transform.localPosition.z);
					}
					break;

				case TouchPhase.Ended:
					if (dragging)
					{
						dragging = false;
					}
					break;
			}
		}
	}

	public void CheckAreaIsPressed(bool status)
	{
		isPressed = status;
	}

	/// <summary>
	/// Searches Resources.FindObjectsOfTypeAll, which also returns inactive objects that
	/// GameObject.Find misses. It returns the first object whose name matches exactly, or null.
	/// </summary>
	public static Object FindHiddenObjects(string name, Type type)
	{
		Object[] allObjects = Resources.FindObjectsOfTypeAll(type);

		foreach (Object item in allObjects)
		{
			if(item.name == name)
			{
				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// Collapses or expands the panel, only outside the tutorial. The collapse target is -210 times
	/// the width scale: width 1027 gives -210 and width 2054 gives -420. Expanding reverses the
	/// same position tween instead of setting new endpoints.
	/// </summary>
	public void pressArrow()
	{
		if(decorationTutorialStep == 0)
		{
			if (menuMaximized)
			{
				RectTransform canvasRect = canvas.GetComponent<RectTransform>();
				float scale = canvasRect.rect.width / 1027f;

				GetComponent<UIPositionTween>().Delay = 0;
				GetComponent<UIPositionTween>().From = new Vector2 (0, 0);
				GetComponent<UIPositionTween>().To = new Vector2 (0, -210 * scale);
				GetComponent<UIPositionTween>().Stop();
				GetComponent<UIPositionTween>().PlayTween(false);
				menuMaximized = false;
	            arrow.GetComponent<UIRotationTween>().Stop();
	            arrow.GetComponent<UIRotationTween>().From = new Vector3(0, 0, 180);
	            arrow.GetComponent<UIRotationTween>().To = new Vector3(0, 0, 0);
	            arrow.GetComponent<UIRotationTween>().PlayTween(false);
				SSoundManager.GetInstance().playSoundFX(TypeSound.TS_UIDOWN);
			}
			else
			{
				menuMaximized = true;
				GetComponent<UIPositionTween>().Delay = 0;
				GetComponent<UIPositionTween>().ReverseTween();

	            arrow.GetComponent<UIRotationTween>().Stop();
	            arrow.GetComponent<UIRotationTween>().From = new Vector3(0, 0, 0);
	            arrow.GetComponent<UIRotationTween>().To = new Vector3(0, 0, 180);
	            arrow.GetComponent<UIRotationTween>().PlayTween(false);
				SSoundManager.GetInstance().playSoundFX(TypeSound.TS_UIUP);
			}
		}
	}

	/// <summary>
	/// Disabling first calls showDecorationInDecorationMode(true) while isBoundActive is still
	/// true, so the panel returns. It then clears the flag that the delayed OnStartDecoration
	/// checks.
	/// </summary>
	public void activeBounding(bool enable)
	{
		if (!enable)
		{
			showDecorationInDecorationMode(true);
		}
		
		isBoundActive = enable;
		boundingDecoration.GetComponent<Image>().raycastTarget = enable;
	}

	/// <summary>
	/// Selects a category tab, gated during the tutorial. Step 0 allows any index and -1 always
	/// passes; steps 1, 5 and 7 accept only index 2, 5 and 4, and each advances the tutorial.
	/// Example: step 5 with index 5 fades out step 5, shows step 6 and loads category 5; step 5
	/// with index 2 does nothing.
	/// </summary>
	public void changeDecoration(int decorationIndex)
	{
		if(decorationTutorialStep == 0 ||
            decorationTutorialStep == 1 && decorationIndex == 2 ||
            decorationIndex == -1 ||
            decorationTutorialStep == 5 && decorationIndex == 5 ||
            decorationTutorialStep == 7 && decorationIndex == 4
            )
		{
            if (decorationTutorialStep == 1 && decorationIndex == 2)
            {
                tutorialStep1.GetComponent<UIAlphaTween>().Delay = 0;
                tutorialStep1.GetComponent<UIAlphaTween>().ReverseTween();
                decorationTutorialStep = 2;
                tutorialStep2.SetActive(true);
                tutorialStep2.GetComponent<UIAlphaTween>().PlayTween();
            }
            else if (decorationTutorialStep == 5 && decorationIndex == 5)
            {
                tutorialStep5.GetComponent<UIAlphaTween>().Delay = 0;
                tutorialStep5.GetComponent<UIAlphaTween>().ReverseTween();
                decorationTutorialStep = 6;
                tutorialStep6.SetActive(true);
                tutorialStep6.GetComponent<UIAlphaTween>().PlayTween();
            }
            else if (decorationTutorialStep == 7 && decorationIndex == 4)
            {
                tutorialStep7.GetComponent<UIAlphaTween>().Delay = 0;
                tutorialStep7.GetComponent<UIAlphaTween>().ReverseTween();
                decorationTutorialStep = 8;
                tutorialStep8.SetActive(true);
                tutorialStep8.GetComponent<UIAlphaTween>().PlayTween();
            }
            else if (decorationIndex == -1)
            {
                // -1 from showHideDecoration maps to the first tab.
                decorationIndex = 0;
            }
			RectTransform newRectTransform = buttonList[decorationIndex].GetComponent<RectTransform>();
            // An index past the last child moves the tab to the end of its siblings, so it draws
            // last.
            newRectTransform.SetSiblingIndex(buttonList.Length);

            SSoundManager.GetInstance().playSoundFX(TypeSound.TP_OPEN_POPUP);
            // Reloads the list only on a real change; tapping the open tab only plays the sound.
            if (decorationIndex != actualDecorationIndex)
            {
                actualDecorationIndex = decorationIndex;
                list.loadElements((DecorationData.DecorationType) decorationIndex);
            }
        }
	}

    /// <summary>
    /// Market chosen: unsubscribe, destroy the popup and go to the market scene, passing which
    /// currency was missing.
    /// </summary>
    void acceptMarketGems()
    {
        currentPopupNotCoins.GetComponent<PopUpMarketGems>().acceptBuy -= acceptMarketGems;
        currentPopupNotCoins.GetComponent<PopUpMarketGems>().noAcceptBuy -= closePopupNotCoins;
        Destroy(currentPopupNotCoins);
        GotoGemsMarket(missGems);
    }

    /// <summary>
    /// Declined: unsubscribe and destroy. Unity then treats currentPopupNotCoins as null, so
    /// AcceptBuyItem can open a new popup.
    /// </summary>
    void closePopupNotCoins()
    {
        currentPopupNotCoins.GetComponent<PopUpMarketGems>().acceptBuy -= acceptMarketGems;
        currentPopupNotCoins.GetComponent<PopUpMarketGems>().noAcceptBuy -= closePopupNotCoins;
        Destroy(currentPopupNotCoins);
    }

    /// <summary>
    /// Saves, records the main scene as origin and which currency to show, restores portrait and
    /// button input, then loads the market scene by path.
    /// </summary>
    public void GotoGemsMarket(bool isGems)
    {
        SSaveLoad.save();
        SPermanetVariables.fromScene = SPermanetVariables.SceneType.ST_MAIN;
        SPermanetVariables.GotoGems = isGems;

        Screen.orientation = ScreenOrientation.Portrait;
        Button[] buttons = GameObject.FindObjectsOfType<Button>();
        foreach (Button button in buttons)
        {
            button.interactable = true;
        }

        SceneManager.LoadScene("Assets/Scenes/UIGems.unity");
    }

    /// <summary>
    /// Ends step 8 by hiding its hint and opening the gift popup.
    /// </summary>
    public void PressOpenGiftDecorationItems()
    {
        tutorialStep8.SetActive(false);
        popupDecorationGifts.SetActive(true);
    }

    /// <summary>
    /// Ends the tutorial: clears the flag, writes the slot-5 names given here and saves. Setting
    /// objectEnabled makes Update ignore touches, and the open decoration state is restored with
    /// its close button and scrollbar.
    /// </summary>
    public void FinishDecorationTutorial()
    {
        SGamePackageSave.GetInstance().NeedPlayDecorationTutorial = false;
        manager.m_inventoryDecoration.updateDecorationName(5, "StandardToilet", "SpaceToilet");
        objectEnabled = true;
        SSaveLoad.save();

        decorationTutorialStep = 0;
        tutorial.SetActive(false);
        scrollbar.enabled = true;
        isDecorationShow = true;
        closeButton.gameObject.SetActive(true);
        closeButton.GetComponent<UIPositionTween>().Stop();
        mainCanvas.HideMainMenuInDecoration();
    }
}
