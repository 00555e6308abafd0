/*
 * Provides static helpers that switch rooms. Each switch unloads the scene holding RootLevel, then
 * additively loads the scene whose build index equals the room number. Before loading, it sets the
 * room's starting position or action in SPermanetVariables from tutorial, market and video state.
 * Each Start*Scene wrapper only supplies the room value to StartGameScene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class SceneTask
{
    public enum Rooms
    {
        /// <summary>
        /// Values start at 1 and are used directly as build indices and as lastRoomLoaded.
        /// </summary>
        BATH = 1,
        KITCHEN,
        PLAYGROUND,
        ROOM,
    };

    public static void StartBathScene(bool force = false)
    {
        StartGameScene((int)Rooms.BATH, force);
    }

    public static void StartKitchenScene(bool force = false)
    {
        StartGameScene((int)Rooms.KITCHEN ,force);
    }
    
    public static void StartPlayGroundScene(bool force = false)
    {
        StartGameScene((int)Rooms.PLAYGROUND, force);
    }

    public static void StartRoomScene(bool force = false)
    {
        StartGameScene((int)Rooms.ROOM, force);
    }

    public static void StartGameScene(int room, bool force = false)
    {
        // Asking for the room that is already loaded does nothing unless force is true.
        if( !force && SGamePackageSave.GetInstance().lastRoomLoaded == room )
        {
            return;
        }        

        // Recorded before the load so code in the new scene, such as RootLevelLinker.Start, reads
        // the new room.
        SGamePackageSave.GetInstance().lastRoomLoaded = room;
        ClearMainScene();
        // Called after the old scene's unload is requested so its assets can be released.
        Resources.UnloadUnusedAssets();
        if ( room == (int) Rooms.KITCHEN )
        {
            SPermanetVariables.LoadWithPosition = ControllerKitchen.TABLE;
            // Returning from the market or being in the tutorial also starts the table action on
            // load.
            if (SPermanetVariables.IsLastScreenMarket || SPermanetVariables.InTutorialMode )
                SPermanetVariables.StartActionOnLoad = ControllerKitchen.TABLE;
        }
        else
        if ( room == (int) Rooms.ROOM )
        {
            if (!SPermanetVariables.InTutorialMode)
            {
                // Outside the video-return case, the bedroom opens at the bed once the TV has been
                // shown and at the TV otherwise.
                if (!SPermanetVariables.isLastScreenVideoYoutube)
                {
                    if (SGamePackageSave.GetInstance().m_TVShowed)
                        SPermanetVariables.LoadWithPosition = ControllerRoom.BED;
                    else
                        SPermanetVariables.LoadWithPosition = ControllerRoom.TV;
                }
                else
                {
                    // The flag is consumed here, so the next entry chooses between bed and TV
                    // again.
                    SPermanetVariables.isLastScreenVideoYoutube = false;
                    SPermanetVariables.LoadWithPosition = ControllerRoom.TV;
                }
            }
        }
        else
        if (room == (int)Rooms.PLAYGROUND && !SPermanetVariables.InTutorialMode)
        {
            SPermanetVariables.LoadWithPosition = ControllerPlayGround.CUSTOM_DANCE_ELASTIC;
        }
        // Cleared on every switch, after the kitchen branch has read it.
        SPermanetVariables.IsLastScreenMarket = false;
        SceneManager.LoadScene(room, LoadSceneMode.Additive);
    }

    public static void ClearMainScene()
    {
        GameObject rootLevelObj = GameObject.Find("RootLevel");
        if (rootLevelObj != null)
        {
            // Unloads the whole scene that contains RootLevel, not just that object.
            SceneManager.UnloadScene(rootLevelObj.scene);
        }
    }
}
