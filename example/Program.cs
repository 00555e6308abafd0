// The start: does Unity's part for the first scene and no more. It builds the Intro scene's objects,
// answers the microphone dialog as a player would, steps frames, builds Main's Game object when Main
// loads, and stops once the first room scene has loaded. The game's own classes do the rest.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    private static bool s_RoomLoaded;

    public static int Main(string[] args)
    {
        string saveDir = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save");
        Directory.CreateDirectory(saveDir);
        Host.Reset();
        Application.persistentDataPath = Path.GetFullPath(saveDir);
        Host.BuildScenes.AddRange(new[]
        {
            "Assets/Scenes/Intro.unity",
            "Assets/Scenes/Bath.unity",
            "Assets/Scenes/Kitchen.unity",
            "Assets/Scenes/PlayGround.unity",
            "Assets/Scenes/Room.unity",
            "Assets/Scenes/Main.unity",
        });
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene(0);

        for (int frame = 0; frame < 2000 && !s_RoomLoaded; frame++)
        {
            Host.Step();
        }
        Host.Step(5);
        Console.WriteLine(s_RoomLoaded ? "First room loaded; save folder: " + Application.persistentDataPath : "No room loaded.");
        return s_RoomLoaded ? 0 : 1;
    }

    private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Intro")
        {
            BuildIntro();
        }
        else if (scene.name == "Main")
        {
            GameObject root = new GameObject("Game");
            root.SetActive(false);
            Game game = root.AddComponent<Game>();
            game.data = Resources.Load<ParametersDataGame>("data");
            root.SetActive(true);
        }
        else if (scene.buildIndex >= 1 && scene.buildIndex <= 4)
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
        dialog.SetActive(false);
        intro.microphone = dialog.AddComponent<UIMicrophoneIntro>();
        root.SetActive(true);
    }
}
