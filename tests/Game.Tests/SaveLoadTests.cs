/*
 * Puts a game through a save-and-load round trip and checks that it comes back the same, then
 * checks that a missing or unreadable save file gives a new game. SSaveLoad.save writes the
 * instance that SGamePackageSave.GetInstance returns. SSaveLoad.load(true) then replaces that
 * instance with what it read, and it raises loadFinish even when it falls back to a new game. Each
 * test reads the instance again after loading rather than keeping the old reference.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveLoadTests : GameTest
{
    [Fact]
    public void SaveThenLoadGivesBackTheSameGame()
    {
        SGamePackageSave game = SGamePackageSave.GetInstance();
        game.m_Coins = 321;
        game.m_Gems = 7;
        game.m_hungry = 12;
        game.m_LevelPoints = 40;
        game.m_inventory.addFood(36);
        game.m_inventory.addFood(5);
        game.m_inventory.addCaps(2022);
        game.m_inventory.ActiveStars[3] = true;
        // lastRoomLoaded decides which room list addDecoration fills: 2 is the kitchen and 4 is
        // the bedroom, as the checks below show.
        game.lastRoomLoaded = 2;
        game.m_inventoryDecoration.addDecoration("plant", 1, new Vector3(1.23456f, 2f, 0f));
        game.lastRoomLoaded = 4;
        game.m_inventoryDecoration.addDecoration("lamp", 2, new Vector3(-3f, 0.5f, 0f));
        int saved = 0;
        int loaded = 0;
        SSaveLoad.saveFinish += () => saved++;
        SSaveLoad.loadFinish += () => loaded++;

        SSaveLoad.save();
        // A fresh game replaces the current instance, so what load reads back cannot be the saved
        // object.
        new SGamePackageSave().setSave(new SGamePackageSave());
        SSaveLoad.load(true);

        SGamePackageSave back = SGamePackageSave.GetInstance();
        Assert.Equal((1, 1), (saved, loaded));
        Assert.NotSame(game, back);
        Assert.Equal((321, 7, 12, 40u, 4), (back.m_Coins, back.m_Gems, back.m_hungry, back.m_LevelPoints, back.lastRoomLoaded));
        Assert.Equal(2, back.m_inventory.fridge.Find(f => f.IdFood == 36).Amount);
        Assert.Equal(1, back.m_inventory.fridge.Find(f => f.IdFood == 5).Amount);
        Assert.Equal(2022, Assert.Single(back.m_inventory.caps).IdCloth);
        Assert.Equal(30, back.m_inventory.ActiveStars.Count);
        Assert.True(back.m_inventory.ActiveStars[3]);
        InventoryDecorationData deco = back.m_inventoryDecoration;
        // Positions come back rounded to three decimals: 1.23456 becomes 1.235.
        Assert.Equal(new Vector3(1.235f, 2f, 0f), Assert.Single(deco.kitchenDecorationList).position);
        Assert.Equal("lamp", Assert.Single(deco.roomDecorationList).name);
        Assert.Empty(deco.bathDecorationList);
        // The room lists are linked again: a decoration added in the bedroom lands in its list.
        deco.addDecoration("rug", 3, Vector3.zero);
        Assert.Equal(2, deco.roomDecorationList.Count);
        // The decoration list at index 2 is the playground's own list, not a copy of it.
        Assert.Same(deco.playgroundDecorationList, deco.decorationList[2]);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("<SGamePackageSave><m_Coins>broken")]
    public void MissingOrUnreadableFileGivesANewGame(string fileText)
    {
        if (fileText != null)
        {
            // The file is written as gamesave.xml under SaveDir, where load reads it.
            File.WriteAllText(Path.Combine(SaveDir, "gamesave.xml"), fileText);
        }
        SGamePackageSave.GetInstance().m_Coins = 999;
        bool loaded = false;
        SSaveLoad.loadFinish += () => loaded = true;

        SSaveLoad.load(true);

        SGamePackageSave game = SGamePackageSave.GetInstance();
        Assert.True(loaded);
        // A new game starts with 200 coins, 50 gems, the tutorial on, and one food, id 36, in the
        // fridge.
        Assert.Equal((200, 50, true), (game.m_Coins, game.m_Gems, game.NeedPlayTutorial));
        Assert.Equal(36, Assert.Single(game.m_inventory.fridge).IdFood);
    }
}
