// Main screen: needs, XP and levels, change room, coins and gems shown, cheat panel, the need bars
// and the fridge strip. MainScreenBase builds the Main scene's objects.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shared setup for screen and petting tests: BuildMain creates the Main scene's controller and
/// starts SGameIA on it, and BuildPet adds a pet, which expects BuildMain to have run.
/// </summary>
public abstract class MainScreenBase : GameTest
{
    /// <summary>The Main scene's screen controller at Canvas/MainScreen, woken (Start runs on the next
    /// frame) and given to SGameIA as Game.Awake does.</summary>
    protected MainScreenCtrl BuildMain(bool tutorial)
    {
        SPermanetVariables.InTutorialMode = tutorial;
        SPermanetVariables.m_IsItemWelcomeWeekendShow = true;
        SGamePackageSave.GetInstance().NeedPlayDecorationTutorial = false;
        Transform canvas = new GameObject("Canvas").transform;
        MainScreenCtrl main = Make<MainScreenCtrl>("MainScreen", canvas);
        Transform holder = Child(canvas, "Widgets").transform;
        main.microphone = Child(holder, "Mic").AddComponent<UIMicrophoneMain>();
        Wire(main.microphone, holder);
        // Unity delays Awake on an inactive object until it is activated, so the notification
        // array is set before the panel wakes on SetActive(true).
        main.MainNotification = Child(holder, "Notes", false);
        main.MainNotification.AddComponent<ManagerNotificationPanel>().notifications = new ManagerNotificationPanel.notificationsData[0];
        main.MainNotification.SetActive(true);
        // The daily reward, level-up popup and gift box stay inactive until the screen shows them.
        main.DailyReward = Child(holder, "Daily", false);
        main.DailyReward.AddComponent<DailyReward>();
        main.popupLevelup = Child(holder, "PopupLevelUp", false);
        main.popupLevelup.AddComponent<PopUpMarketGems>();
        main.giftBox = Child(holder, "GiftBox", false);
        GiftBoxMarket box = main.giftBox.AddComponent<GiftBoxMarket>();
        box.giftStatic = Child(main.giftBox.transform, "Static", false);
        Wire(box.giftStatic.AddComponent<DailyRewardGiftStatic>(), box.giftStatic.transform);
        Wire(main, holder);
        Activate(main);
        // SGameIA gets the activated controller as the screen it redraws.
        SGameIA.init(Data, main);
        return main;
    }

    /// <summary>
    /// The pet as a room scene holds it: Standard with one outfit child (with its Animator) per disguise
    /// index, the action view, Taps and TalkListen, an event system; the main screen must exist.
    /// </summary>
    protected Standard BuildPet()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        Transform holder = new GameObject("PetParts").transform;
        Standard pet = Make<Standard>("Pet");
        pet.gameObject.AddComponent<Idle>();
        pet.pocoyoAction = Child(holder, "Action");
        // Nine outfits, indices 0 to 8, each with an Animator, plus a matching child under the
        // action view.
        for (int i = 0; i < 9; i++)
        {
            Child(pet.transform, "Outfit" + i).AddComponent<Animator>();
            Child(pet.pocoyoAction.transform, "ActionOutfit" + i);
        }
        Wire(pet, holder);
        Taps taps = Child(holder, "Taps").AddComponent<Taps>();
        taps.standard = pet;
        // The search includes inactive children, so Taps gets an Animator even while outfits are
        // hidden.
        taps.animator = pet.GetComponentInChildren<Animator>(true);
        GameObject talk = Child(holder, "Talk");
        talk.AddComponent<AudioSource>();
        talk.AddComponent<TalkListen>();
        return pet;
    }
}

