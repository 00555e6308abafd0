/*
 * Keeps the main navigation buttons in step with SPermanetVariables.TutorialState while the
 * tutorial runs. Start and every tutorialChangeAction call OnTutorialChange, which shows each
 * button once the state reaches its threshold and lets most of them take clicks only at one exact
 * state. When InTutorialMode has been cleared, the same call disables this component and makes
 * every button clickable again. The other tutorial scripts read BlockScreen, HouseBtn and TutoText
 * from here.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialMain : MonoBehaviour {

    public GameObject HouseBtn;
    public GameObject LevelBtn;
    public GameObject BathBtn;
    public GameObject KitchenBtn;
    public GameObject PlaygroundBtn;
    public GameObject RoomBtn;
    public GameObject BlockScreen;
    public GameObject DecorationBtn;


    /// <summary>
    /// Keys passed to Translation.getString; the other tutorial scripts choose them by index.
    /// </summary>
    public static string[] TutoText = {"8353253da786280e",
                                       "6f49f2f2dc1c54fa",
                                       "feed5cddbd0571da",
                                       "3e684b6ab18afabc",
                                       "5b23986c4c69a1de",
                                       "1e226d6354a1ff24", 
                                       "20128c6fd07e193d",
                                       "c09361244804404f",
                                       "e818253ebc6b796f",
                                       "23443abc1616cdb1",
                                       "981de7e6e93f6bfd",
                                       "525ead94b851cf2"
                                       };

	// Use this for initialization
	void Start () {

        enabled = SPermanetVariables.InTutorialMode;
        if (enabled)
        {
            SPermanetVariables.tutorialChangeAction += OnTutorialChange;
            // Called once directly, so the buttons match the saved state before any change is
            // raised.
            OnTutorialChange();
        }
    }

    void OnDisable()
    {
        SPermanetVariables.tutorialChangeAction -= OnTutorialChange;
    }

    public void OnTutorialChange()
    {
        int state = SPermanetVariables.TutorialState;
        // Example: at state 3 the kitchen, bath and playground buttons show, and only the bath
        // button takes clicks.
        HouseBtn.SetActive(state > 5);
        LevelBtn.SetActive(state > 5);
        BathBtn.SetActive(state > 2);
        KitchenBtn.SetActive(state > 0);
        PlaygroundBtn.SetActive(state >= 0);
        RoomBtn.SetActive(state >= 8);
        DecorationBtn.SetActive(state >= 8);

        //Deshabilitar botones
        HouseBtn.GetComponent<Button>().enabled = state == 8; 
        LevelBtn.GetComponent<Button>().enabled = state == 6;
        BathBtn.GetComponent<Button>().enabled = state == 3;
        KitchenBtn.GetComponent<Button>().enabled = state == 1;
        // The playground button never takes clicks while the tutorial runs.
        PlaygroundBtn.GetComponent<Button>().enabled = false;
        RoomBtn.GetComponent<Button>().enabled = state == 10;
        DecorationBtn.GetComponent<Button>().enabled = state == 10;

        // Setting enabled to false here also runs OnDisable, which removes this handler from
        // tutorialChangeAction.
        enabled = SPermanetVariables.InTutorialMode;

        // After the tutorial ends every button is clickable again.
        if (!enabled)
        {
            HouseBtn.GetComponent<Button>().enabled = true;
            LevelBtn.GetComponent<Button>().enabled = true;
            BathBtn.GetComponent<Button>().enabled = true;
            KitchenBtn.GetComponent<Button>().enabled = true;
            PlaygroundBtn.GetComponent<Button>().enabled = true;
            RoomBtn.GetComponent<Button>().enabled = true;
            DecorationBtn.GetComponent<Button>().enabled = true;
        }
    }
}
