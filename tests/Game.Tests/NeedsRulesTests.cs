// The rules the main screen rests on: SGameIA's rule grammar, food bands and offline loss, and the
// contents of BoxGift's boxes.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class NeedsRulesTests : GameTest
{
    private void InitIA()
    {
        SGameIA.init(Data, Activate(Make<UICloserValues>("Runner")));
    }

    /// <summary>"n" adds once, "n@a:cond" only while cond holds, "n/t" every t s, "n/fT" after 60 s then
    /// each wait times f; stopping the action ends its timer.</summary>
    [Theory]
    [InlineData("7", 50, 7)]
    [InlineData("3@1:humor > 50", 60, 3)]
    [InlineData("3@1:humor > 50", 50, 0)]
    [InlineData("-5/30", 50, -15)]
    [InlineData("-5/0.5T", 50, -10)]
    public void ActionRuleGrammar(string rule, int humor, int change)
    {
        Data.actionsData.actions.RemoveAll(a => a.actionName == SGameIA.CONNECTION);
        Data.actionsData.actions.Add(new ActionsData.ActionItem { actionName = "Test", sleepRule = rule, hygieneRule = "", hungryRule = "", happinessRule = "" });
        SGamePackageSave.GetInstance().m_humor = humor;
        InitIA();

        SGameIA.recalculateIAWithAction("Test");
        Host.StepSeconds(95);
        SGameIA.recalculateIAWithAction("Test", false);
        Host.StepSeconds(95);

        Assert.Equal(80 + change, SGamePackageSave.GetInstance().m_sleep);
        Assert.Empty(Host.Errors);
    }

    /// <summary>A timed rule started twice, or held by two items of the action, ends with the action's stop.</summary>
    [Theory]
    [InlineData(1, 2)]
    [InlineData(2, 1)]
    public void TimedRuleEndsWithItsStop(int items, int starts)
    {
        Data.actionsData.actions.RemoveAll(a => a.actionName == SGameIA.CONNECTION);
        Data.actionsData.actions.AddRange(Enumerable.Repeat(new ActionsData.ActionItem { actionName = "Test", sleepRule = "-5/30", hygieneRule = "", hungryRule = "", happinessRule = "" }, items));
        InitIA();
        for (int i = 0; i < starts; i++)
        {
            SGameIA.recalculateIAWithAction("Test");
        }
        Host.StepSeconds(35);
        SGameIA.recalculateIAWithAction("Test", false);
        int stopped = SGamePackageSave.GetInstance().m_sleep;
        Host.StepSeconds(95);

        Assert.Equal(stopped, SGamePackageSave.GetInstance().m_sleep);
    }

    /// <summary>Food 0 gives activity +3 below 35, +2 from 35 to 65, +1 above 65.</summary>
    [Theory]
    [InlineData(34, 37)]
    [InlineData(35, 37)]
    [InlineData(66, 67)]
    public void FoodActivityBands(int activity, int after)
    {
        SGamePackageSave.GetInstance().m_activity = activity;
        SGameIA.data = Data;

        SGameIA.recalculateIAWithFood(0);

        Assert.Equal(after, SGamePackageSave.GetInstance().m_activity);
        Assert.Equal(95, SGamePackageSave.GetInstance().m_hungry);
    }

    /// <summary>Time away (cleanness 70, health, humor and activity 50) lowers hygiene, hunger and
    /// happiness and raises sleep by band; past the band's limit they are set to 20 (sleep to 100).</summary>
    [Theory]
    [InlineData(45, 58, 65, 65, 95)]
    [InlineData(600, 20, 20, 20, 100)]
    public void OfflineLossOnInit(int minutes, int hygiene, int hungry, int happiness, int sleep)
    {
        SGamePackageSave save = SGamePackageSave.GetInstance();
        save.m_cleanness = 70;
        save.m_lastDateConnection = DateTime.Now.AddMinutes(-minutes - 0.5).ToString();

        InitIA();

        Assert.Equal(new[] { hygiene, hungry, happiness, sleep }, new[] { save.m_hygiene, save.m_hungry, save.m_happiness, save.m_sleep });
    }

    /// <summary>The market's big box never gives a cloth the player owns: with all reward clothes owned
    /// but one, its items are that one or none (-1).</summary>
    [Theory]
    [InlineData(2022)]
    public void BigBoxGivesOnlyClothesNotOwned(int notOwned)
    {
        ClothesData clothes = Data.clothesData;
        foreach (ClothesData.ClothesItem item in clothes.clothes.Where(c => c.elegibleForReward && c.UID != notOwned))
        {
            SGamePackageSave.GetInstance().m_inventory.addClotheItem(item, false);
        }
        for (int seed = 0; seed < 30; seed++)
        {
            UnityEngine.Random.InitState(seed);
            BoxGift.bigBox box = new BoxGift().getBigBox(ref clothes);
            Assert.Contains((box.coins, box.gems), new[] { (100, 10), (50, 20) });
            Assert.Contains(box.item1, new[] { notOwned, -1 });
            Assert.Contains(box.item2, new[] { notOwned, -1 });
        }
    }
}
