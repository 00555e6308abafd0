/*
 * Runs the first tutorial steps in the playground. Start shows the first hint and arrow and
 * reports the tutorial start. The character's first action hides the hint; when that action ends,
 * happiness is filled and an idle plays, and when the idle ends TutorialState is raised and the
 * hungry idle and next hint are shown. While subscribed, hideTutorial hides the bubble and all
 * arrows.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPlayground : MonoBehaviour {

    public GameObject Bubble;
    public Text tutoText;
    public Standard controller;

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
            tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[0]);
            Bubble.SetActive(true);
            Arrows[0].SetActive(true);

            // This scene does not raise TutorialState at start; its first raise comes in
            // StarTutorial02.
            controller.startActionAction += HideTutorialUI;

            SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_INIT);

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

    public void HideTutorialUI()
    {
        controller.startActionAction -= HideTutorialUI;
        // endActionAction is hooked only after an action has started, so EndTutorial01 follows
        // that action.
        controller.endActionAction += EndTutorial01;
        Bubble.SetActive(false);
        Arrows[0].SetActive(false);
    }

    public void EndTutorial01 () {

        controller.endActionAction -= EndTutorial01;
        // Happiness is set to 100 and SGameIA is sent a 20 point change.
        SGamePackageSave.GetInstance().m_happiness = 100;
        SGameIA.SendChangesInParameter(SGameIA.IAProperty.Happiness, 20);
        controller.IdlePocoyo(Idle.Idle_5);
        // Waits for the Idle_5 idle started just before it to end.
        controller.endIdleAction += StarTutorial02;

        tutorialMain.BlockScreen.SetActive(true);
    }

    public void StarTutorial02()
    {
        controller.endIdleAction -= StarTutorial02;

        SPermanetVariables.TutorialState++;

        controller.IdlePocoyoStatus(Idle.hambriento_Idle_2);
        tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[1]);
        Bubble.SetActive(true);
        Arrows[1].SetActive(true);

        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_STEP, SPermanetVariables.TutorialState.ToString("00"));
    }



}
