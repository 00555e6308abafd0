/*
 * Runs the last tutorial step in the bedroom and then ends the tutorial. Turning off the light
 * hides the hint; three seconds later EndTutorial fills sleep, leaves the action, clears tutorial
 * mode, saves, and raises tutorialChangeAction. Two more timed steps show a closing message for
 * two seconds, then disable this component, refresh the notification badge and load ads.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialRoom : MonoBehaviour {

    public GameObject Bubble;
    public Text tutoText;

    public Standard std_controller;
    public ControllerRoom controller;
    public GameObject[] Arrows;

    TutorialMain tutorialMain;


    void Start()
    {
        tutorialMain = GameObject.FindObjectOfType<TutorialMain>();
        if (tutorialMain == null)
        {
            Debug.Log("Error en tutorial");
        }


        enabled = SPermanetVariables.InTutorialMode;

        if (SPermanetVariables.InTutorialMode)
        {
            tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[10]);
            Bubble.SetActive(true);
            Arrows[0].SetActive(true);
            tutorialMain.BlockScreen.SetActive(false);
            controller.starTurnOffLight += EndTutorial01;

            SPermanetVariables.hideTutorial += HideTutorial;

        }
    }

    void OnDisable()
    {
        SPermanetVariables.hideTutorial -= HideTutorial;
    }

    public void HideTutorial()
    {
        Bubble.SetActive(false);

        foreach (var item in Arrows)
        {
            item.SetActive(false);
        }

    }

    public void EndTutorial01()
    {
        controller.starTurnOffLight -= EndTutorial01;
        Bubble.SetActive(false);
        Arrows[0].SetActive(false);

        // The block screen is shown during the 3 second wait, and EndTutorial hides it again.
        Invoke("EndTutorial", 3.0f);
        tutorialMain.BlockScreen.SetActive(true);
    }

    public void EndTutorial()
    {
        SGamePackageSave.GetInstance().m_sleep = 100;
        SGameIA.SendChangesInParameter(SGameIA.IAProperty.Sleep, 20);

        controller.exitAction();
        SPermanetVariables.InTutorialMode = false;
        SGamePackageSave.GetInstance().NeedPlayTutorial = false;
        // The save runs after both flags are cleared, so NeedPlayTutorial is stored as false.
        SSaveLoad.save();

        // InTutorialMode is cleared before this raise, so TutorialMain's handler makes every
        // button clickable and disables itself.
        SPermanetVariables.tutorialChangeAction();

        tutorialMain.BlockScreen.SetActive(false);

        Invoke("EndTutorial2", 3.0f);

        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_END);
    }

    public void EndTutorial2()
    {
        tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[11]);
        Bubble.SetActive(true);

        Invoke("EndTutorial3", 2.0f);
    }

    public void EndTutorial3()
    {
        Bubble.SetActive(false);
        // Disabling runs OnDisable, which removes the hideTutorial handler.
        this.enabled = false;

        MainScreenCtrl mainScreenCtrl = GameObject.Find("Canvas/MainScreen").GetComponent<MainScreenCtrl>();
        mainScreenCtrl.UpdateNotificationBadge();

        SAdsManager.GetInstance().LoadBanner(GoogleMobileAds.Api.AdPosition.Top);
        SAdsManager.GetInstance().LoadInterstitial();
    }

}
