// Constellations: ConstaletionPanelCtrl with its ConstelationCtrl rows of stars.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ConstellationTests : GameTest
{
    /// <summary>
    /// The only disguise the panel can give. Constellation 0 is wired to report its completion with
    /// this reward index.
    /// </summary>
    private const int Disguise = 2005;

    /// <summary>
    /// The stars scene: the panel and one constellation of two stars saved from ActiveStars[4], its
    /// events wired to the panel as the scene wires them.
    /// </summary>
    private ConstelationCtrl Sky(uint stars, out ConstaletionPanelCtrl panel)
    {
        // Sets the spendable star count that both the badge and the no-star check read.
        SGamePackageSave.GetInstance().m_RemainStarts = stars;
        ConstaletionPanelCtrl p = Make<ConstaletionPanelCtrl>("Stars");
        Transform t = p.transform;
        p.data = Data;
        p.CompletedPopup = Child(t, "completed");
        p.RewardImgPopup = Child(t, "reward").AddComponent<Image>();
        p.NoStarFeedback = Child(t, "noStar", false);
        p.Explosion = Child(t, "explosion").AddComponent<ParticleSystem>();
        p.Glow = Child(t, "glow").AddComponent<ParticleSystem>();
        p.Shine = Child(t, "shine").AddComponent<ParticleSystem>();
        p.Level = Child(t, "level").AddComponent<Image>();
        p.LevelText = Child(t, "levelText").AddComponent<Text>();
        p.StarsCounter = Child(t, "counter");
        p.Stars = Child(p.StarsCounter.transform, "count").AddComponent<Text>();
        p.DisguiseUID = new[] { Disguise };
        p.RewardImg = new[] { new Sprite() };

        ConstelationCtrl c = Child(t, "constellation").AddComponent<ConstelationCtrl>();
        // With offset 4, star i is stored in ActiveStars[4 + i]. The tests read index 4 after star
        // 0 and index 5 after star 1.
        c.StarArrayOffset = 4;
        c.particleSystemObject = Child(c.transform, "particles");
        c.particleSystem = c.particleSystemObject.AddComponent<ParticleSystem>();
        c.Stars = new ConstelationCtrl.Star[2];
        // Each star gets a Toggle. Its interactable flag is how the tests see whether that star
        // can still be opened.
        for (int i = 0; i < 2; i++)
        {
            c.Stars[i].starObject = Child(c.transform, "star" + i);
            c.Stars[i].starObject.AddComponent<Toggle>();
        }
        c.openStart = new UnityEvent();
        c.openNoStar = new UnityEvent();
        c.constelationCompleted = new UnityEvent();
        // The listeners copy the scene's wiring: opening a star updates the badge, a tap without
        // stars shows the feedback, and completion reports constellation 0.
        c.openStart.AddListener(p.StarBadgeUpdate);
        c.openNoStar.AddListener(p.NoStarsFeedBack);
        c.constelationCompleted.AddListener(() => p.ConstelationCompleted(0));
        p.constelations = new[] { c };
        panel = Activate(p);
        // One step after activation lets the panel fill its badge and level bar before the tests
        // read them.
        Host.Step();
        return c;
    }

    [Fact]
    public void OpeningTheLastStarSpendsStarsSavesAndGivesTheDisguise()
    {
        ConstelationCtrl c = Sky(3, out ConstaletionPanelCtrl panel);
        Assert.True(c.Stars[0].starObject.GetComponent<Toggle>().interactable);

        // With 3 stars, opening star 0 spends one. The badge shows 2, and a reload from the save
        // still gives 2 stars left and star 4 open.
        c.OpenStartWithIndex(0);
        Assert.Equal("2", panel.Stars.text);
        Assert.False(panel.CompletedPopup.activeSelf);
        SSaveLoad.load(false);
        Assert.Equal(2u, SGamePackageSave.GetInstance().m_RemainStarts);
        Assert.True(SGamePackageSave.GetInstance().m_inventory.ActiveStars[4]);

        // Opening the second and last star completes the constellation. The popup shows, the
        // disguise is set as the one to load, and it is saved in the inventory marked new.
        c.OpenStartWithIndex(1);
        Assert.True(panel.CompletedPopup.activeSelf);
        Assert.Equal(Disguise, SPermanetVariables.LoadWithDisguiseUID);
        SSaveLoad.load(false);
        Assert.True(SGamePackageSave.GetInstance().m_inventory.ActiveStars[5]);
        Assert.Contains(SGamePackageSave.GetInstance().m_inventory.disguises, d => d.IdCloth == Disguise && d.isNew);

        // Going to clothes records the constellations scene as the origin, and the clothes scene
        // is active after one step.
        panel.GotoClothes();
        Host.Step();
        Assert.Equal(SPermanetVariables.SceneType.ST_CONSTELLATIONS, SPermanetVariables.fromScene);
        Assert.Equal("Assets/Scenes/Clothes.unity", SceneManager.GetActiveScene().path);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WithNoStarsLeftATapOnlyShowsTheNoStarFeedback()
    {
        ConstelationCtrl c = Sky(1, out ConstaletionPanelCtrl panel);
        // Spending the only star leaves none. The remaining star becomes non-interactive and the
        // counter hides.
        c.OpenStartWithIndex(0);
        Assert.False(c.Stars[1].starObject.GetComponent<Toggle>().interactable);
        Assert.False(panel.StarsCounter.activeSelf);

        // A tap anyway only shows the feedback: the star stays closed and unsaved, and nothing
        // completes.
        c.OpenStartWithIndex(1);
        Assert.True(panel.NoStarFeedback.activeSelf);
        Assert.False(c.Stars[1].isOpen);
        Assert.False(SGamePackageSave.GetInstance().m_inventory.ActiveStars[5]);
        Assert.False(panel.CompletedPopup.activeSelf);
    }

    [Theory]
    [InlineData(3u, "3")]
    [InlineData(12u, "!")]
    public void StarBadgeShowsOneDigitOrAMark(uint stars, string shown)
    {
        // Up to one digit the badge shows the count itself, so 3 shows as 3. The count 12 needs
        // two digits and is shown as a mark instead.
        Sky(stars, out ConstaletionPanelCtrl panel);
        Assert.True(panel.StarsCounter.activeSelf);
        Assert.Equal(shown, panel.Stars.text);
    }

    [Theory]
    [InlineData(1u, 45u, 0.5f)]
    [InlineData(12u, 45u, 0f)]
    public void LevelBarFillsWithTheShareOfTheNextLevelsXp(uint level, uint xp, float fill)
    {
        SGamePackageSave.GetInstance().m_Level = level;
        SGamePackageSave.GetInstance().m_LevelPoints = xp;
        // At level 1, 45 xp fills half the bar, so 45 is half of what that level needs. At level
        // 12 the same xp leaves the bar empty.
        Sky(0, out ConstaletionPanelCtrl panel);
        Assert.Equal(fill, panel.Level.fillAmount, 3);
        Assert.Equal(level.ToString(), panel.LevelText.text);
    }
}
