// Food market: MarketCtrl with its category panels (MarketPanelCtrl) and rows (MarketElementCtrl).
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class FoodMarketTests : GameTest
{
    /// <summary>The market scene: the controller, its seven panels, the fruit panel's list and a row prefab.</summary>
    private MarketCtrl Market(out Transform list)
    {
        // Only the fruit panel gets a MarketPanelCtrl, list and row prefab, so fruit is the one
        // category these tests can open.
        MarketCtrl market = Make<MarketCtrl>("Market");
        market.data = Data.foodDataItem;
        market.Coins = Child(market.transform, "coins").AddComponent<Text>();
        market.Gems = Child(market.transform, "gems").AddComponent<Text>();
        market.LeftArrow = Child(market.transform, "left");
        market.MarketPanel = Child(market.transform, "menu");
        market.CakePanel = Child(market.transform, "cake");
        market.MeatPanel = Child(market.transform, "meat");
        market.FishPanel = Child(market.transform, "fish");
        market.DrinksPanel = Child(market.transform, "drinks");
        market.BakeryPanel = Child(market.transform, "bakery");
        market.FruitPanel = Child(market.transform, "fruit");
        GameObject scroll = Child(market.FruitPanel.transform, "scroll");
        scroll.AddComponent<ScrollRect>();
        list = Child(scroll.transform, "list").transform;
        MarketPanelCtrl panel = market.FruitPanel.AddComponent<MarketPanelCtrl>();
        panel.MarketTypeIndex = (int)FoodDataItem.FoodType.MT_FRUIT;
        panel.ListContainer = list.gameObject;
        // The prefab and the popup sit under an inactive holder. Children of an inactive object
        // stay inactive in the hierarchy, so the prefab row's own components never wake.
        GameObject assets = new GameObject("assets");
        assets.SetActive(false);
        panel.ListElementPrefab = Row(assets.transform).gameObject;
        market.popupNotCoins = Child(assets.transform, "popupNotCoins");
        market.popupNotCoins.AddComponent<PopUpMarketGems>();
        return Activate(market);
    }

    private static MarketElementCtrl Row(Transform parent)
    {
        // A row with an icon, three texts, a buy button, a feedback tween, and a locked cover and
        // a padlock that each have a Text child.
        GameObject go = Child(parent, "row");
        MarketElementCtrl row = go.AddComponent<MarketElementCtrl>();
        row.Icon = go.AddComponent<Image>();
        row.Name = Child(go.transform, "name").AddComponent<Text>();
        row.Description = Child(go.transform, "description").AddComponent<Text>();
        row.Price = Child(go.transform, "price").AddComponent<Text>();
        row.Buy = Child(go.transform, "buy").AddComponent<Button>();
        row.feedback = Child(go.transform, "feedback");
        row.feedback.AddComponent<Image>();
        row.feedback.AddComponent<UIPositionTween>();
        row.UnSelectableButton = Child(go.transform, "locked");
        row.UnSelectableButton.AddComponent<UIColorTween>();
        Child(row.UnSelectableButton.transform, "text").AddComponent<Text>();
        row.Padlock = Child(go.transform, "padlock");
        row.Padlock.AddComponent<UIColorTween>();
        Child(row.Padlock.transform, "text").AddComponent<Text>();
        return row;
    }

    private MarketElementCtrl OpenFruitsAndPick(MarketCtrl market, Transform list, int uid)
    {
        // One step to start the market, then FruitButton, then two steps for the list to fill.
        // First throws if no row has ItemIndexInData equal to uid.
        Host.Step();
        market.FruitButton();
        Host.Step(2);
        return list.GetComponentsInChildren<MarketElementCtrl>().First(r => r.ItemIndexInData == uid);
    }

    [Fact]
    public void BuyingFoodWithCoinsAddsItAndCloseSavesAndLoadsMain()
    {
        MarketCtrl market = Market(out Transform list);
        MarketElementCtrl row = OpenFruitsAndPick(market, list, 1);
        // The list holds one row per fruit in the food data.
        Assert.Equal(Data.foodDataItem.food.Count(f => f.type == FoodDataItem.FoodType.MT_FRUIT), list.childCount);

        row.OnBuy();
        Assert.True(row.feedback.activeSelf);
        // The test expects 190 coins after one purchase from a new save, both in the save and in
        // the header text. The fridge must hold one unit of food 1.
        Assert.Equal(190, SGamePackageSave.GetInstance().m_Coins);
        Assert.Equal("190", market.Coins.text);
        Assert.Contains(SGamePackageSave.GetInstance().m_inventory.fridge, f => f.IdFood == 1 && f.Amount == 1);

        // Close loads Main, and reloading from disk still gives 190, so the purchase was written
        // before the scene changed.
        market.Close();
        Host.Step();
        Assert.Equal("Assets/Scenes/Main.unity", SceneManager.GetActiveScene().path);
        SSaveLoad.load(false);
        Assert.Equal(190, SGamePackageSave.GetInstance().m_Coins);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TooFewCoinsGivesOnePopupThenTheGemsMarket()
    {
        // With 5 coins food 1 cannot be bought. Two presses must still produce a single popup and
        // no feedback.
        SGamePackageSave.GetInstance().m_Coins = 5;
        MarketCtrl market = Market(out Transform list);
        MarketElementCtrl row = OpenFruitsAndPick(market, list, 1);

        row.OnBuy();
        row.OnBuy();
        Assert.False(row.feedback.activeSelf);
        PopUpMarketGems[] popups = market.GetComponentsInChildren<PopUpMarketGems>();
        Assert.Single(popups);
        Assert.Equal(5, SGamePackageSave.GetInstance().m_Coins);
        Assert.DoesNotContain(SGamePackageSave.GetInstance().m_inventory.fridge, f => f.IdFood == 1);

        // Confirming the popup loads the gems scene with fromScene set to ST_MARKET and GotoGems
        // false, and the save file exists afterwards.
        popups[0].confirm();
        Host.Step();
        Assert.Equal(SPermanetVariables.SceneType.ST_MARKET, SPermanetVariables.fromScene);
        Assert.False(SPermanetVariables.GotoGems);
        Assert.Equal("Assets/Scenes/UIGems.unity", SceneManager.GetActiveScene().path);
        Assert.True(File.Exists(Path.Combine(SaveDir, "gamesave.xml")));
    }

    [Theory]
    [InlineData(2u, 3, true)]
    [InlineData(3u, 3, false)]
    public void FoodAboveThePlayersLevelIsLocked(uint playerLevel, int foodLevel, bool locked)
    {
        // Player level 2 with food level 3 shows the locked cover, while equal levels of 3 leave
        // it hidden. level is set before the step, so the row reads it when that frame runs.
        SGamePackageSave.GetInstance().m_Level = playerLevel;
        GameObject holder = new GameObject("list");
        MarketElementCtrl row = Row(holder.transform);
        row.level = foodLevel;
        Host.Step();
        Assert.Equal(locked, row.UnSelectableButton.activeSelf);
    }

    [Fact]
    public void FridgeCountsUnitsPerFoodAndDropsEmptyEntries()
    {
        InventoryData inventory = new InventoryData();
        // Two adds of 7 make one entry of amount 2, which stays ahead of 8's entry of amount 1.
        inventory.addFood(7);
        inventory.addFood(7);
        inventory.addFood(8);
        Assert.Equal(new[] { 2, 1 }, inventory.fridge.Select(f => f.Amount));

        // Removing one unit of 7 lowers its amount to 1, and removing 8's only unit drops that
        // entry entirely.
        inventory.removeFood(7);
        Assert.Equal(1, inventory.fridge[0].Amount);
        inventory.removeFood(8);
        Assert.DoesNotContain(inventory.fridge, f => f.IdFood == 8);
        // This brings 7 back to 2 units. removeFood(7, true) clears both in one call, and removing
        // an id that is absent throws nothing, leaving the fridge empty.
        inventory.addFood(7);
        inventory.removeFood(7, true);
        inventory.removeFood(99);
        Assert.Empty(inventory.fridge);
    }
}
