// The start: does Unity's part for the first scene and no more. It builds the Intro scene's objects,
// answers the microphone dialog as a player would, steps frames, builds Main's Game object when Main
// loads, and stops once the first room scene has loaded. The game's own classes do the rest.
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Drives the game headless from the first scene until a room loads, using a save folder from the
/// first argument. Each loaded scene is logged to the path, Intro and Main get their root objects
/// built, and a room scene ends the frame loop. While the microphone dialog's Accept button is
/// active the loop clicks it every frame. The exit code is 0 if a room loaded and 1 if not.
/// </summary>
public static class Program
{
    private static bool s_RoomLoaded;
    private static Button s_AcceptButton;
    private static readonly List<string> s_Path = new List<string>();

    public static int Main(string[] args)
    {
        // Without an argument, the save folder is "save" under the current directory.
        string saveDir = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save");
        Directory.CreateDirectory(saveDir);
        Host.Reset();
        Application.persistentDataPath = Path.GetFullPath(saveDir);
        // Build indices follow this order: Intro 0, Bath 1, Kitchen 2, PlayGround 3, Room 4, Main
        // 5, so indices 1 to 4 line up with RoomID.
        Host.BuildScenes.AddRange(new[]
        {
            "Assets/Scenes/Intro.unity",
            "Assets/Scenes/Bath.unity",
            "Assets/Scenes/Kitchen.unity",
            "Assets/Scenes/PlayGround.unity",
            "Assets/Scenes/Room.unity",
            "Assets/Scenes/Main.unity",
        });
        // Subscribed before LoadScene(0) so that the Intro load itself is seen.
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene(0);

        // At most 2000 frames; if no room loads in that time, Main returns 1.
        for (int frame = 0; frame < 2000 && !s_RoomLoaded; frame++)
        {
            Host.Step();
            // The player answers the microphone dialog while it is on screen.
            if (s_AcceptButton != null && s_AcceptButton.gameObject.activeInHierarchy)
            {
                Console.WriteLine("Microphone dialog: accepted");
                s_AcceptButton.OnPointerClick(null);
            }
        }
        Host.Step(5);
        Console.WriteLine("Path: " + string.Join(" -> ", s_Path));
        Console.WriteLine(s_RoomLoaded ? "First room loaded; save folder: " + Application.persistentDataPath : "No room loaded.");
        return s_RoomLoaded ? 0 : 1;
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // A room is labelled with its index, e.g. Kitchen gives "room 2 (Kitchen)"; any other
        // scene is logged by name.
        s_Path.Add(scene.buildIndex >= (int)RoomID.RI_BATHROOM && scene.buildIndex <= (int)RoomID.RI_LIVINGROOM ? "room " + scene.buildIndex + " (" + scene.name + ")" : scene.name);
        if (scene.name == "Intro")
        {
            BuildIntro();
        }
        else if (scene.name == "Main")
        {
            GameObject root = new GameObject("Game");
            // The object stays inactive until data is set, so Game's Awake and OnEnable see it.
            root.SetActive(false);
            Game game = root.AddComponent<Game>();
            game.data = Resources.Load<ParametersDataGame>("data");
            root.SetActive(true);
        }
        else if (scene.buildIndex >= (int)RoomID.RI_BATHROOM && scene.buildIndex <= (int)RoomID.RI_LIVINGROOM)
        {
            s_RoomLoaded = true;
        }
    }

    private static void BuildIntro()
    {
        GameObject root = new GameObject("Intro");
        root.SetActive(false);
        Intro intro = root.AddComponent<Intro>();
        intro.dataSounds = Resources.Load<SoundsData>("sounds");
        GameObject dialog = new GameObject("MicrophoneDialog");
        // The dialog starts inactive, so Main's loop clicks Accept only once something activates
        // it.
        dialog.SetActive(false);
        intro.microphone = dialog.AddComponent<UIMicrophoneIntro>();
        GameObject accept = new GameObject("Accept", typeof(Button));
        accept.transform.SetParent(dialog.transform, false);
        s_AcceptButton = accept.GetComponent<Button>();
        s_AcceptButton.onClick.AddListener(intro.microphone.acceptMicrophone);
        root.SetActive(true);
    }
}
