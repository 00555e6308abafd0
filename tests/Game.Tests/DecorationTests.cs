// Decoration: DecorationUI, DecorationPanelCrtl, DecorationItemInfo, ObjDecoration, InventoryDecorationData
// and RootLevelLinker, in the playground (room 3) or the bathroom (room 1).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DecorationTests : GameTest, IDisposable
{
    /// <summary>
    /// Both are set by MainScene: the activated decoration UI, and the scroll rect's content, where
    /// the items of the chosen tab are listed.
    /// </summary>
    private DecorationUI m_Ui;
    private Transform m_Items;

    /// <summary>
    /// xUnit builds a new instance for each test. Every test therefore starts with the game data
    /// set, the decoration tutorial skipped, and room 3, the playground, as the last room loaded.
    /// </summary>
    public DecorationTests()
    {
        SGameIA.data = Data;
        SGamePackageSave.GetInstance().NeedPlayDecorationTutorial = false;
        SGamePackageSave.GetInstance().lastRoomLoaded = 3;
    }

    /// <summary>
    /// A room scene's part: the container for placed items, the template they copy, the stage, a group of
    /// fixed items and, when asked, the linker.
    /// </summary>
    private static void RoomScene(bool linker)
    {
        // Placed items are counted as children of DecorationObjectsContainer. The demo item holds
        // the stage, the x bounds and a wall depth of 5.
        GameObject stage = new GameObject("Stage");
        stage.tag = "stage";
        Child(stage.transform, "DecorationObjectsContainer");
        ObjDecoration demo = Child(stage.transform, "itemDemoDecoration").AddComponent<ObjDecoration>();
        demo.enabled = false;
        demo.Scene = stage;
        demo.min_X = Child(stage.transform, "min").transform;
        demo.max_X = Child(stage.transform, "max").transform;
        demo.wall_Z = 5f;
        // The toilets group starts with StandardToilet on and WoodToilet off; a saved rename swaps
        // the two. The effects group starts with only NoFX on.
        GameObject group = Child(stage.transform, "toilets");
        Child(group.transform, "StandardToilet");
        Child(group.transform, "WoodToilet", false);
        GameObject effects = Child(stage.transform, "effects");
        Child(effects.transform, "NoFX");
        Child(effects.transform, "RainFX", false);
        Child(effects.transform, "SnowFX", false);
        // Only the tests that load a room scene pass true. They need the linker to put the saved
        // items and choices back, while tests that build the scene in place do without it.
        if (linker)
        {
            Child(stage.transform, "linker").AddComponent<RootLevelLinker>();
        }
    }

    /// <summary>
    /// Resets the orientation before the base cleanup, so a change made during one test does not
    /// reach the next.
    /// </summary>
    void IDisposable.Dispose()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        Dispose();
    }

    private static Text Label(Transform parent, string name)
    {
        return Child(parent, name).AddComponent<Text>();
    }

    /// <summary>The main scene's part: the main screen, the pet, its taps and the decoration panel with its catalogue.</summary>
    private void MainScene()
    {
        // Builds the main screen with its tweens, an empty notification panel, and the coin and
        // gem labels. The tests read Coins to see a price paid.
        MainScreenCtrl main = Make<MainScreenCtrl>("MainScreen");
        Transform mt = main.transform;
        main.topShopButton = Child(mt, "shop").AddComponent<Button>();
        main.LeftMenuTween = Child(mt, "leftMenu").AddComponent<UIRotationTween>();
        main.RigthMenuTween = Child(mt, "rightMenu").AddComponent<UIRotationTween>();
        main.HomeSpriteTween = Child(mt, "homeSprite").AddComponent<UISpriteTween>();
        main.LeftPositionTween = Child(mt, "left").AddComponent<UIPositionTween>();
        main.RightPositionTween = Child(mt, "right").AddComponent<UIPositionTween>();
        main.StarPositionTween = Child(mt, "star").AddComponent<UIPositionTween>();
        main.HomePositionTween = Child(mt, "home").AddComponent<UIPositionTween>();
        main.TopPositionTween = Child(mt, "top").AddComponent<UIPositionTween>();
        ManagerNotificationPanel badges = Make<ManagerNotificationPanel>("badges", mt);
        badges.notifications = new ManagerNotificationPanel.notificationsData[0];
        main.MainNotification = badges.gameObject;
        main.microphone = Child(mt, "microphone").AddComponent<UIMicrophoneMain>();
        main.microphone.button = Child(main.microphone.transform, "button");
        main.Coins = Label(mt, "coins");
        main.Gems = Label(mt, "gems");
        main.TopCoins = Label(mt, "topCoins");
        main.TopGems = Label(mt, "topGems");

        // The pet is a plain object with Standard and Taps disabled. Once the decoration screen is
        // open, the buy test expects the pet to be gone.
        GameObject pet = new GameObject("pref_CH_Standard");
        Standard standard = pet.AddComponent<Standard>();
        standard.enabled = false;
        standard.backGround = Child(pet.transform, "background");
        standard.min = Child(pet.transform, "min").transform;
        standard.max = Child(pet.transform, "max").transform;
        Taps taps = pet.AddComponent<Taps>();
        taps.enabled = false;
        taps.animator = pet.AddComponent<Animator>();

        DecorationUI ui = Make<DecorationUI>("Decoration");
        Transform t = ui.transform;
        ui.gameObject.AddComponent<UIPositionTween>();
        ui.mainCanvas = main;
        ui.mainScreenCtrl = main;
        main.decoration = ui;
        ui.closeButton = Child(t, "close").AddComponent<UIPositionTween>();
        // Six tab objects. changeDecoration picks the catalogue by a DecorationData.DecorationType
        // value.
        ui.buttonList = Enumerable.Range(0, 6).Select(i => Child(t, "tab" + i)).ToArray();
        ui.boundingDecoration = Child(t, "bounding");
        ui.boundingDecoration.AddComponent<Image>();
        ui.scrollbar = Child(t, "scroll").AddComponent<ScrollRect>();
        Child(ui.scrollbar.transform, "viewport");
        Child(ui.scrollbar.transform, "content");
        ui.octopusDown = Child(t, "octopusDown", false);
        ui.octopusDown.AddComponent<Image>();
        ui.octopusUp = Child(t, "octopusUp", false);
        ui.octopusUp.AddComponent<Image>();
        ui.PopupConfirmationBuy = Child(t, "popupBuy", false);
        GameObject window = Child(ui.PopupConfirmationBuy.transform, "window");
        window.AddComponent<CanvasGroup>();
        window.AddComponent<UIScaleTween>();
        // Fading the buy window from 1 to 0 ends in HidePopupConfirmationToBuy, which is how the
        // popup closes after a purchase.
        UIAlphaTween fadeOut = window.AddComponent<UIAlphaTween>();
        fadeOut.From = 1f;
        fadeOut.To = 0f;
        fadeOut.OnCompleted.AddListener(ui.HidePopupConfirmationToBuy);
        ui.PopupConfirmationBuyItemText = Label(t, "buyItem");
        ui.PopupConfirmatinBuyText = Label(t, "buyText");
        ui.PopupConfirmationBuyIcon = Child(t, "buyIcon").AddComponent<Image>();
        ui.iconCoins = Child(t, "iconCoins");
        ui.iconGems = Child(t, "iconGems");
        ui.labelPrice = Label(t, "price");
        ui.tabs = Child(t, "tabs");
        ui.canvas = Child(t, "canvas").AddComponent<Canvas>();
        ui.arrow = Child(t, "arrow");
        ui.tutorialText1 = Label(t, "t1");
        ui.tutorialText2 = Label(t, "t2");
        ui.tutorialText3 = Label(t, "t3");
        ui.tutorialText4 = Label(t, "t4");
        ui.tutorialText5 = Label(t, "t5");
        ui.tutorialText6 = Label(t, "t6");
        ui.tutorialText7 = Label(t, "t7");
        ui.tutorialText8 = Label(t, "t8");
        ui.tutorialCheck = Label(t, "check");

        // The list fills the scroll content from Data.decorationData. The entries found there
        // carry a DecorationItemInfo, as this template does.
        DecorationPanelCrtl list = Child(t, "list").AddComponent<DecorationPanelCrtl>();
        list.parent = ui;
        list.scrollRect = ui.scrollbar;
        list.decorationData = Data.decorationData;
        list.nameDecoration = Child(t, "name", false);
        list.nameDecoration.AddComponent<UIColorTween>();
        Label(list.nameDecoration.transform, "label");
        // The templates sit under an inactive object, so they stay hidden. Copies of the market
        // popups appear under the UI with (Clone) in their names.
        GameObject assets = new GameObject("assets");
        assets.SetActive(false);
        list.objDecoration = Child(assets.transform, "item");
        list.objDecoration.AddComponent<Image>();
        list.objDecoration.AddComponent<UIScaleTween>();
        list.objDecoration.AddComponent<DecorationItemInfo>();
        // The lock is the item's first child and holds coin and gem icons and a price. Once the
        // item is bought, the lock is turned off.
        GameObject locked = Child(list.objDecoration.transform, "lock");
        Child(locked.transform, "coin");
        Child(locked.transform, "gem");
        Label(locked.transform, "price");
        ui.popupNotCoins = Child(assets.transform, "popupNotCoins");
        ui.popupNotCoins.AddComponent<PopUpMarketGems>();
        ui.popupNotGems = Child(assets.transform, "popupNotGems");
        ui.popupNotGems.AddComponent<PopUpMarketGems>();
        ui.list = list;
        m_Ui = Activate(ui);
        // Child 1 of the scroll is the content, because the viewport was added first.
        m_Items = ui.scrollbar.transform.GetChild(1);
    }

    private DecorationItemInfo Item(string name)
    {
        // Single fails the test when no item carries the name, or when more than one does.
        return m_Items.GetComponentsInChildren<DecorationItemInfo>().Single(i => i.nameDecoration == name);
    }

    /// <summary>The finger goes to a screen point and presses (true) or lifts (false).</summary>
    private static void Finger(float x, float y, bool down)
    {
        // Sets the test input's pointer position and the state of button 0, which the dragging
        // code reads.
        Input.SetMousePosition(new Vector3(x, y, 0f));
        Input.SetMouseButton(0, down);
    }

    private new static InventoryDecorationData.DecorationInfo Saved()
    {
        // Hides the base Saved: it reloads the save and returns the one playground entry. Single
        // also fails when there are no entries or several.
        SSaveLoad.load(false);
        return SGamePackageSave.GetInstance().m_inventoryDecoration.playgroundDecorationList.Single();
    }

    [Fact]
    public void BuyPlaceMoveAndDiscardAreSavedInTheRoomsList()
    {
        RoomScene(false);
        MainScene();
        Host.Step();

        // The UI takes about a second to slide in; by then the pet has been removed.
        m_Ui.mainCanvas.openDecoration();
        Host.StepSeconds(1.2f);
        Assert.True(m_Ui.isDecorationShow);
        Assert.False(GameObject.Find("pref_CH_Standard"));
        m_Ui.changeDecoration((int)DecorationData.DecorationType.DT_WALL_DECORATION);
        Host.Step();
        // The wall tab lists StarClock first, then RocketPicture.
        Assert.Equal(new[] { "StarClock", "RocketPicture" }, m_Items.GetComponentsInChildren<DecorationItemInfo>().Select(i => i.nameDecoration));

        // Buy: a tap on the locked clock, then yes in the popup.
        DecorationItemInfo clock = Item("StarClock");
        Assert.False(clock.itemEnabled);
        // A press and a release in place on the locked clock open the buy popup at its price of
        // 150 coins.
        Finger(960, 540, true);
        clock.onItemDown();
        Finger(960, 540, false);
        clock.onItemUp();
        Host.StepSeconds(0.2f);
        Assert.True(m_Ui.PopupConfirmationBuy.activeSelf);
        Assert.Equal("150", m_Ui.labelPrice.text);
        m_Ui.AcceptBuyItem();
        Host.StepSeconds(0.6f);
        Assert.False(m_Ui.PopupConfirmationBuy.activeSelf);
        Assert.True(clock.itemEnabled);
        Assert.False(clock.transform.GetChild(0).gameObject.activeSelf);
        // Paying 150 leaves 50, so this test starts with 200 coins.
        Assert.Equal("50", m_Ui.mainScreenCtrl.Coins.text);

        // Place: press the clock, drag it out over the room and let go.
        Finger(960, 540, true);
        clock.onItemDown();
        // Leaving the list with the finger still down spawns the copy, found by its (Clone) name.
        // The copy then follows the finger until it is released.
        m_Ui.PointerEventTrigger(false);
        Host.Step(2);
        GameObject placed = GameObject.Find("StarClock(Clone)");
        Finger(1200, 700, true);
        Host.Step(2);
        Finger(1200, 700, false);
        clock.onItemUp();
        Host.StepSeconds(0.2f);
        // The entry is saved under type 3 and room 3, with the copy's x to two decimals. The
        // purchase and the coins left are saved as well.
        InventoryDecorationData.DecorationInfo entry = Saved();
        Assert.Equal(("StarClock", 3, 3), (entry.name, entry.type, entry.room));
        Assert.Equal(placed.transform.localPosition.x, entry.position.x, 2);
        Assert.Equal(50, SGamePackageSave.GetInstance().m_Coins);
        Assert.Contains("StarClock", SGamePackageSave.GetInstance().m_inventoryDecoration.boughtDecorationList);

        // Move: hold on the clock, drag it and let go.
        Finger(1200, 700, true);
        // The press and release on the placed item are delivered by SendMessage. The 0.2 s hold
        // comes before the drag.
        placed.SendMessage("OnMouseDown");
        Host.StepSeconds(0.2f);
        Finger(700, 800, true);
        Host.Step(2);
        Finger(700, 800, false);
        placed.SendMessage("OnMouseUp");
        Host.StepSeconds(0.4f);
        Assert.Equal(placed.transform.localPosition.x, Saved().position.x, 2);
        // Dragged to screen x 700, left of the 960 used as the press point, the item ends at a
        // negative x, and the save follows it.
        Assert.True(placed.transform.localPosition.x < 0f);

        // Discard: hold on it and drop it on the octopus.
        Finger(700, 800, true);
        placed.SendMessage("OnMouseDown");
        Host.StepSeconds(0.2f);
        // While an item is held, the upper octopus shows. Releasing at (100, 300) discards the
        // item and removes its saved entry.
        Assert.True(m_Ui.octopusUp.activeSelf);
        Finger(100, 300, true);
        Host.Step(2);
        Finger(100, 300, false);
        placed.SendMessage("OnMouseUp");
        Host.StepSeconds(1f);
        Assert.False(placed);
        SSaveLoad.load(false);
        Assert.Empty(SGamePackageSave.GetInstance().m_inventoryDecoration.playgroundDecorationList);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// RocketPicture costs 15 gems: 50 gems become 35 and the coins stay at 200. StarClock's 150
    /// coins exceed the 100 held, so the coins market is offered. Ten gems fall short of 15, so the
    /// gems market is offered. A failed buy leaves the item locked and unrecorded.
    /// </summary>
    [Theory]
    [InlineData("RocketPicture", 200, 50, 200, 35, null)]
    [InlineData("StarClock", 100, 50, 100, 50, "popupNotCoins(Clone)")]
    [InlineData("RocketPicture", 200, 10, 200, 10, "popupNotGems(Clone)")]
    public void ALockedItemIsBoughtWithItsCoinPriceOrElseGemsOrOffersTheGemsMarket(string name, int coins, int gems, int coinsLeft, int gemsLeft, string popup)
    {
        SGamePackageSave.GetInstance().m_Coins = coins;
        SGamePackageSave.GetInstance().m_Gems = gems;
        MainScene();
        Host.Step();
        m_Ui.changeDecoration((int)DecorationData.DecorationType.DT_WALL_DECORATION);
        DecorationItemInfo item = Item(name);
        item.onItemDown();
        item.onItemUp();
        Host.StepSeconds(0.2f);
        m_Ui.AcceptBuyItem();

        Assert.Equal(coinsLeft, SGamePackageSave.GetInstance().m_Coins);
        Assert.Equal(gemsLeft, SGamePackageSave.GetInstance().m_Gems);
        Assert.Equal(popup == null, item.itemEnabled);
        Assert.Equal(popup == null, SGamePackageSave.GetInstance().m_inventoryDecoration.IsDecorationBought(name));
        PopUpMarketGems[] offers = m_Ui.GetComponentsInChildren<PopUpMarketGems>();
        // SingleOrDefault gives null when no popup was made, which matches the first row, and it
        // fails if two were made.
        Assert.Equal(popup, offers.SingleOrDefault()?.name);
        if (popup != null)
        {
            offers[0].confirm();
            Host.Step();
            // Confirming either offer opens the gems scene. GotoGems is set only for the gems
            // shortfall.
            Assert.Equal(name == "RocketPicture", SPermanetVariables.GotoGems);
            Assert.Equal("Assets/Scenes/UIGems.unity", SceneManager.GetActiveScene().path);
        }
    }

    [Fact]
    public void ARoomLoadPutsBackTheSavedItemsOfThatRoomOnly()
    {
        PlayerPrefs.SetInt("room1", 1);
        InventoryDecorationData decorations = SGamePackageSave.GetInstance().m_inventoryDecoration;
        // The middle argument is the type, and the room comes from lastRoomLoaded. RocketPicture
        // therefore goes to the playground, and the next two entries go to the bathroom.
        decorations.addDecoration("RocketPicture", 3, new Vector3(1f, 1f, 5f));
        SGamePackageSave.GetInstance().lastRoomLoaded = 1;
        decorations.addDecoration("StarClock", 3, new Vector3(1.2345f, 2f, 5f));
        decorations.addDecoration("Plant", 2, new Vector3(-3f, 0f, 1f));
        // The rename of type 5 is saved like any entry; in the bathroom, WoodToilet then shows
        // instead of StandardToilet.
        decorations.updateDecorationName(5, "StandardToilet", "WoodToilet");
        // Saving and loading makes the room rebuild from the stored data.
        SSaveLoad.save();
        SSaveLoad.load(false);
        // Every scene load gets the stage, linker included, built into it.
        SceneManager.sceneLoaded += (scene, mode) => RoomScene(true);
        SceneManager.LoadScene("Assets/Scenes/Bath.unity", LoadSceneMode.Additive);
        Host.Step(3);

        Transform container = GameObject.Find("DecorationObjectsContainer").transform;
        Assert.Equal(new[] { "StarClock(Clone)", "Plant(Clone)" }, container.Cast<Transform>().Select(c => c.name));
        // The position given as 1.2345 is expected back as 1.235, three decimals.
        Assert.Equal(new Vector3(1.235f, 2f, 5f), container.GetChild(0).localPosition);
        // The copies carry their type names, WALL and FLOOR, and the Decoration tag.
        Assert.Equal(new[] { "WALL", "FLOOR" }, container.GetComponentsInChildren<ObjDecoration>().Select(o => o.type));
        Assert.True(container.GetChild(0).CompareTag("Decoration"));
        Assert.True(GameObject.Find("WoodToilet"));
        Assert.False(GameObject.Find("StandardToilet"));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData("RainFX")]
    [InlineData("NoFX")]
    public void AChosenEffectIsPutBackWithItsSiblingsOff_AfterAnotherRoomAndBack(string effect)
    {
        // RainFX is bought beforehand, so picking it does not start a purchase.
        SGamePackageSave.GetInstance().m_inventoryDecoration.addDecorationBought("RainFX");
        RoomScene(false);
        MainScene();
        Host.Step();
        m_Ui.mainCanvas.openDecoration();
        Host.StepSeconds(1.2f);
        m_Ui.changeDecoration((int)DecorationData.DecorationType.DT_EFFECTS);
        Host.Step();
        Finger(960, 540, true);
        Item(effect).onItemDown();
        m_Ui.PointerEventTrigger(false);
        Host.Step(2);
        Finger(960, 540, false);
        Item(effect).onItemUp();
        Host.StepSeconds(0.2f);

        SceneManager.sceneLoaded += (scene, mode) => RoomScene(true);
        // Loading the bathroom and then the playground checks that the choice survives a visit to
        // another room.
        foreach (int room in new[] { 1, 3 })
        {
            SGamePackageSave.GetInstance().lastRoomLoaded = room;
            SceneManager.LoadScene(room == 1 ? "Assets/Scenes/Bath.unity" : "Assets/Scenes/PlayGround.unity");
            Host.Step(3);
        }
        Transform effects = GameObject.Find("effects").transform;
        // Only the chosen effect stays on. Picking NoFX leaves all three off, NoFX included.
        Assert.Equal(effect == "NoFX" ? new string[0] : new[] { effect }, effects.Cast<Transform>().Where(c => c.gameObject.activeSelf).Select(c => c.name));
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// A first visit adds a room's default items: 3 in room 1, none in room 3 and 5 in room 4. The
    /// second visit adds nothing, and the container holds as many copies as the saved list.
    /// </summary>
    [Theory]
    [InlineData(1, 3)]
    [InlineData(3, 0)]
    [InlineData(4, 5)]
    public void AFirstVisitSeedsTheRoomsDefaultItemsOnce(int room, int seeded)
    {
        SGamePackageSave.GetInstance().lastRoomLoaded = room;
        SceneManager.sceneLoaded += (scene, mode) => RoomScene(true);
        for (int visit = 0; visit < 2; visit++)
        {
            SceneManager.LoadScene("Assets/Scenes/Room.unity");
            Host.Step(3);
            Assert.Equal(seeded, SGamePackageSave.GetInstance().m_inventoryDecoration.getAllDecoration().Count);
            Assert.Equal(seeded, GameObject.Find("DecorationObjectsContainer").transform.childCount);
        }
    }

    [Fact]
    public void RoomListsAddMoveRenameAndRemoveByNameAndNearbyPosition()
    {
        // Room 2 makes every call below use the kitchen list, the same list object that
        // getAllDecoration returns.
        SGamePackageSave.GetInstance().lastRoomLoaded = 2;
        InventoryDecorationData d = new InventoryDecorationData();
        d.addDecoration("Plant", 2, new Vector3(1.23456f, 0f, 2f));
        d.addDecoration("Plant", 2, new Vector3(5f, 0f, 2f));
        Assert.Same(d.kitchenDecorationList, d.getAllDecoration());
        // Positions are kept to three decimals, so 1.23456 is stored as 1.235.
        Assert.Equal((2, 1.235f), (d.kitchenDecorationList[0].room, d.kitchenDecorationList[0].position.x));

        // Entries match by name and a nearby position. (5.5, 0, 2.5) lies about 0.71 from the
        // plant at x 5, so that plant moves to 7. No Stool exists, so nothing changes.
        d.updateDecorationPosition("Plant", new Vector3(5.5f, 0f, 2.5f), new Vector3(7f, 0f, 2f));
        d.updateDecorationPosition("Stool", new Vector3(1f, 0f, 2f), new Vector3(9f, 0f, 2f));
        Assert.Equal(new[] { 1.235f, 7f }, d.kitchenDecorationList.Select(i => i.position.x));

        // At x 9 the nearest plant is 2 away, and nothing is removed. At 6.2 the plant at 7 is 0.8
        // away, and it is removed.
        d.removeDecoration("Plant", new Vector3(9f, 0f, 2f));
        d.removeDecoration("Plant", new Vector3(6.2f, 0f, 2f));
        Assert.Equal(new[] { 1.235f }, d.kitchenDecorationList.Select(i => i.position.x));

        // A rename with no matching entry adds one under the new name at the origin, so WoodFridge
        // ends up at position zero.
        d.updateDecorationName(2, "Plant", "ToyBox");
        d.updateDecorationName(5, "StandardFridge", "WoodFridge");
        Assert.Equal(new[] { "ToyBox", "WoodFridge" }, d.kitchenDecorationList.Select(i => i.name));
        Assert.Equal(Vector3.zero, d.kitchenDecorationList[1].position);

        // The bought list keeps each name once, and the bath list stays untouched.
        d.addDecorationBought("Plant");
        d.addDecorationBought("Plant");
        Assert.Single(d.boughtDecorationList);
        Assert.Empty(d.bathDecorationList);
    }
}
