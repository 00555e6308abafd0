/*
 * Guides the clothes screen part of the tutorial through four arrows, each tied to one raise of
 * tutorialChangeAction. Start shows arrow 0, and each handler moves to the next arrow and
 * subscribes the one after it. At each step only the control the arrow points to stays enabled:
 * shirt, then right, then use, then close. Only the last step raises TutorialState and reports it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialClothes : MonoBehaviour {

    public GameObject[] Arrows;

    public Button coins;
    public Button gems;
    public Button use;
    public Button left;
    public Button right;
    public Button close;
    public Toggle shirt;
    public Toggle caps;
    public Toggle pants;
    public Toggle disguises;

	void Start () {

        // Outside the tutorial the component is disabled and the controls are left as they are.
        enabled = SPermanetVariables.InTutorialMode;

        if (SPermanetVariables.InTutorialMode)
        {
            Arrows[0].SetActive(true);

            SPermanetVariables.tutorialChangeAction += NextArrow02;

            // Turning off the Button or Toggle component stops clicks without hiding the control.
            coins.enabled = false;
            gems.enabled = false;
            use.enabled = false;
            left.enabled = false;
            right.enabled = false;
            close.enabled = false;
            shirt.enabled = true;
            caps.enabled = false;
            pants.enabled = false;
            disguises.enabled = false;
        }
    }


    public void NextArrow02()
    {
        // A delegate's invocation list is fixed when the event is raised, so the handler added
        // below waits for the next raise and one raise advances one step only.
        SPermanetVariables.tutorialChangeAction -= NextArrow02;
        Arrows[0].SetActive(false);
        Arrows[1].SetActive(true);

        SPermanetVariables.tutorialChangeAction += NextArrow03;

        coins.enabled = false;
        gems.enabled = false;
        use.enabled = false;
        left.enabled = false;
        right.enabled = true;
        close.enabled = false;
        shirt.enabled = false;
        caps.enabled = false;
        pants.enabled = false;
        disguises.enabled = false;
    }

    public void NextArrow03()
    {
        SPermanetVariables.tutorialChangeAction -= NextArrow03;
        Arrows[1].SetActive(false);
        Arrows[2].SetActive(true);

        SPermanetVariables.tutorialChangeAction += NextArrow04;

        coins.enabled = false;
        gems.enabled = false;
        use.enabled = true;
        left.enabled = false;
        right.enabled = false;
        close.enabled = false;
        shirt.enabled = false;
        caps.enabled = false;
        pants.enabled = false;
        disguises.enabled = false;

    }

    public void NextArrow04()
    {
        SPermanetVariables.tutorialChangeAction -= NextArrow04;

        Arrows[2].SetActive(false);
        Arrows[3].SetActive(true);

        SPermanetVariables.TutorialState++;

        coins.enabled = false;
        gems.enabled = false;
        use.enabled = false;
        left.enabled = false;
        right.enabled = false;
        // From here only the close button takes clicks, and no further handler is subscribed in
        // this class.
        close.enabled = true;
        shirt.enabled = false;
        caps.enabled = false;
        pants.enabled = false;
        disguises.enabled = false;

        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_TUTORIAL_STEP, SPermanetVariables.TutorialState.ToString("00"));
    }

}
