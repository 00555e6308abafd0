/*
 * Runs the playground props. showAction reads the selected prop, activates this object and starts
 * the matching activity. Most activities set flags on the character animator and often on a prop
 * Animator, open an SGameIA PLAY action, and some also start a SFirebaseEvents timer. The dance
 * floor is gated behind a gift: until isGiftBought is saved, selecting it opens a purchase popup.
 * Accepting either charges the gem cost and opens the gift or, when gems are short, stacks a
 * second popup that leads to the gems scene. exitAction and endAction close whichever activity
 * getProp names, and Update lets Escape dismiss the topmost popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class ControllerPlayGround : MonoBehaviour
{
    /// <summary>
    /// Prop ids are compared by string value. Within this class they differ, so each dispatch runs
    /// at most one matching branch.
    /// </summary>
    public static string BASKET = "Prop_00";

    public static string DANCE = "Prop_01";

    public static string ELASTICBED = "Prop_02";

    public static string DJ = "Prop_03";

    public static string PIANO = "Prop_04";

    public static string FOOTBAL = "Prop_05";

    public static string CANON = "Prop_06";

    public static string BATTERY = "Prop_07";

    public static string CUSTOM_DANCE_ELASTIC = "Prop_08";

    public Animator ballBasket;

    public Animator elasticBed;

    public Animator football;

    public Animator canon;

    public Animator battery;

    public Animator animatorGift;

    public AnimationDJ animationDj;

    [Range(0, 10)]
    public int loopsElastic;

    /// <summary>
    /// The dance type is applied when the gift popup opens. startDance restores it when DanceType
    /// is 0, and endAnimation compares against it to decide whether the dance starts after the gift
    /// opens.
    /// </summary>
    private int danceSelected = 9;

    /// <summary>
    /// Counts elastic-bed cycles from 1. With loopsElastic 2, the second endLoop finishes the
    /// bounce.
    /// </summary>
    private int loops = 1;

    public ParticleSystem particleCanon;

    public ParticleSystem particleCanon_2;

	public ParticleSystem particleEndGift;

    private Standard standard;

    private Animator animator;

    public delegate void UnitEventhandler(string _tag, ControllerPlayGround controllerPlayGround);

    public static event UnitEventhandler onNameTag;

    private string getProp;

    public GameObject particlesDance;

    /// <summary>
    /// Holds 0 or 1, chosen in GoPocoyoElasticBed and later copied to the bed Animator by
    /// startAnimaElasticBed so the character and the bed use the same type.
    /// </summary>
    private int randomBed;

    [Header("Instrument UI")]
    public GameObject Dj;
    public GameObject Keyboard;
    public GameObject Drums;
    public GameObject GameObjectDance;
    public UIPositionTween Closer;
    public GameObject btnDance;

    public Gift theGift;
    public GameObject OpenGiftPopupPrefab;
    public GameObject notGemsPopupPrefab;
    private GameObject OpenGiftPopup;
    private GameObject notGemsPopup;
    /// <summary>
    /// These flags track which popups exist so Escape in Update knows what to close; the gems popup
    /// sits on top of the gift popup.
    /// </summary>
    private bool isPopupGiftShowing = false;
    private bool isPopupNotGemsShowing = false;
    private MainScreenCtrl mainScreen;
	/// <summary>
	/// Gem cost of the gift, checked in OpenGiftBox and subtracted in buyGift.
	/// </summary>
	private int valueGemsGift = 500;

    [Header("DJ Behaviour")]
    public AudioSource flatLeft;
    public AudioSource flatRight;
    public AudioClip[] leftClips;
    public AudioClip[] rightClips;
    /// <summary>
    /// Holds the deck index of each PlayPocoyoDJ tap in order. Each delayed endTimePauseFlat then
    /// restores the deck muted 1.6 seconds earlier, even with several taps pending.
    /// </summary>
    private Queue<int> platePositions = new Queue<int>();

    private bool giftBought;

    void OnEnable()
    {
        // giftBought is read from theGift on each enable, while the dance gate in showAction reads
        // SGamePackageSave.isGiftBought.
        giftBought = theGift.getStatusGift();
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf == true)
            {
                animator = transform.GetChild(i).gameObject.GetComponent<Animator>();
                break;
            }
        }
    }

    void OnDestroy()
    {
        SSoundManager.GetInstance().stopAllSFX();
        exitAction();
    }

    public void showAction(Standard _standard)
    {
        standard = _standard;
        getProp = standard.getpropSelected();
        // Non-dance props and an already bought dance activate this object. An unbought dance
        // leaves the active state unchanged and shows the gift popup instead.
        if (getProp != DANCE)
        {
            gameObject.SetActive(true);
        }
        else if (getProp == DANCE && SGamePackageSave.GetInstance().isGiftBought)
        {
            gameObject.SetActive(true);
            GopocoyoDance();
        }
        else if (getProp == DANCE && !SGamePackageSave.GetInstance().isGiftBought)
        {
            // The character is set to dance even before purchase. If the popup is declined,
            // destroyGiftPopup calls endAction, which hands back to standard and disables this
            // object.
            animator.SetBool("Dance", true);
            animator.SetInteger("DanceType", danceSelected);
            if (OpenGiftPopupPrefab != null)
            {
                btnDance.SetActive(false);
                // The mainScreen field is set only here, and OkBuyGems, buyGift and
                // destroyGiftPopup use it, so they depend on this branch having run.
                mainScreen = GameObject.Find("Canvas/MainScreen").GetComponent<MainScreenCtrl>();
                OpenGiftPopup = Object.Instantiate(OpenGiftPopupPrefab, mainScreen.transform);
                // Both handlers are removed again in destroyGiftPopup before the popup is
                // destroyed.
                OpenGiftPopup.GetComponent<PopUpMarketGems>().acceptBuy += OpenGiftBox;
                OpenGiftPopup.GetComponent<PopUpMarketGems>().noAcceptBuy += destroyGiftPopup;
                mainScreen.isPopupGiftPlayGroundShowing = true;
                isPopupGiftShowing = true;
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1, false);
            }
        }

        if (getProp == BASKET)
        {
            pocoyoBasket();
        }

        if (getProp == ELASTICBED)
        {
            GoPocoyoElasticBed();
        }

        if (getProp == DJ)
        {
            GoPocoyoDJ();
        }

        if (getProp == PIANO)
        {
            GoPocoyoPiano();
        }

        if (getProp == FOOTBAL)
        {
            GoPocoyoFutbol();
        }

        if (getProp == CANON)
        {
            GoPocoyoCanon();
        }

        if (getProp == BATTERY)
        {
            GoPocoyoBattery();
        }
    }

    void OpenGiftBox()
    {
        // With 300 gems against the cost of 500, the not-enough-gems popup opens on top of the
        // gift popup; with 500 or more, the gift is bought at once.
        if (SGamePackageSave.GetInstance().m_Gems < valueGemsGift)
        {
            if (notGemsPopupPrefab != null)
            {
                MainScreenCtrl mainScreen = GameObject.Find("Canvas/MainScreen").GetComponent<MainScreenCtrl>();
                notGemsPopup = Object.Instantiate(notGemsPopupPrefab, mainScreen.transform);
                notGemsPopup.GetComponent<PopUpMarketGems>().acceptBuy += OkBuyGems;
                notGemsPopup.GetComponent<PopUpMarketGems>().noAcceptBuy += NoBuyGems;
                isPopupNotGemsShowing = true;
                SSoundManager.GetInstance().playSoundFX(TypeSound.TS_POPUP_1, false);
            }
        }
        else
        {
            buyGift();
        }
    }

    public void changeGift()
    {
        theGift.changeGift();
    }

    void OkBuyGems()
    {
		// The main screen flag is cleared before the tutorial check, so it is cleared even when
		// tutorial mode returns early and no scene loads.
		mainScreen.isPopupGiftPlayGroundShowing = false;
        if (SPermanetVariables.InTutorialMode == true)
        {
            return;
        }
        SAdsManager.GetInstance().HideBanner();
        SAdsManager.GetInstance().ShowInterstitial(false);
        SPermanetVariables.GotoGems = true;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Assets/Scenes/UIGems.unity");
    }

    void NoBuyGems()
    {
        // Unsubscribes and destroys the gems popup, then closes the gift popup as well, which ends
        // the action because the gift was not opened.
        notGemsPopup.GetComponent<PopUpMarketGems>().acceptBuy -= OkBuyGems;
        notGemsPopup.GetComponent<PopUpMarketGems>().noAcceptBuy -= NoBuyGems;
        Object.Destroy(notGemsPopup);
        isPopupNotGemsShowing = false;
        destroyGiftPopup();
    }

	public void particlesGift(){
		particleEndGift.Play ();
		theGift.particlesOpenGit ();
	}

    void buyGift()
    {
        // openGift is set before destroyGiftPopup runs, so its check sees true and the action
        // keeps running. The purchase and the lower gem count are then saved and the display
        // refreshed.
        theGift.activeFloorDance();
        SSoundManager.GetInstance().playSoundFX(TypeSound.TS_GIFT_OPEN, false);
        animatorGift.SetBool("openGift", true);
        destroyGiftPopup();
        SGamePackageSave.GetInstance().isGiftBought = true;
        SGamePackageSave.GetInstance().m_Gems -= valueGemsGift;
        SSaveLoad.save();
        mainScreen.updateCoinsGems();
    }

    void destroyGiftPopup()
    {
		mainScreen.isPopupGiftPlayGroundShowing = false;
        // With openGift still false the popup was declined, so the action ends; after a purchase
        // the gift animation keeps it alive.
        if (animatorGift.GetBool("openGift") == false)
        {
            endAction();
        }
        OpenGiftPopup.GetComponent<PopUpMarketGems>().acceptBuy -= OpenGiftBox;
        OpenGiftPopup.GetComponent<PopUpMarketGems>().noAcceptBuy -= destroyGiftPopup;
        Object.Destroy(OpenGiftPopup);
        btnDance.SetActive(true);
        isPopupGiftShowing = false;
    }

    void pocoyoBasket()
    {
        animator.SetBool("Basket", true);
        ballBasket.SetBool("Basket", true);
        activateObjects();
    }

    void pocoyoEndBasket()
    {
        ballBasket.SetBool("Basket", false);
        animator.SetBool("Basket", false);
        SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
        endAction();
    }

    public void endOpenGift()
    {
        // Waits 1.3 seconds before endAnimation swaps the gift objects and shows the panel.
        Invoke("endAnimation", 1.3f);
    }

    void endAnimation()
    {
        theGift.changeGameObjects();
        standard.ShowActionPanel();
        // The dance starts only if DanceType still holds danceSelected, the value set when the
        // gift popup opened.
        if (animator.GetInteger("DanceType") == danceSelected)
        {
            activateObjects();
        }
    }

    void GopocoyoDance()
    {
        SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_PISTABAILE);
        animator.SetBool("Dance", true);
        standard.ShowActionPanel();
    }

    public void startDance()
    {
        particlesDance.SetActive(true);
        // pocoyoEndDance leaves DanceType at 0, so a fresh dance gets danceSelected, while a type
        // already set through TypeDande is kept.
        if (animator.GetInteger("DanceType") == 0)
        {
            animator.SetInteger("DanceType", danceSelected);
        }
        GameObjectDance.SetActive(true);
    }

    public void TypeDande(int _value)
    {
        animator.SetInteger("DanceType", _value);
    }

    void pocoyoEndDance()
    {
        SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_PISTABAILE);
        SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
        animator.SetBool("Dance", false);
        animator.SetInteger("DanceType", 0);
        deactivateObjects();
        particlesDance.SetActive(false);
        GameObjectDance.SetActive(false);
    }

    void GoPocoyoElasticBed()
    {
        // Integer Random.Range excludes 2, so the type is 0 or 1.
        randomBed = Random.Range(0, 2);
        animator.SetInteger("ElasticType", randomBed);
        animator.SetBool("ElasticBed", true);
    }

    void pocoyoLoopElastic()
    {
        if (loops < loopsElastic)
        {
            loops++;
        }
        else
        {
            loops = 1;
            animator.SetBool("endLoop", true);
            // -1 lies outside the 0 or 1 that startAnimaElasticBed writes, giving the bed a value
            // distinct from both bounce types.
            elasticBed.SetInteger("ElasticType", -1);
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
        }
    }

    public void startAnimaElasticBed()
    {
        elasticBed.SetInteger("ElasticType", randomBed);
    }

    void GoPocoyoDJ()
    {
        SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_DJ);
        // One index picks both decks, so leftClips and rightClips are paired by position and
        // rightClips needs at least as many entries as leftClips.
        int random = Random.Range(0, leftClips.Length);
        flatLeft.clip = leftClips[random];
        flatRight.clip = rightClips[random];

        flatLeft.Play();
        flatRight.Play();
        animator.SetBool("pocoyoDJ", true);
        Dj.SetActive(true);
        standard.ShowActionPanel();
    }

    public void PlayPocoyoDJ(int pos)
    {
        platePositions.Enqueue(pos);
        // DJType ranges from 1 to 3, and endPocoyoAnimationDJ sets it back to 0.
        animator.SetInteger("DJType", Random.Range(1, 4));
        // pos 0 mutes the left deck and 1 the right. Any other value is still queued but changes
        // no volume, here or when dequeued.
        if (pos == 0)
        {
            flatLeft.volume = 0;
        }
        else if (pos == 1)
        {
            flatRight.volume = 0;
        }
        Invoke("endTimePauseFlat", 1.6f);
    }

    void endTimePauseFlat()
    {
        int platePosition = platePositions.Dequeue();
        if (platePosition == 0)
        {
            flatLeft.volume = 1;
        }
        else if (platePosition == 1)
        {
            flatRight.volume = 1;
        }
    }

    public void endPocoyoAnimationDJ()
    {
        animator.SetInteger("DJType", 0);
    }

    void pocoyoEndDJ()
    {
        SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_DJ);
        animator.SetBool("pocoyoDJ", false);
        Dj.SetActive(false);
        Closer.ReverseTween();
        animationDj.stopCoroutine();
        SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
    }



    void GoPocoyoPiano()
    {
        SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_PIANO);
        animator.SetBool("Piano", true);
        Keyboard.SetActive(true);
        standard.ShowActionPanel();
    }

    public void PlayPocoyoPiano()
    {
        // PianoType is chosen from 1 to 3 on each tap and reset to 0 by endPocoyoAnimationPiano.
        animator.SetInteger("PianoType", Random.Range(1, 4));
    }

    void pocoyoEndPiano()
    {
        SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_PIANO);
        animator.SetBool("Piano", false);
        SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
        Keyboard.SetActive(false);
        Closer.ReverseTween();
    }

    public void endPocoyoAnimationPiano()
    {
        animator.SetInteger("PianoType", 0);
    }

    void GoPocoyoFutbol()
    {
        activateObjects();
        animator.SetBool("playFootBall", true);
        football.SetBool("footbal", true);
        SGameIA.recalculateIAWithAction(SGameIA.PLAY, true);
    }

    void pocoyoEndFootbal()
    {
        football.SetBool("footbal", false);
        animator.SetBool("playFootBall", false);
        SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
    }

    void GoPocoyoCanon()
    {
        animator.SetBool("canon", true);
        canon.SetBool("canon", true);
        SGameIA.recalculateIAWithAction(SGameIA.PLAY, true);
    }

    public void shootParticles()
    {
        particleCanon.Play();
        particleCanon_2.Play();
    }

    void pocoyoEndCanon()
    {
        animator.SetBool("canon", false);
        canon.SetBool("canon", false);
        SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
    }

    void GoPocoyoBattery()
    {
        SFirebaseEvents.GetInstance().startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_BATERIA);
        // activateObjects opens PLAY and plays the Closer tween for the battery before the drum UI
        // appears.
        activateObjects();
        animator.SetBool("battery", true);
        battery.SetBool("battery", true);
        Drums.SetActive(true);
        standard.ShowActionPanel();
    }

    public void PlayPocoyoBattery()
    {
        // One random type from 1 to 3 is shared so the character and the drum kit play the same
        // hit.
        int numberBattery = Random.Range(1, 4);
        animator.SetInteger("batteryType", numberBattery);
        battery.SetInteger("batteryType", numberBattery);
    }

    public void endPocoyoAnimationBattery()
    {
        animator.SetInteger("batteryType", 0);
        battery.SetInteger("batteryType", 0);

    }

    void pocoyoEndBattery()
    {
        SFirebaseEvents.GetInstance().endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_BATERIA);
        SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
        animator.SetBool("battery", false);
        battery.SetBool("battery", false);
        Drums.SetActive(false);
        Closer.ReverseTween();
    }

    /// <summary>
    /// Closes whichever activity getProp names. The elastic bed and the canon only need PLAY ended
    /// here, and endAction clears the canon's flags instead.
    /// </summary>
    public void exitAction()
    {
        if (getProp == BASKET)
        {
            pocoyoEndBasket();
        }
        if (getProp == DANCE)
        {
            pocoyoEndDance();
        }
        if (getProp == DJ)
        {
            pocoyoEndDJ();
        }
        if (getProp == PIANO)
        {
            pocoyoEndPiano();
        }
        if (getProp == FOOTBAL)
        {
            pocoyoEndFootbal();
        }
        if (getProp == BATTERY)
        {
            pocoyoEndBattery();
        }
        if (getProp == ELASTICBED)
        {
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
        }
        if (getProp == CANON)
        {
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, false);
        }
        if (SPermanetVariables.InTutorialMode == false && standard != null)
            standard.EndAction.ReverseTween();
        if (standard)
            standard.HideActionPanel();
    }

    public void endAction()
    {
        // Football and canon clear their animator flags on this normal end path before standard
        // takes over and this object is disabled.
        if (getProp == FOOTBAL)
        {
            pocoyoEndFootbal();
        }
        if (getProp == CANON)
        {
            pocoyoEndCanon();
        }
        standard.showPocoyo();
        gameObject.SetActive(false);
    }

    public void activateObjects()
    {
        // DANCE is the only branch here that raises onNameTag. The other branches open PLAY, and
        // DJ, piano and battery also slide in the Closer tween.
        if (getProp == DANCE)
        {
            Closer.PlayTween(false);
            startDance();
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, true);
            if (onNameTag != null)
                onNameTag(getProp, this);
        }
        if (getProp == BASKET)
        {
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, true);
            if (SPermanetVariables.InTutorialMode == false)
                standard.EndAction.PlayTween(false);
            standard.ShowActionPanel();
        }

        if (getProp == DJ)
        {
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, true);
            animationDj.startCoroutine();
            Closer.PlayTween(false);
        }

        if (getProp == PIANO)
        {
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, true);
            Closer.PlayTween(false);
        }

        if (getProp == BATTERY)
        {
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, true);
            Closer.PlayTween(false);
        }

        if (getProp == ELASTICBED)
        {
            SGameIA.recalculateIAWithAction(SGameIA.PLAY, true);
        }
    }

    private void deactivateObjects()
    {
        if (onNameTag != null)
            onNameTag("null", null);
    }

    public void endLoop()
    {
        if (getProp == ELASTICBED)
        {
            pocoyoLoopElastic();
        }
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // When both popups are open, Escape closes the gems popup and NoBuyGems closes the
            // gift popup too; with only the gift popup open, Escape declines it.
            if (isPopupGiftShowing == true && isPopupNotGemsShowing == true)
            {
                NoBuyGems();
            }
            else if (isPopupGiftShowing == true && isPopupNotGemsShowing == false)
            {
                destroyGiftPopup();
            }
        }
    }
}
