/*
 * When the decoration tutorial is not pending, Start seeds default decorations the first time the
 * bath, kitchen or bedroom room is entered, tracking each room with a PlayerPrefs key, and saves.
 * It then recreates every inventory decoration in the scene. Afterwards it wires the Standard
 * character's callback delegates to handlers on the main screen, TalkListen and Taps. Finally it
 * gives TalkListen and Taps the Animator of the character's first active child.
 */
using UnityEngine;
using System.Collections.Generic;


public class RootLevelLinker : MonoBehaviour 
{
    SGamePackageSave manager;
    
    public int LevelIndex;
    
    void Start() 
    {
        // The whole restore step is skipped while the decoration tutorial is pending; the wiring
        // further down still runs.
        if (!SGamePackageSave.GetInstance().NeedPlayDecorationTutorial)
        {
            manager = SGamePackageSave.GetInstance();
            List<InventoryDecorationData.DecorationInfo> totalDecorations = manager.m_inventoryDecoration.getAllDecoration();

            // GetInt returns 0 for a missing key, so the first visit to the bath takes this
            // branch; afterwards the key is 1 whether or not defaults were added.
            if ( manager.lastRoomLoaded == (int)SceneTask.Rooms.BATH && PlayerPrefs.GetInt("room1") == 0 )
            {
                // Defaults are added only when getAllDecoration returns fewer than three entries.
                if ( totalDecorations.Count < 3 )
                {
                    // BlueCarpet is passed 2 and the other defaults 3, the codes
                    // InstanceIconDecoration maps to FLOOR and WALL prefabs.
                    manager.m_inventoryDecoration.addDecoration("FirstAid", 3, new Vector3(-49.49f, 7.96f, -10.4f));
                    manager.m_inventoryDecoration.addDecoration("DefaultMirror", 3, new Vector3(-18.59f, 8.99f, -10.86f));
                    manager.m_inventoryDecoration.addDecoration("DefaultSemiWindow", 3, new Vector3(-38.54f, 9.39f, -10.8f));
                    // Saves immediately so the added defaults persist with the game data.
                    SSaveLoad.save();
                }
                PlayerPrefs.SetInt("room1", 1);
            }
            else if ( manager.lastRoomLoaded == (int)SceneTask.Rooms.KITCHEN && PlayerPrefs.GetInt("room2") == 0 )
            {
                if ( totalDecorations.Count < 3 )
                {
                    manager.m_inventoryDecoration.addDecoration("WindowRedTrees", 3, new Vector3(-35.77f, 4.7f, -7.76f));
                    manager.m_inventoryDecoration.addDecoration("EggPicture", 3, new Vector3(-4.05f, 8.45f, -8f));
                    manager.m_inventoryDecoration.addDecoration("DefaultKitchenTools", 3, new Vector3(-18.24f, 11.1f, -7.99f));
                    SSaveLoad.save();
                }                
                PlayerPrefs.SetInt("room2", 1);
            }
            else if ( manager.lastRoomLoaded == (int)SceneTask.Rooms.ROOM && PlayerPrefs.GetInt("room4") == 0 )
            {
                if ( totalDecorations.Count < 5 )
                {
                    manager.m_inventoryDecoration.addDecoration("DefaultSemiWindow", 3, new Vector3(-99.4f, 10.3f, -11.6f));
                    manager.m_inventoryDecoration.addDecoration("EggPicture", 3, new Vector3(-56.08f, 7.2f, -12f));
                    manager.m_inventoryDecoration.addDecoration("BlueCarpet", 2, new Vector3(-11.41f, 0, -2.4f));
                    manager.m_inventoryDecoration.addDecoration("PatoPicture", 3, new Vector3(-36.39f, 5.37f, -11.8f));
                    manager.m_inventoryDecoration.addDecoration("EllyPicture", 3, new Vector3(-44.4f, 7.4f, -13.19f));
                    SSaveLoad.save();
                }
                PlayerPrefs.SetInt("room4", 1);
            }

            // Reads the list again so defaults added just above are also recreated.
            totalDecorations = manager.m_inventoryDecoration.getAllDecoration();
            for ( int i = 0; i < totalDecorations.Count; i++ )
            {
                // Each decoration is spawned or toggled by its stored type, position and name.
                InstanceIconDecoration(totalDecorations[i].type, totalDecorations[i].position, totalDecorations[i].name);
            }
        }

        // This wiring runs on every Start, including while the decoration tutorial is pending.
        Standard s = FindObjectOfType<Standard>();
        
        if( s != null )
        {
            s.cameraController = FindObjectOfType<CameraController>();
            
            MainScreenCtrl mainscreen = GameObject.Find("Canvas/MainScreen").GetComponent<MainScreenCtrl>();
            
            // The bindings are crossed: hiding the action panel shows the main menu, and showing
            // it hides the main menu.
            s.HideActionPanel = mainscreen.ShowMainMenu;
            s.ShowActionPanel = mainscreen.HideMainMenu;
            
         
            TalkListen t = FindObjectOfType<TalkListen>();
            
            s.EndListenerAction = t.endListen;
            s.PlayAudioListenerAction = t.playAudio; 
            
            Taps tp = FindObjectOfType<Taps>();
            
            s.endTicklesAction = tp.endTickles;
            s.EndHoldAndJumpAction = tp.EndHoldAndJump;
            s.EndShakeHandAction = tp.EndShakeHand;
            s.EndSneezeAction = tp.EndSneeze;
            s.EndPatsOnHeadAction = tp.EndPatsOnHead;
            s.EndPatsOnStomachAction = tp.EndPatsOnStomach;
            s.endFallInFunnyWayAction = tp.endFallInFunnyWay;
            s.endLookAtAction = tp.endLookAt;


            if ( t != null && tp != null )
            {
                t.standard = s;
                tp.standard = s;
                t.standard = s;
                t.AssignStartAction();
                GameObject character = s.gameObject;
                // Only the first active child supplies the Animator; the loop stops there, leaving
                // the Animators unchanged if no child is active.
                for(int i = 0; i < character.transform.childCount; i++)
                {
                    if( character.transform.GetChild(i).gameObject.activeSelf )
                    {
                        t.animator = character.transform.GetChild(i).gameObject.GetComponent<Animator>();
                        tp.animator = character.transform.GetChild(i).gameObject.GetComponent<Animator>();
                        break;
                    }
                }
            } 
        }
    }
    
