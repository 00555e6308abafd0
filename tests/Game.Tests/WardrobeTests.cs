// Wardrobe: ClothesPanelCtrl with its model of the pet (ClothesPocoyo).
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds the wardrobe panel by hand in a test host and checks what its buttons, arrows and use
/// action do to the save data, the labels, the badges and the shown pet. Wardrobe wires every field
/// the panel reads and stores it in m_Panel. Preview then drives that stored panel, so each test
/// must call Wardrobe before Preview. Save state is set up before Wardrobe, read back after the
/// panel acts, and in one case reloaded from storage. The last test works on an InventoryData
/// alone, with no panel.
/// </summary>
public class WardrobeTests : GameTest
{
    /// <summary>
    /// Set by Wardrobe and used by Preview, so it always points at the panel of the current test.
    /// </summary>
    private ClothesPanelCtrl m_Panel;

    /// <summary>The wardrobe scene (SGameIA.data set, as the launch leaves it): the panel with its labels, boxes, badges, popups, fade and model.</summary>
    private ClothesPanelCtrl Wardrobe()
    {
        // The global data is assigned before the panel is made, so the panel finds the same data
        // the test reads its items from.
        SGameIA.data = Data;
        ClothesPanelCtrl p = Make<ClothesPanelCtrl>("Clothes");
        Transform t = p.transform;
        p.data = Data.clothesData;
        p.Coins = Child(t, "coins").AddComponent<Text>();
        p.Gems = Child(t, "gems").AddComponent<Text>();
        p.ownPosition = Child(t, "own").AddComponent<UIPositionTween>();
        p.clothesBox = Child(t, "clothesBox");
        p.clothesBoxTween = p.clothesBox.AddComponent<UIScaleTween>();
        p.actionBox = Child(t, "actionBox");
        p.newBox = Child(t, "newBox");
        p.clothesLabel = Child(t, "clothesLabel").AddComponent<Text>();
        p.actionLabel = Child(t, "actionLabel").AddComponent<Text>();
        p.actionCoin = Child(t, "actionCoin");
        p.actionGem = Child(t, "actionGem");
        p.leftArrow = Child(t, "left");
        p.rightArrow = Child(t, "right");
        p.disguisesToggle = Child(t, "disguises").AddComponent<Toggle>();
        p.pocoyo = Child(t, "model");
        p.pocoyo.AddComponent<ClothesPocoyo>();
        p.pocoyo_caps = Child(t, "caps");
        // Nine outfit children and nine cap children are made, outfit0 to outfit8 and cap0 to
        // cap8, so that index-based lookups such as GetChild(1) in the tests exist.
        for (int i = 0; i < 9; i++)
        {
            Child(p.pocoyo.transform, "outfit" + i);
            Child(p.pocoyo_caps.transform, "cap" + i);
        }
        p.pocoyo_body = Child(t, "body").AddComponent<SkinnedMeshRenderer>();
        p.pocoyo_legs_L = Child(t, "legL").AddComponent<SkinnedMeshRenderer>();
        p.pocoyo_ass = Child(t, "ass").AddComponent<SkinnedMeshRenderer>();
        p.pocoyo_legs_R = Child(t, "legR").AddComponent<SkinnedMeshRenderer>();
        p.ShirtsNotification = Child(t, "shirtsBadge");
        p.CapsNotification = Child(t, "capsBadge");
        p.PantsNotification = Child(t, "pantsBadge");
        p.DisguisesNotification = Child(t, "disguisesBadge");
        p.popup = Child(t, "popup");
        // The popup templates sit under an inactive object, so they stay hidden until the panel
        // makes its "(Clone)" copies.
        GameObject assets = new GameObject("assets");
        assets.SetActive(false);
        p.popupNotCoins = Child(assets.transform, "popupNotCoins");
        p.popupNotCoins.AddComponent<PopUpMarketGems>();
        p.popupNotGems = Child(assets.transform, "popupNotGems");
        p.popupNotGems.AddComponent<PopUpMarketGems>();
        p.fade = Child(t, "fade", false);
        p.fade.AddComponent<UIColorTween>();
        // Activation comes after every field is assigned, and one host step runs before any test
        // reads the panel's state.
        m_Panel = Activate(p);
        Host.Step();
        return p;
    }

    /// <summary>Opens a category and steps right to the item at that place in it.</summary>
    private void Preview(int category, int place)
    {
        // The category button opens at place 0, so a place of n takes n right-arrow presses; for
        // example, Preview(0, 4) shows the fifth shirt.
        m_Panel.PressButton(category);
        for (int i = 0; i < place; i++)
        {
            m_Panel.PressRightArrow();
        }
    }

