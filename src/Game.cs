/*
 * Entry behaviour for the game scene. Awake hands the inspector data to SGameIA, then picks the
 * first room: the tutorial playground, the last saved room, or the playground by default. Start
 * copies blockedScreen into a static field so that block can toggle it from any class.
 */
using UnityEngine;

public class Game : MonoBehaviour 
{
    /**
     * Start game.
     */
	
	public ParametersDataGame data;

	public GameObject blockedScreen;

	public static GameObject staticBlockedScreen;

    void Start()
    {
		staticBlockedScreen = blockedScreen;
    }

    void Awake()
    {
        SGameIA.init(data, this);

        int lastRoomId = SGamePackageSave.GetInstance().lastRoomLoaded;

        // A pending tutorial forces the playground start. First it resets the tutorial state,
        // grants 36 food and saves. The InTutorialMode check stops this branch from running again
        // once the flag is set.
        if (SGamePackageSave.GetInstance().NeedPlayTutorial && !SPermanetVariables.InTutorialMode)
        {
			SGamePackageSave.GetInstance().resetTutorial();
            SGamePackageSave.GetInstance().m_inventory.addFood(36);
            SSaveLoad.save();
            SPermanetVariables.InTutorialMode = true;
            SPermanetVariables.LoadWithPosition = ControllerPlayGround.FOOTBAL;
            SceneTask.StartGameScene((int)SceneTask.Rooms.PLAYGROUND, true);
        }
        else if (lastRoomId > 0)
        {
            SceneTask.StartGameScene(lastRoomId, true);
        }
        else
        {
            SceneTask.StartGameScene((int)SceneTask.Rooms.PLAYGROUND, true);
        }
    }

	/// <summary>
	/// block can only be called after Start has run, because staticBlockedScreen is null until
	/// then.
	/// </summary>
	public static void block(bool active){
		staticBlockedScreen.SetActive (active);
	}
}