    /// <summary>
    /// Types 2 and 3 spawn a movable prefab; types 0, 1, 4 and 5 toggle an existing scene object.
    /// </summary>
    void InstanceIconDecoration(int type, Vector3 position, string name)
    {
        if (type == 2 || type == 3)
        {
            // The prefab is loaded from PrefDecorations by name and parented under
            // DecorationObjectsContainer, so the position below is set as a local position.
            GameObject newPrefab = Instantiate(Resources.Load("PrefDecorations/"+name, typeof(GameObject)), GameObject.Find("DecorationObjectsContainer").transform) as GameObject;
            // itemDemoDecoration serves as a template; its ObjDecoration scene, speed and bounds
            // are copied onto the new object.
            GameObject demoOBJ = GameObject.Find("itemDemoDecoration");
            newPrefab.tag = "Decoration";
            newPrefab.transform.localPosition = position;
            // The collider becomes a trigger whose depth is set to 2 while its x and y sizes are
            // kept.
            newPrefab.AddComponent<BoxCollider>();
            newPrefab.GetComponent<BoxCollider>().isTrigger = true;
            newPrefab.GetComponent<BoxCollider>().size = new Vector3(newPrefab.GetComponent<BoxCollider>().size.x, newPrefab.GetComponent<BoxCollider>().size.y, 2);
            // A kinematic Rigidbody without gravity lets the trigger collider raise trigger events
            // without physics moving the object.
            newPrefab.AddComponent<Rigidbody>();
            newPrefab.GetComponent<Rigidbody>().useGravity = false;
            newPrefab.GetComponent<Rigidbody>().isKinematic = true;
            newPrefab.AddComponent<ObjDecoration>();
            newPrefab.GetComponent<ObjDecoration>().Scene = demoOBJ.GetComponent<ObjDecoration>().Scene;
            newPrefab.GetComponent<ObjDecoration>().speed = demoOBJ.GetComponent<ObjDecoration>().speed;
            newPrefab.GetComponent<ObjDecoration>().min_X = demoOBJ.GetComponent<ObjDecoration>().min_X;
            newPrefab.GetComponent<ObjDecoration>().max_X = demoOBJ.GetComponent<ObjDecoration>().max_X;
            newPrefab.GetComponent<ObjDecoration>().min_Z = demoOBJ.GetComponent<ObjDecoration>().min_Z;
            newPrefab.GetComponent<ObjDecoration>().wall_Z = demoOBJ.GetComponent<ObjDecoration>().wall_Z;
            // The copy starts with objectEnabled false; its type is then set to FLOOR for 2 and
            // WALL for 3.
            newPrefab.GetComponent<ObjDecoration>().objectEnabled = false;
            if (type == 2)
            {
                newPrefab.GetComponent<ObjDecoration>().type = "FLOOR";
            }
            else
            {
                newPrefab.GetComponent<ObjDecoration>().type = "WALL";
            }
        }
        else if (type == 0 || type == 1 || type == 4 || type == 5)
        {
            // A dedicated search is used because GameObject.Find does not return inactive objects,
            // and the targets here may be hidden.
            GameObject obj = FindHiddenObjects(name, typeof(GameObject)) as GameObject;
            // Every sibling under the same parent is deactivated, so at most one option in the
            // group stays active; "NoFX" leaves them all off.
            for(int i = 0; i < obj.transform.parent.transform.childCount; i++)
            {
                obj.transform.parent.transform.GetChild(i).gameObject.SetActive(false);
            }
            if (name != "NoFX")
            {
                obj.gameObject.SetActive(true);
            }
        }
    }
    
    Object FindHiddenObjects(string name, System.Type type)
    {
        // FindObjectsOfTypeAll also returns inactive objects and loaded assets; the first exact
        // name match is returned, or null when none matches.
        Object[] objs = Resources.FindObjectsOfTypeAll(type);
        
        foreach (Object obj in objs)
        {
            if(obj.name == name)
            {
                return obj;
            }
        }

        return null;
    }
	
}
