/*
 * Relays each public call to pocoyoController with Unity's SendMessage, which calls the method of
 * the same name on every MonoBehaviour of that GameObject. Nothing is computed here, and the names
 * must match the receivers exactly because they are only strings.
 */
using UnityEngine;

public class ManagerActions : MonoBehaviour {

    public GameObject pocoyoController;

    public void activateObjects()
    {
        // SendMessage reports an error when no component on pocoyoController has the named method.
        // Renaming a receiver method therefore breaks its relay without any compile error.
        pocoyoController.SendMessage("activateObjects");

    }
    public void endAction()
    {
        pocoyoController.SendMessage("endAction");
    }

    public void endLoop()
    {
        // If pocoyoController holds a ControllerRoom, its endLoop acts only while the guitar is
        // the current prop.
        pocoyoController.SendMessage("endLoop");
    }

    public void particlesAction()
    {
        pocoyoController.SendMessage("particlesAction");
    }

    public void endLoopLeft()
    {
        pocoyoController.SendMessage("endLoopLeft");
    }

    public void endLoopRight()
    {
        pocoyoController.SendMessage("endLoopRight");
    }

    public void endTouchGuitar()
    {
        pocoyoController.SendMessage("endTouchGuitar");
    }

    public void endIdleBed()
    {
        pocoyoController.SendMessage("endIdleBed");
    }

    public void startAnimaElasticBed()
    {
        pocoyoController.SendMessage("startAnimaElasticBed");
    }

    public void endPocoyoAnimationDJ()
    {
        pocoyoController.SendMessage("endPocoyoAnimationDJ");
    }

    public void endPocoyoAnimationPiano()
    {
        pocoyoController.SendMessage("endPocoyoAnimationPiano");
    }

    public void endPocoyoAnimationBattery()
    {
        pocoyoController.SendMessage("endPocoyoAnimationBattery");
    }

    public void shootParticles()
    {
        pocoyoController.SendMessage("shootParticles");
    }

    public void endCleanNapkin()
    {
        pocoyoController.SendMessage("endCleanNapkin");
    }

    public void beginningTable()
    {
        pocoyoController.SendMessage("beginningTable");
    }

    public void changeGift()
    {
        pocoyoController.SendMessage("changeGift");
    }

    public void particlesGift()
    {
        pocoyoController.SendMessage("particlesGift");
    }

    public void endOpenGift()
    {
        pocoyoController.SendMessage("endOpenGift");
    }
}