public class MainScreenTests : MainScreenBase
{
    /// <summary>
    /// Outside the tutorial the level-up gift is 200 coins and 50 gems, and in the tutorial it is
    /// cloth 2022 with no coins or gems.
    /// </summary>
    [Theory]
    [InlineData(false, 200, 50, false)]
    [InlineData(true, 0, 0, true)]
    public void NeedsShowOnBarsAndLevelUpGivesGift(bool tutorial, int giftCoins, int giftGems, bool giftCloth)
    {
        MainScreenCtrl main = BuildMain(tutorial);
        GameObject closerHolder = new GameObject("Closer");
        UICloserValues closer = Make<UICloserValues>("CloserValues");
        Wire(closer, closerHolder.transform);
        Activate(closer);
        Host.Step();
        SGamePackageSave save = SGamePackageSave.GetInstance();
        save.m_LevelPoints = 55;

        // Starting and then stopping the bath applies its changes once, and its 10 XP add to the
        // 55 set above.
        SGameIA.recalculateIAWithAction(SGameIA.BATH);
        SGameIA.recalculateIAWithAction(SGameIA.BATH, false);

        // Bath: sleep -5, hygiene +40 (held at 100), happiness +8; hunger untouched.
        Assert.Equal(new[] { 0.75f, 1f, 0.8f, 0.88f }, new[] { main.Sleep, main.Hygiene, main.Hungry, main.Happiness }.Select(i => i.fillAmount));
        // The closer-values bars must show the same four fills as the main screen.
        Assert.Equal(new[] { 0.75f, 1f, 0.8f, 0.88f }, new[] { closer.Sleep, closer.Hygiene, closer.Hungry, closer.Happiness }.Select(i => i.fillAmount));
        // 55 + 10 XP passes NextLevelXp[0] = 60: level 1 with 5 points carried over.
        Assert.Equal(1u, save.m_Level);
        Assert.Equal(5u, save.m_LevelPoints);
        Assert.Equal("1", main.LevelText.text);
        // The bar shows points over the next threshold: 5 / 90 ≈ 0.0556, compared to 4 decimals.
        Assert.Equal(5f / 90f, main.Level.fillAmount, 4);

        int coins = save.m_Coins, gems = save.m_Gems;
        // Confirming the level-up popup pays the gift. Results are read through Saved(), so the
        // gift must reach the stored save.
        main.GetComponentInChildren<PopUpMarketGems>(true).confirm();
        SGamePackageSave saved = Saved();
        Assert.Equal(coins + giftCoins, saved.m_Coins);
        Assert.Equal(gems + giftGems, saved.m_Gems);
        Assert.Equal(giftCloth, saved.m_inventory.getClothItems().Any(c => c.IdCloth == 2022));
        Assert.NotNull(main.GetComponentInChildren<GiftBoxMarket>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NeedBarsOfAnUnloadedSceneAreNoLongerRedrawn()
    {
        UICloserValues closer = Activate(Wire(Make<UICloserValues>("CloserValues")));
        Host.Step();
        // Destroy takes effect at the end of the frame, hence the step before changing sleep.
        Object.Destroy(closer.gameObject);
        Host.Step();
        SGamePackageSave.GetInstance().m_sleep = 10;
        SGameIA.SendChangesInParameter(SGameIA.IAProperty.Sleep, -70);
        // The fill stays at the 0.8 drawn before the destroy, although sleep was set to 10 and
        // lowered by 70.
        Assert.Equal(0.8f, closer.Sleep.fillAmount);
    }

    [Fact]
    public void ChangeRoomUnloadsOldRoomAndOpensNewOneAtItsProp()
    {
        MainScreenCtrl main = BuildMain(false);
        Standard pet = null;
        GameObject tv = null;
        // Every loaded scene gets a RootLevel. Only "Room" also gets the pet and a TV-tagged prop
        // at x 6.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            new GameObject("RootLevel");
            if (scene.name == "Room")
            {
                pet = BuildPet();
                pet.backGround.transform.localPosition = new Vector3(0, 2, 0);
                tv = new GameObject(ControllerRoom.TV + "_tv");
                tv.tag = ControllerRoom.TV;
                tv.transform.position = new Vector3(6, 0, 0);
                Activate(pet);
            }
        };
        // The scene links the fade's end to OpenGameRoom.
        main.Fade.OnCompleted.AddListener(main.OpenGameRoom);
        // Room index 2 opens as the Kitchen scene.
        SceneTask.StartGameScene(2, true);
        Host.Step(2);
        Assert.True(SceneManager.GetSceneByName("Kitchen").isLoaded);

        main.GotoGameRoom(4);
        // One second lets the fade end and call OpenGameRoom for room 4, the Room scene.
        Host.StepSeconds(1);

        Assert.False(SceneManager.GetSceneByName("Kitchen").isLoaded);
        Assert.True(SceneManager.GetSceneByName("Room").isLoaded);
        Assert.Equal(SceneManager.GetSceneByName("Room"), pet.gameObject.scene);
        // Opening at the prop shifts the background by the prop's x, 6, negated, and keeps y 2,
        // giving (-6, 2, 0).
        Assert.Equal(new Vector3(-6, 2, 0), pet.backGround.transform.localPosition);
        Assert.Equal(4, Saved().lastRoomLoaded);
        Assert.Empty(Host.Errors);
    }

    /// <summary>The fly-in has one element per counter step (3, 5 or 10 by amount), as its prefabs do.</summary>
    [Theory]
    [InlineData(7)]
    [InlineData(23)]
    [InlineData(67)]
    [InlineData(-30)]
    public void CoinsFlyInAndCounterEndsOnNewBalance(int amount)
    {
        CoinsGemsPanel panel;
        ShopMainScreenBehaviour shop = BuildFlyIn(out panel);

        shop.setCoins(amount);
        Host.StepSeconds(3);

        // Every amount, including -30, ends on the starting 200 plus the amount, in the save and
        // in the counter text.
        Assert.Equal(200 + amount, SGamePackageSave.GetInstance().m_Coins);
        Assert.Equal((200 + amount).ToString(), panel.textElement.GetComponent<Text>().text);
        Assert.Empty(Host.Errors);
    }

    /// <summary>A second reward while the first fly-in is still in the air restarts it; every coin lands and hides.</summary>
    [Fact]
    public void SecondRewardDuringFlyInLandsEveryCoin()
    {
        CoinsGemsPanel panel;
        ShopMainScreenBehaviour shop = BuildFlyIn(out panel);

        shop.setCoins(23);
        // After 0.7 s the first fly-in is still moving when the second reward arrives.
        Host.StepSeconds(0.7f);
        shop.setCoins(23);
        Host.StepSeconds(3);

        Assert.Empty(Host.Errors);
        // Index 1 is the five-coin fly-in, and all its five coins must be hidden after landing.
        Assert.True(Enumerable.Range(0, 5).All(i => !shop.elementsList[1].transform.GetChild(i).gameObject.activeSelf));
    }

    /// <summary>An image added before its frame data wakes without error and takes the data later.</summary>
    [Fact]
    public void PacketImageTakesFrameDataAfterAwake()
    {
        PacketImage image = new GameObject("Image").AddComponent<PacketImage>();
        TexturePackerFrame.FrameData frame = new TexturePackerFrame.FrameData { name = "frame_1", spriteSourceSize = new Rect(4, -2, 56, 60) };
        image.setTexturePacker(new TexturePackerFrame { frames = new System.Collections.Generic.List<TexturePackerFrame.FrameData> { frame } });
        // The sprite is named after the frame, so the image finds "frame_1" in the data it was
        // given before.
        image.sprite = new Sprite { name = "frame_1" };
        image.OnDidApplyAnimationProperties();

        // The size comes from spriteSourceSize's width and height (56 × 60). Its 4, -2 offset is
        // not checked.
        Assert.Equal(new Vector2(56, 60), ((RectTransform)image.transform).sizeDelta);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Builds the top bar: a coins panel with its counter text and three inactive fly-ins, stepped
    /// one frame and checked to start at 200 coins.
    /// </summary>
    private ShopMainScreenBehaviour BuildFlyIn(out CoinsGemsPanel panel)
    {
        Transform holder = new GameObject("Holder").transform;
        ShopMainScreenBehaviour shop = Make<ShopMainScreenBehaviour>("Top");
        Wire(shop, holder);
        shop.coinsPanel.AddComponent<UIScaleTween>();
        panel = shop.coinsPanel.AddComponent<CoinsGemsPanel>();
        panel.textElement = Child(holder, "CoinsText");
        panel.textElement.AddComponent<Text>().gameObject.AddComponent<UIScaleTween>();
        // The order 3, 5, 10 fixes elementsList indexes 0, 1 and 2, one coin child per step.
        shop.elementsList = new[] { 3, 5, 10 }.Select(n =>
        {
            GameObject fly = Child(holder, "Fly" + n, false);
            fly.AddComponent<managerCoinsGems>();
            for (int i = 0; i < n; i++)
            {
                Child(fly.transform, "Coin" + i, false).AddComponent<UIPositionTween>().gameObject.AddComponent<Image>();
            }
            return fly;
        }).ToArray();
        Activate(shop);
        Host.Step();
        Assert.Equal("200", panel.textElement.GetComponent<Text>().text);
        return shop;
    }

    [Fact]
    public void CheatPanelShowsAfterFiveTapsChangesDisguiseAndResetsSave()
    {
        BuildMain(false);
        Standard pet = Activate(BuildPet());
        Transform holder = new GameObject("CheatParts").transform;
        ActiveCheats cheats = Make<ActiveCheats>("Cheats");
        Wire(cheats, holder);
        // All three cheat panels start hidden, so the taps below are what reveal them.
        foreach (GameObject hidden in new[] { cheats.chooseCharacter, cheats.hideCanvas, cheats.resetSaveObj })
        {
            hidden.SetActive(false);
        }
        Activate(cheats);
        Host.Step();
        // Cleared so that only resetSave can cause the quit checked at the end.
        Application.HasQuit = false;

        // Four taps leave the panel hidden, and the fifth shows both the character chooser and the
        // reset button.
        for (int i = 0; i < 4; i++)
        {
            cheats.active();
        }
        Assert.False(cheats.chooseCharacter.activeSelf);
        cheats.active();
        Assert.True(cheats.chooseCharacter.activeSelf && cheats.resetSaveObj.activeSelf);

        cheats.indexInput.text = "3";
        cheats.indexCharacter();
        // Index "3" becomes disguise 2003, and only outfit child 3 is left showing.
        Assert.Equal(2003, SGamePackageSave.GetInstance().m_disguise);
        Assert.True(pet.transform.GetChild(3).gameObject.activeSelf);
        Assert.False(pet.transform.GetChild(0).gameObject.activeSelf);

        SGamePackageSave.GetInstance().m_Coins = 999;
        cheats.resetSave();
        // Steps just past ten seconds, after which the stored coins are back to 200, the disguise
        // to -1, and the app has quit.
        Host.StepSeconds(10.1f);
        Assert.Equal(200, Saved().m_Coins);
        Assert.Equal(-1, SGamePackageSave.GetInstance().m_disguise);
        Assert.True(Application.HasQuit);
        Assert.Empty(Host.Errors);
    }

    /// <summary>A second outfit reset (the cheat panel's) shows only the new cap; resets and room links link each handler once.</summary>
    [Fact]
    public void OutfitResetShowsOnlyTheNewCapAndLinksHandlersOnce()
    {
        BuildMain(false);
        Standard pet = BuildPet();
        for (int i = 0; i < 2; i++)
        {
            Child(pet.pocoyo_caps.transform, "Cap" + i);
            Child(pet.action_pocoyo_caps.transform, "ActionCap" + i);
        }
        Activate(pet);
        Host.Step();
        SGamePackageSave.GetInstance().NeedPlayDecorationTutorial = true;
        // Cap 2033 is applied after 2032, so only the second cap child, index 1, ends active. A
        // room linker is added each round, and both delegates must still hold a single handler.
        foreach (int cap in new[] { 2032, 2033 })
        {
            SGamePackageSave.GetInstance().Cap = cap;
            pet.resetChangeCharacter();
            new GameObject("Room linker").AddComponent<RootLevelLinker>();
        }
        Host.Step();
        Assert.Equal(new[] { false, true }, pet.pocoyo_caps.transform.Cast<Transform>().Select(c => c.gameObject.activeSelf));
        Assert.Empty(Host.Errors);
        Assert.Single(pet.endLookAtAction.GetInvocationList());
        Assert.Single(pet.startActionAction.GetInvocationList());
    }

    /// <summary>The pet's animator flags follow the needs: tired, then only sick, then only tired.</summary>
    [Fact]
    public void PetStatusKeepsOnlyTheCurrentTiredOrSickFlag()
    {
        BuildMain(false);
        Standard pet = Activate(BuildPet());
        Host.Step();
        Animator look = pet.GetComponentInChildren<Animator>();
        SGamePackageSave save = SGamePackageSave.GetInstance();
        // Not sick with hunger 5 means tired; sick with hunger 50 means only sick. Each round must
        // clear the other flag.
        foreach (bool sick in new[] { false, true, false })
        {
            save.m_sick = sick;
            save.m_hungry = sick ? 50 : 5;
            // A change of 1 to Sick makes the pet refresh its animator flags.
            SGameIA.SendChangesInParameter(SGameIA.IAProperty.Sick, 1);
            Assert.Equal((sick, !sick), (look.GetBool("Sick"), look.GetBool("Tired")));
        }
    }

    /// <summary>A fridge food with no icon (id 99 is not in the food data) leaves the fridge
    /// alone; the food at its strip index (id 0) stays.</summary>
    [Fact]
    public void FridgeDropsOnlyTheFoodWithoutIcon()
    {
        // SGameIA gets the data directly, without init, so the strip can look up food icons.
        SGameIA.data = Data;
        SGamePackageSave.GetInstance().m_inventory.fridge.Clear();
        // Id 99 has no entry in the food data, while ids 0 and 1 do.
        foreach (int id in new[] { 99, 0, 1 })
        {
            SGamePackageSave.GetInstance().m_inventory.addFood(id);
        }
        Transform holder = new GameObject("FridgeParts").transform;
        ScrollFood strip = Make<ScrollFood>("Fridge");
        Wire(strip, holder);
        Food food = strip.prefFood.AddComponent<Food>();
        Wire(food, strip.prefFood.transform);
        food.icon = Child(strip.prefFood.transform, "Icon").AddComponent<Icon>();
        food.icon.gameObject.AddComponent<BoxCollider>();
        Wire(food.icon, food.icon.transform);
        Activate(strip);
        Host.Step();

        Assert.Equal(new[] { 0, 1 }, SGamePackageSave.GetInstance().m_inventory.fridge.Select(f => f.IdFood));
        Assert.Equal(2, strip.arrayIcons());
        // Two Food objects, inactive ones included, match the two foods left in the fridge.
        Assert.Equal(2, strip.GetComponentsInChildren<Food>(true).Length);
        Assert.Empty(Host.Errors);
    }
}
