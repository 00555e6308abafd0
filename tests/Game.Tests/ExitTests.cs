/*
 * Tests the main screen's Escape handling during the tutorial. Escape writes gamesave.xml and
 * shows the exit popup over a blocking screen, and ExitApp sets Application.HasQuit. NoExitApp
 * hides both so that a later Escape and ExitApp still quit, and Escape does nothing while the
 * playground gift is showing. The constructor builds one screen per test with an object, Image or
 * Text on each field listed, and PressEscape holds the key for one stepped frame and then releases
 * it for another.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ExitTests : GameTest
{
    private readonly MainScreenCtrl m_Screen;
    private readonly string m_SavePath;

    /// <summary>The main screen as the tutorial run has it, with only the inspector fields its Start and Escape touch.</summary>
    public ExitTests()
    {
        // HasQuit is cleared per test, so each quit assert sees only that test's call.
        Application.HasQuit = false;
        SGameIA.data = Data;
        SPermanetVariables.InTutorialMode = true;
        // This is the file the tests read back to see what Escape wrote, or check for its absence.
        m_SavePath = Path.Combine(SaveDir, "gamesave.xml");
        m_Screen = Make<MainScreenCtrl>("MainScreen");
        Transform t = m_Screen.transform;
        // Both start hidden, and the tests assert they appear together on Escape and hide together
        // on No.
        m_Screen.BlockedScreen = Child(t, "BlockedScreen", false);
        m_Screen.ExitPopup = Child(t, "ExitPopup", false);
        m_Screen.homeNotification = Child(t, "HomeNotification");
        m_Screen.clotheBtnNotification = Child(t, "ClothesNotification");
        m_Screen.StarsCounter = Child(t, "StarsCounter");
        m_Screen.Level = Child(t, "Level").AddComponent<Image>();
        m_Screen.Sleep = Child(t, "Sleep").AddComponent<Image>();
        m_Screen.Hygiene = Child(t, "Hygiene").AddComponent<Image>();
        m_Screen.Hungry = Child(t, "Hungry").AddComponent<Image>();
        m_Screen.Happiness = Child(t, "Happiness").AddComponent<Image>();
        m_Screen.LevelText = Child(t, "LevelText").AddComponent<Text>();
        m_Screen.Coins = Child(t, "Coins").AddComponent<Text>();
        m_Screen.Gems = Child(t, "Gems").AddComponent<Text>();
        m_Screen.TopCoins = Child(t, "TopCoins").AddComponent<Text>();
        m_Screen.TopGems = Child(t, "TopGems").AddComponent<Text>();
        Activate(m_Screen);
        Host.Step();
    }

    private static void PressEscape()
    {
        Input.SetKey(KeyCode.Escape, true);
        Host.Step();
        Input.SetKey(KeyCode.Escape, false);
        Host.Step();
    }

    [Fact]
    public void EscapeSavesShowsTheExitPopupAndYesQuits()
    {
        // A distinctive coin count, so finding it in the written XML proves Escape saved the
        // current game.
        SGamePackageSave.GetInstance().m_Coins = 345;

        PressEscape();

        Assert.True(m_Screen.ExitPopup.activeSelf);
        Assert.True(m_Screen.BlockedScreen.activeSelf);
        Assert.Contains("<m_Coins>345</m_Coins>", File.ReadAllText(m_SavePath));
        Assert.False(Application.HasQuit);
        m_Screen.ExitApp();
        Assert.True(Application.HasQuit);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NoKeepsPlayingAndALaterEscapeStillQuits()
    {
        PressEscape();
        m_Screen.NoExitApp();
        Host.Step();

        Assert.False(m_Screen.ExitPopup.activeSelf);
        Assert.False(m_Screen.BlockedScreen.activeSelf);
        Assert.False(Application.HasQuit);
        PressEscape();
        m_Screen.ExitApp();
        Assert.True(Application.HasQuit);
    }

    [Fact]
    public void EscapeIsIgnoredWhileThePlaygroundGiftShows()
    {
        m_Screen.isPopupGiftPlayGroundShowing = true;

        PressEscape();

        Assert.False(m_Screen.ExitPopup.activeSelf);
        // No file on disk shows that Escape returned before saving, not just before showing the
        // popup.
        Assert.False(File.Exists(m_SavePath));
    }
}
