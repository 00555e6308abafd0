/*
 * Runs the kitchen steps of the tutorial. In tutorial mode, Start raises TutorialState, shows the
 * feeding hint with arrow 0, and hooks the feeding controller's events. When feeding starts the
 * hint hides; when it ends, hunger is filled, the action is left, and once the character's
 * endActionAction fires the state rises again and the hint points toward the bath. While
 * subscribed, hideTutorial hides the bubble and all arrows.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialKitchen : MonoBehaviour {

    public GameObject Bubble;
    public Text tutoText;
    public Standard controller;
    public ControllerKitchen actionController;

    public GameObject[] Arrows;
    TutorialMain tutorialMain;


    void Start () {

        tutorialMain = GameObject.FindObjectOfType<TutorialMain>();
        if (tutorialMain == null)
        {
            Debug.Log("Error en tutorial");
        }


        enabled = SPermanetVariables.InTutorialMode;

        if (SPermanetVariables.InTutorialMode)
        {
            // Entering the kitchen during the tutorial counts as one step by itself.
            SPermanetVariables.TutorialState++;

            tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[2]);
            Bubble.SetActive(true);
            Arrows[0].SetActive(true);

            actionController.startGiveFood += HideTutorialUI;
            // Both events are hooked at once; EndTutorial01 also hides the hint itself, so the
            // hint is gone even if only the end event is raised.
            actionController.endGiveFood += EndTutorial01;

            SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_STEP, SPermanetVariables.TutorialState.ToString("00"));

            SPermanetVariables.hideTutorial += HideTutorial;
            tutorialMain.BlockScreen.SetActive(false);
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

    public void HideTutorialUI()
    {
        Bubble.SetActive(false);
        Arrows[0].SetActive(false);
    }

    public void EndTutorial01()
    {
        HideTutorialUI();

        actionController.startGiveFood -= HideTutorialUI;
        actionController.endGiveFood -= EndTutorial01;

        // Hunger is set to 100 and SGameIA is sent a 20 point change.
        SGamePackageSave.GetInstance().m_hungry = 100;

        SGameIA.SendChangesInParameter(SGameIA.IAProperty.Hungry, 20);

        // Subscribed before exitAction is called, so StarTutorial02 is in place for the end of the
        // action.
        controller.endActionAction += StarTutorial02;

        actionController.exitAction();
        tutorialMain.BlockScreen.SetActive(true);
    }

    public void StarTutorial02()
    {
        controller.endActionAction -= StarTutorial02;

        SPermanetVariables.TutorialState++;

        // Switches to the smelly idle, which comes with the next hint.
        controller.IdlePocoyoStatus(Idle.maloliente_1);
        tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[3]);
        Bubble.SetActive(true);
        Arrows[1].SetActive(true);

        // The bath scene is set to open at the shower and to start the shower action when it
        // loads.
        SPermanetVariables.LoadWithPosition = ControllerBath.SHOWER;
        SPermanetVariables.StartActionOnLoad = ControllerBath.SHOWER;

        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_STEP, SPermanetVariables.TutorialState.ToString("00"));
    }

}