    [Fact]
    public void EquippingAnOwnedShirtIsSavedAndShownOnThePet()
    {
        // Owning 2022 beforehand means its use button costs nothing, so actionCoin must stay
        // hidden.
        SGamePackageSave.GetInstance().m_inventory.addShirts(2022);
        ClothesPanelCtrl p = Wardrobe();
        // Before any preview, outfit0 is the shown outfit and outfit1 is hidden.
        Assert.True(p.pocoyo.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(p.pocoyo.transform.GetChild(1).gameObject.activeSelf);

        Preview(0, 1);
        Assert.Equal("tex_body_1", p.pocoyo_body.material.GetTexture("_TextureSample0").name);
        Assert.True(p.actionBox.activeSelf);
        Assert.False(p.actionCoin.activeSelf);
        p.UseThisCloth();
        Assert.Equal(2022, SGamePackageSave.GetInstance().Shirt);
        Assert.False(p.actionBox.activeSelf);

        p.Close();
        Host.StepSeconds(1f);
        Assert.Equal("Assets/Scenes/Main.unity", SceneManager.GetActiveScene().path);

        // The save is reloaded from storage, so the shirt check proves it was written out and not
        // only kept in memory.
        SSaveLoad.load(false);
        Assert.Equal(2022, SGamePackageSave.GetInstance().Shirt);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Worked rows: 200 coins down to 50 means 2022 took 150 coins; 2024 leaves the coins at 200
    /// and the gems end at 30, so it was paid in gems; 2003 takes all 500 coins.
    /// </summary>
    [Theory]
    [InlineData(0, 1, 2022, 200, 50, 50)]
    [InlineData(0, 3, 2024, 200, 200, 30)]
    [InlineData(3, 3, 2003, 500, 0, 50)]
    public void BuyingTakesTheCoinPriceOrElseTheGemPrice(int category, int place, int uid, int coins, int coinsLeft, int gemsLeft)
    {
        SGamePackageSave.GetInstance().m_Coins = coins;
        ClothesPanelCtrl p = Wardrobe();
        Preview(category, place);

        p.UseThisCloth();
        Assert.Equal(coinsLeft, SGamePackageSave.GetInstance().m_Coins);
        Assert.Equal(gemsLeft, SGamePackageSave.GetInstance().m_Gems);
        Assert.Contains(SGamePackageSave.GetInstance().m_inventory.getClothItems(), c => c.IdCloth == uid);
        // Category 3 equips into m_disguise, and the other rows equip into Shirt.
        int worn = category == 3 ? SGamePackageSave.GetInstance().m_disguise : SGamePackageSave.GetInstance().Shirt;
        Assert.Equal(uid, worn);
        Assert.Equal(coinsLeft.ToString(), p.Coins.text);
    }

    [Theory]
    [InlineData(1, 0, 50, false)]
    [InlineData(3, 200, 0, true)]
    public void TooLittleMoneyGivesThePopupThenTheGemsMarket(int place, int coins, int gems, bool toGems)
    {
        SGamePackageSave.GetInstance().m_Coins = coins;
        SGamePackageSave.GetInstance().m_Gems = gems;
        ClothesPanelCtrl p = Wardrobe();
        Preview(0, place);
        // Using the item twice still gives only one popup, which Assert.Single checks below.
        p.UseThisCloth();
        p.UseThisCloth();

        PopUpMarketGems[] popups = p.GetComponentsInChildren<PopUpMarketGems>();
        Assert.Single(popups);
        Assert.Equal(toGems ? "popupNotGems(Clone)" : "popupNotCoins(Clone)", popups[0].name);
        Assert.Equal(coins, SGamePackageSave.GetInstance().m_Coins);
        Assert.Equal(gems, SGamePackageSave.GetInstance().m_Gems);
        // Nothing is charged and the worn shirt stays 2021.
        Assert.Equal(2021, SGamePackageSave.GetInstance().Shirt);

        // Confirming goes to the gems scene, with GotoGems true only when gems were short and the
        // clothes scene recorded as where the player came from.
        popups[0].confirm();
        Host.Step();
        Assert.Equal(toGems, SPermanetVariables.GotoGems);
        Assert.Equal(SPermanetVariables.SceneType.ST_CLOTHES, SPermanetVariables.fromScene);
        Assert.Equal("Assets/Scenes/UIGems.unity", SceneManager.GetActiveScene().path);
    }

    [Fact]
    public void NewBadgeClearsOnceEveryItemOfItsCategoryIsSeen()
    {
        ClothesPanelCtrl p = Wardrobe();
        Assert.True(p.ShirtsNotification.activeSelf);
        Assert.False(SGamePackageSave.GetInstance().needShowNewClothnotification);

        // Reaching the fifth shirt clears the shirts badge while the caps badge stays on.
        Preview(0, 4);
        Assert.True(p.newBox.activeSelf);
        Assert.False(p.ShirtsNotification.activeSelf);
        Assert.True(p.CapsNotification.activeSelf);
        // Stepping back to a shirt already seen hides newBox, and the inventory then reports no
        // new shirts.
        p.PressLeftArrow();
        Assert.False(p.newBox.activeSelf);
        Assert.False(SGamePackageSave.GetInstance().m_inventory.HasNewShirts());
    }

    [Fact]
    public void ClothesGoToTheirTypesListOnceKeepingTheFirstNewFlag()
    {
        SGameIA.data = Data;
        InventoryData inventory = new InventoryData();
        foreach (int uid in new[] { 2022, 2032, 2042, 2001 })
        {
            inventory.addClotheItem(Data.clothesData.GetClothesItemById(uid), true);
        }
        // A repeat add of 2022 with false adds no second entry, and the first entry keeps isNew
        // set to true.
        inventory.addShirts(2022, false);
        // The list comes back as 2001, 2032, 2022, 2042, which is not the order the items were
        // added in.
        Assert.Equal(new[] { 2001, 2032, 2022, 2042 }, inventory.getClothItems().Select(c => c.IdCloth));
        Assert.True(inventory.shirts.Single().isNew);
        Assert.True(inventory.hasDisguise(2001));
        Assert.False(inventory.hasDisguise(2002));
    }
}
