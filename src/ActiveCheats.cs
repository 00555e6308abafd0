/*
 * Runs a hidden debug panel. Every fifth call to active() shows or hides the panel's objects, and
 * its buttons then set the character disguise from a typed index, hide the canvas's other
 * children, open the daily-reward object, or wipe the save and quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActiveCheats : MonoBehaviour {

    public Transform canvas;
    public GameObject chooseCharacter;
    public GameObject hideCanvas;
    public GameObject resetSaveObj;  
    public GameObject showDailyReward;
  
    public InputField indexInput;

    public GameObject imageReset;

    public GameObject dailyReward;

    private int countTouch;
    private bool showCheatsCanvas;
    private bool showCanvas = true;

    void Start ()
    {
        countTouch = 0;
    }

    public void active()
    {
        countTouch++;
        // Once the counter reaches five it goes back to zero and the panel flips, so each later
        // toggle needs five more calls.
        if (countTouch >= 5)
        {
            countTouch = 0;
            showCheatsCanvas = !showCheatsCanvas;
            showCheats(showCheatsCanvas);            
        }
    }

    public void showCheats(bool enable)
    {
        chooseCharacter.SetActive(enable);
        hideCanvas.SetActive(enable);
        resetSaveObj.SetActive(enable);      
    }

    public void indexCharacter()
    {
        Standard standardPet = GameObject.FindObjectOfType<Standard>();

        // The typed number is offset by 2000, so entering 3 stores 2003. int.Parse throws on empty
        // or non-numeric text, and then the character is not reset.
        SGamePackageSave.GetInstance().m_disguise = 2000 + int.Parse(indexInput.text);
                
        standardPet.resetChangeCharacter();
    }

    public void showHideCanvas()
    {
        showCanvas = !showCanvas;

        for (int i = 0; i < canvas.childCount; i++)
        {
            Transform child = canvas.GetChild(i);

            // Skips the object carrying this component, so if it is a child of canvas it stays
            // visible.
            if(child.gameObject != this.gameObject)
                child.gameObject.SetActive(showCanvas);
        }
    }

    public void resetSave()
    {
        imageReset.SetActive(true);
        // A fresh package replaces the live save, and the connection total is set before it is
        // written to disk. The app quits 10 seconds later.
        SGamePackageSave resetSGamePackage = new SGamePackageSave();
        SGamePackageSave.GetInstance().setSave(resetSGamePackage);
        SGamePackageSave.GetInstance().m_totalTimeConnection = 100000;
        SSaveLoad.save();

        Invoke("QuitApp",10);
    }

    public void launchVideoReward()
    {
        dailyReward.SetActive(true);
    }

    void QuitApp()
    {
        Application.Quit();
    }


}
