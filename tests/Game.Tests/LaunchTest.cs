/*
 * Plays the game's start from the first build scene and checks where a new player and a returning
 * player end up. OnSceneLoaded builds the objects each scene would hold: Intro with its microphone
 * dialog, then Main's Game object. It also records every loaded scene name in order. StartIntro
 * must run first in each test, since it hooks that handler, loads scene 0 and steps three frames.
 * One test accepts the microphone and expects the playground tutorial. The other writes a
 * finished-tutorial save and expects its last room.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LaunchTest : GameTest
{
    /// <summary>
    /// Scene names in load order, appended by OnSceneLoaded and compared whole against the expected
    /// sequence.
    /// </summary>
    private readonly List<string> m_Loaded = new List<string>();
    /// <summary>
    /// Null until the Intro scene has loaded, so it is read only after StartIntro.
    /// </summary>
    private UIMicrophoneIntro m_Dialog;

    /// <summary>Unity's part, as the start program plays it: Intro's objects, then Main's Game object.</summary>
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        m_Loaded.Add(scene.name);
        if (scene.name == "Intro")
        {
            Intro intro = Make<Intro>("Intro");
            intro.dataSounds = Resources.Load<SoundsData>("sounds");
            m_Dialog = Make<UIMicrophoneIntro>("MicrophoneDialog");
            intro.microphone = m_Dialog;
            Activate(intro);
        }
        else if (scene.name == "Main")
        {
            Game game = Make<Game>("Game");
            game.data = Data;
            Activate(game);
        }
    }

    private void StartIntro()
    {
        NotificationManager.CancelAll();
        SceneManager.sceneLoaded += OnSceneLoaded;
        // Build index 0 is the Intro scene, as the first assertion of the new-game test expects
        // only "Intro" loaded.
        SceneManager.LoadScene(0);
        Host.Step(3);
    }

    [Fact]
    public void NewGameGoesFromIntroThroughMainToThePlaygroundTutorial()
    {
        StartIntro();
        Assert.True(m_Dialog.gameObject.activeSelf);
        Assert.Equal(new[] { "Intro" }, m_Loaded);

        m_Dialog.acceptMicrophone();
        Host.Step(5);

        Assert.Equal(new[] { "Intro", "Main", "PlayGround" }, m_Loaded);
        Assert.True(SPermanetVariables.isMicrophonePermitted);
        Assert.NotNull(Object.FindObjectOfType<SSoundManager>());
        Assert.NotNull(Object.FindObjectOfType<SFirebaseEvents>());
        // Ids 1 and 3 are the daily gift and the come-back reminder that NotificationsTests checks
        // in detail.
        Assert.Equal(new[] { 1, 3 }, NotificationManager.Scheduled.Select(n => n.Id).ToArray());
        Assert.True(SPermanetVariables.InTutorialMode);
        Assert.Equal(ControllerPlayGround.FOOTBAL, SPermanetVariables.LoadWithPosition);
        Assert.Equal(3, SGamePackageSave.GetInstance().lastRoomLoaded);
        Assert.True(File.Exists(Path.Combine(SaveDir, "gamesave.xml")));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASavedGameWithTheTutorialDoneOpensItsLastRoom()
    {
        SGamePackageSave saved = SGamePackageSave.GetInstance();
        saved.NeedPlayTutorial = false;
        saved.lastRoomLoaded = 2;
        saved.m_Coins = 77;
        // Writes the save to disk, then swaps in an empty instance, so the 77 coins asserted at
        // the end can only come back from the file.
        SSaveLoad.save();
        saved.setSave(new SGamePackageSave());
        // With the stored microphone answer 2, no accept call is made, and the run reaches Kitchen
        // with the microphone not permitted.
        PlayerPrefs.SetInt(UIMicrophoneIntro.MICROPHONE_PREF, 2);

        StartIntro();
        Host.Step(5);

        Assert.Equal(new[] { "Intro", "Main", "Kitchen" }, m_Loaded);
        Assert.False(SPermanetVariables.isMicrophonePermitted);
        Assert.False(SPermanetVariables.InTutorialMode);
        Assert.Equal(77, SGamePackageSave.GetInstance().m_Coins);
        Assert.Empty(Host.Errors);
    }
}
