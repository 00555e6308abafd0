/*
 * Forwards calls by name to pocoyoController with SendMessage, the same way ManagerActions does,
 * and plays sound effects directly.
 */
using UnityEngine;

public class ManagerIdle : MonoBehaviour {
    public GameObject pocoyoController;

    void Start () {
	
	}

    public void endIdle()
    {
        // The receiver name differs from this method's name. On ControllerRoom, endIdlePocoyo
        // resets idleBed to 0 but, unlike endIdleBed, queues no next idle.
        pocoyoController.SendMessage("endIdlePocoyo");
    }

    public void endListen()
    {
        pocoyoController.SendMessage("endListen");
    }

    public void playAudio()
    {
        pocoyoController.SendMessage("playAudio");
    }

    /// <summary>
    /// Unity's name-based calls, such as SendMessage, also reach private methods, so these relays
    /// do not need to be public.
    /// </summary>
    void endTickles()
    {
        pocoyoController.SendMessage("endTickles");
    }

    void EndHoldAndJump()
    {
        pocoyoController.SendMessage("EndHoldAndJump");
    }

    void EndShakeHand()
    {
        pocoyoController.SendMessage("EndShakeHand");
    }

    void EndSneeze()
    {
        pocoyoController.SendMessage("EndSneeze");
    }

    void EndPatsOnHead()
    {
        pocoyoController.SendMessage("EndPatsOnHead");
    }

    void EndPatsOnStomach()
    {
        pocoyoController.SendMessage("EndPatsOnStomach");
    }

    void endFallInFunnyWay()
    {
        pocoyoController.SendMessage("endFallInFunnyWay");
    }

    void endLookAt()
    {
        pocoyoController.SendMessage("endLookAt");
    }

    public void endIdleClouth()
    {
        pocoyoController.SendMessage("endIdleClouth");
    }
    
    public void playSFX(TypeSound sound)
    {
        // Plays the sound directly instead of going through pocoyoController.
        SSoundManager.GetInstance().playSoundFX(sound, false);
    }
}
