/*
 * Runs the bathroom steps of the tutorial as a chain of event handlers. Each step unsubscribes
 * itself, changes the bubble text and arrows, often raises SPermanetVariables.TutorialState and
 * reports it as a two-digit step event, then subscribes the next step to a controller or shared
 * event. The saved state picks the entry point: 7 starts the go-home step, 9 starts the sleepy
 * step, and any other state waits for the character's startActionAction. While subscribed,
 * hideTutorial hides the bubble and all arrows.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBath : MonoBehaviour {

    public GameObject Bubble;
    public Text tutoText;
    public Standard controller;
    public ControllerBath actionController;

    public GameObject[] Arrows;

    TutorialMain tutorialMain;

    void Start()
    {
        tutorialMain = GameObject.FindObjectOfType<TutorialMain>();
        if (tutorialMain == null)
        {
            Debug.Log("Error en tutorial");
        }
        // The component stays enabled only during the tutorial; outside it, nothing is subscribed.
        enabled = SPermanetVariables.InTutorialMode;
        if (SPermanetVariables.InTutorialMode)
        {
            // States 7 and 9 mean the tutorial has come back to this scene at a later step, so
            // those steps start at once instead of waiting for an action.
            if (SPermanetVariables.TutorialState == 7)
            {
                StarTutorial05();
            }
            else if (SPermanetVariables.TutorialState == 9)
            {
                StarTutorial07();
            } else
            {
                controller.startActionAction += StartTutorial01;
            }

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

    public void StartTutorial01()
    {
        // Unsubscribing first keeps this step from running again on the next action.
        controller.startActionAction -= StartTutorial01;
        tutorialMain.BlockScreen.SetActive(false);

        // Lavar la cara
        SPermanetVariables.TutorialState++;
        tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[4]);
        Bubble.SetActive(true);
        Arrows[0].SetActive(true);

        // The hint hides when the sponge starts, and only then is the end of the sponge action
        // hooked up.
        actionController.StartSpongeAction += HideTutorialUI;

        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_STEP, SPermanetVariables.TutorialState.ToString("00"));

    }


    public void HideTutorialUI()
    {
        actionController.StartSpongeAction -= HideTutorialUI;
        // Swapping to the end event means EndTutorial01 runs only after a sponge action that began
        // while the hint was shown.
        actionController.EndSpongeAction += EndTutorial01;
        Bubble.SetActive(false);
        Arrows[0].SetActive(false);
    }

    public void EndTutorial01()
    {
        // Siguente tutorial

        SPermanetVariables.TutorialState++;

        actionController.EndSpongeAction -= EndTutorial01;

        // Cleanness is set outright (90 here, 100 after clearing), and SGameIA is sent a 10 point
        // change at each of the two steps.
        SGamePackageSave.GetInstance().m_cleanness = 90;
        SGameIA.SendChangesInParameter(SGameIA.IAProperty.Cleanness, 10);

        actionController.StartClearedAction += StarTutorial02;

        tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[5]);
        Bubble.SetActive(true);
        Arrows[1].SetActive(true);

        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_STEP, SPermanetVariables.TutorialState.ToString("00"));
    }

    public void StarTutorial02()
    {
        actionController.StartClearedAction -= StarTutorial02;
        actionController.EndClearedAction += EndTutorial02;
        Bubble.SetActive(false);
        Arrows[1].SetActive(false);
    }

    public void EndTutorial02()
    {
        actionController.EndClearedAction -= EndTutorial02;

        SGamePackageSave.GetInstance().m_cleanness = 100;
        SGameIA.SendChangesInParameter(SGameIA.IAProperty.Cleanness, 10);

        // Level points are set to the first entry of NextLevelXp.
        SGamePackageSave.GetInstance().m_LevelPoints = (uint)SGameIA.data.NextLevelXp[0];

        // Subscribed before exitAction is called, so the handler is already in place when the
        // action ends.
        controller.endActionAction += StarTutorial03;
        actionController.exitAction();
        tutorialMain.BlockScreen.SetActive(true);

    }


    public void StarTutorial03()
    {
        controller.endActionAction -= StarTutorial03;
        // The next step waits for the shared tutorialChangeAction rather than a controller event.
        SPermanetVariables.tutorialChangeAction += StarTutorial04;

    }

    public void StarTutorial04()
    {
        SPermanetVariables.tutorialChangeAction -= StarTutorial04;
        // Ir a cama

        SPermanetVariables.TutorialState++;

        // Step 4 has no end handler here; it only plays an idle and points arrow 2 at the next
        // target.
        controller.IdlePocoyo(Idle.Idle_5);
        tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[6]);
        Bubble.SetActive(true);
        Arrows[2].SetActive(true);

        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_STEP, SPermanetVariables.TutorialState.ToString("00"));

    }

    public void StarTutorial05()
    {
        tutorialMain.BlockScreen.SetActive(true);

        // Ir a casa
        tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[8]);
        Bubble.SetActive(true);
        Arrows[3].SetActive(true);

        SPermanetVariables.TutorialState++;
        // The next raise of tutorialChangeAction only swaps arrow 3 for arrow 4 and stops the
        // house button from taking clicks.
        SPermanetVariables.tutorialChangeAction += EndTutorial06;

        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_STEP, SPermanetVariables.TutorialState.ToString("00"));
    }

    public void EndTutorial06()
    {
        SPermanetVariables.tutorialChangeAction -= EndTutorial06;

        Arrows[3].SetActive(false);
        Arrows[4].SetActive(true);

        // Uses interactable, while TutorialMain toggles Button.enabled on the same button.
        tutorialMain.HouseBtn.GetComponent<Button>().interactable = false;
    }


    public void StarTutorial07()
    {
        tutorialMain.BlockScreen.SetActive(true);

        tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[9]);
        Bubble.SetActive(true);
        Arrows[5].SetActive(true);

        SPermanetVariables.TutorialState++;

        controller.changeTired(Idle.somonoliento_1);
        // The sleepy idle is applied again every 2 seconds, the first repeat after 2 seconds.
        InvokeRepeating("TiredIdle", 2.0f, 2.0f);

        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_STEP, SPermanetVariables.TutorialState.ToString("00"));

        // The room scene is set to open at the bed and to start the bed action when it next loads.
        SPermanetVariables.LoadWithPosition = ControllerRoom.BED;
        SPermanetVariables.StartActionOnLoad = ControllerRoom.BED;
    }

    void TiredIdle()
    {
        Debug.Log("Hola Idle tired pocoyo");
        controller.changeTired(Idle.somonoliento_1);
    }
}
