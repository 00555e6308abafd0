/*
 * In tutorial mode, raises TutorialState, shows the constellation hint, and listens to every
 * constellation's openStart. The first opening of any of them removes the listener from all of
 * them, hides the bubble and shows the arrow.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUIStar : MonoBehaviour {

    public GameObject Bubble;
    public Text tutoText;
    public GameObject Arrow;

    public ConstelationCtrl[] constellations;

// Use this for initialization
void Start () {

        enabled = SPermanetVariables.InTutorialMode;

        if (SPermanetVariables.InTutorialMode)
        {
            SPermanetVariables.TutorialState++;

            tutoText.text = Translation.GetInstance().getString(TutorialMain.TutoText[7]);
            Bubble.SetActive(true);


            foreach (var item in constellations)
            {
                item.openStart.AddListener(HideTutorialUI);
            }


            SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_STEP, SPermanetVariables.TutorialState.ToString("00"));
        }
    }

    public void HideTutorialUI()
    {
        foreach (var item in constellations)
        {
            // Removing the listener from every constellation keeps later openings from running
            // this again.
            item.openStart.RemoveListener(HideTutorialUI);
        }

        Bubble.SetActive(false);
        Arrow.SetActive(true);
    }
}
