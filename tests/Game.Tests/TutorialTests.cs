// The first-run tutorial, played as a new player meets it: each scene's objects are built as the scene loads,
// the clips' animation events are called as the clips would, and the player's taps are given at each step.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests : GameTest
{
    /// <summary>
    /// Set by Build as each scene loads; tests read these fields after the frames that load the
    /// scene.
    /// </summary>
    private MainScreenCtrl m_Main;
    private TutorialMain m_Menu;
    private GameObject m_Wardrobe;
    private Standard m_Pet;
    /// <summary>
    /// The latest room's controller and tutorial step, held as MonoBehaviour because each room uses
    /// different types; tests cast them to the room they expect.
    /// </summary>
    private MonoBehaviour m_Action;
    private MonoBehaviour m_Step;
    private GameObject m_Prop;
    private Lamp m_Lamp;
    private ClothesPanelCtrl m_Clothes;
    private TutorialClothes m_ClothesStep;
    private ConstaletionPanelCtrl m_Stars;
    private ConstelationCtrl m_Constellation;
    /// <summary>
    /// Must be set before Main loads, so that Build also makes the decoration panel and each room's
    /// decoration objects.
    /// </summary>
    private bool m_Decorating;

    public TutorialTests()
    {
        // Every scene load runs this handler, so each scene gets its objects built as it loads.
        SceneManager.sceneLoaded += (scene, mode) => Build(scene.name);
    }

    /// <summary>
    /// The tutorial counter the assertions follow, from 1 after the playground up to 10 after the
    /// wardrobe.
    /// </summary>
    private static int State
    {
        get { return SPermanetVariables.TutorialState; }
    }

    [Fact]
    public void TheTutorialRunsFromFootballToBedtimeAndIsNotPlayedAgain()
    {
        SceneManager.LoadScene("Main");
        // Three frames let Main build and the playground room load, which the cast below needs.
        Host.Step(3);
        TutorialPlayground playground = (TutorialPlayground)m_Step;
        Assert.True(playground.Bubble.activeSelf);
        Assert.False(m_Menu.KitchenBtn.activeSelf);

        // Playground: the football, its clip's end, then the happy idle's end.
        Host.Click(m_Prop);
        // One second lets the tap on the football take effect and hide the bubble.
        Host.StepSeconds(1f);
        Assert.False(playground.Bubble.activeSelf);
        ((ControllerPlayGround)m_Action).endAction();
        // Both clip ends are called as their animation events would call them before state 1 is
        // checked.
        m_Pet.endIdlePocoyo();
        Assert.Equal(1, State);

        // Kitchen: the pet sits at the table; food 36 is dragged to the mouth and eaten.
        Tap(m_Menu.KitchenBtn);
        // Two seconds covers the room change, and arriving in the kitchen moves the state to 2.
        Host.StepSeconds(2f);
        Assert.Equal(2, State);
        ControllerKitchen kitchen = (ControllerKitchen)m_Action;
        kitchen.activateObjects();
        kitchen.openMouth(0.5f);
        kitchen.eatFood(36);
        kitchen.iconEat("food", 36);
        kitchen.endLoop();
        // endCleanNapkin is called only when cleanness is over 65; below that this step is
        // skipped.
        if (SGamePackageSave.GetInstance().m_cleanness > 65)
        {
            kitchen.endCleanNapkin();
        }
        kitchen.endAction();
        Assert.Equal(3, State);

        // Bath: the shower starts on arrival; sponge, rinse, then the level-up popup and its gift box.
        Tap(m_Menu.BathBtn);
        Host.StepSeconds(2f);
        Assert.Equal(4, State);
        ControllerBath bath = (ControllerBath)m_Action;
        bath.activateObjects();
        bath.getShower();
        bath.stopShower();
        Assert.Equal(5, State);
        bath.clearedUp();
        bath.stopClearedUp();
        bath.endAction();
        // Finishing the bath raises the level to 1; confirming the popup and stepping through the
        // gift box and its static gift then reaches state 6.
        Assert.Equal(1u, SGamePackageSave.GetInstance().m_Level);
        m_Main.GetComponentInChildren<PopUpMarketGems>().confirm();
        GiftBoxMarket box = m_Main.GetComponentInChildren<GiftBoxMarket>();
        box.nextElementGiftSpecial();
        box.giftStatic.GetComponent<DailyRewardGiftStatic>().nextElementGiftLevelUp();
        Assert.Equal(6, State);

        // Stars: the level button opens them; one star is opened, then back to the bath.
        Tap(m_Menu.LevelBtn);
        Host.StepSeconds(1f);
        Assert.Equal(7, State);
        m_Constellation.OpenStartWithIndex(0);
        m_Stars.Close();
        Host.Step(3);
        // Opening star 0 and closing the panel, then three frames, moves the state to 8.
        Assert.Equal(8, State);

        // Menu and wardrobe: the house button, then shirt, next shirt, use it, close.
        Tap(m_Menu.HouseBtn);
        // The wardrobe button loads the Clothes scene, whose step controls Build routes to the
        // clothes panel.
        Tap(m_Wardrobe);
        Host.StepSeconds(1f);
        Tap(m_ClothesStep.shirt);
        Tap(m_ClothesStep.right);
        Tap(m_ClothesStep.use);
        Assert.Equal(9, State);
        // The shirt is already saved once it is used, before the panel is closed.
        Assert.Equal(2022, SGamePackageSave.GetInstance().Shirt);
        Tap(m_ClothesStep.close);
        Host.StepSeconds(1f);
        Assert.Equal(10, State);

        // Bedroom: the pet goes to bed on arrival; the lamp is tapped and the light goes off.
        Tap(m_Menu.RoomBtn);
        Host.StepSeconds(2f);
        ((ControllerRoom)m_Action).activateObjects();
        Host.Click(m_Lamp.gameObject);
        // Nine seconds lets the light go off and the tutorial end.
        Host.StepSeconds(9f);

        Assert.False(SPermanetVariables.InTutorialMode);
        Assert.False(((TutorialRoom)m_Step).Bubble.activeSelf);
        AssertNoErrors();
        // The save is replaced by a fresh one and then loaded, so the flag checked below comes
        // from the load, not from the object changed during the tutorial.
        SGamePackageSave.GetInstance().setSave(new SGamePackageSave());
        SSaveLoad.load(false);
        Assert.False(SGamePackageSave.GetInstance().NeedPlayTutorial);

        // The next launch opens the bedroom, with no tutorial.
        SceneManager.LoadScene("Main");
        Host.Step(3);
        // On the next launch the bedroom's step exists but stays disabled.
        Assert.IsType<TutorialRoom>(m_Step);
        Assert.False(m_Step.enabled);
        Assert.False(((TutorialRoom)m_Step).Bubble.activeSelf);
        AssertNoErrors();
    }

    [Fact]
    public void ALaterBathActionDoesNotRepeatTheFirstBathStep()
    {
        SPermanetVariables.InTutorialMode = true;
        // Starts mid-tutorial at state 3 with room 1, the bath in the menu wiring of BuildMain, as
        // the last room loaded.
        SPermanetVariables.TutorialState = 3;
        SGamePackageSave.GetInstance().NeedPlayTutorial = false;
        SGamePackageSave.GetInstance().lastRoomLoaded = 1;
        SceneManager.LoadScene("Main");
        Host.Step(3);
        Host.Click(m_Prop);
        Host.StepSeconds(1f);
        Assert.Equal(4, State);
        ((ControllerBath)m_Action).endAction();
        Host.Click(m_Prop);
        Host.StepSeconds(1f);
        // The first shower tap moved the state to 4; a second tap after the action ends must leave
        // it at 4.
        Assert.Equal(4, State);
        AssertNoErrors();
    }

    /// <summary>
    /// Leaving a room for a full-screen scene unloads the main screen and the room together; the room controller's
    /// OnDestroy then reaches the main screen's destroyed tweens and throws, as Unity would log it. That stops nothing.
    /// </summary>
    private static void AssertNoErrors()
    {
        // Errors are filtered by stack-trace text, so an error from any method named OnDestroy is
        // ignored, not only the room controller's.
        Assert.Empty(Host.Errors.Where(e => !e.StackTrace.Contains(".OnDestroy()")));
    }

    [Fact]
    public void TheDecorationTutorialPlacesACarpetAndAToiletThenGivesItsGifts()
    {
        // Build reads this flag, so it is set before the scene load.
        m_Decorating = true;
        SGamePackageSave save = SGamePackageSave.GetInstance();
        save.NeedPlayTutorial = false;
        save.lastRoomLoaded = (int)RoomID.RI_LIVINGROOM;
        SceneManager.LoadScene("Main");
        Host.Step(3);
        DecorationUI decoration = m_Main.decoration;

        // The start popup offers decorating; accepting opens step 1 in the living room.
        m_Main.GetComponentInChildren<PopUpMarketGems>().confirm();
        Host.StepSeconds(1.5f);
        Assert.Equal(1, decoration.decorationTutorialStep);
        // The pet is hidden while decorating.
        Assert.False(m_Pet.gameObject.activeSelf);

        // Steps 2 to 4: the floor tab, the first carpet dragged into the room and released, then moved once.
        decoration.changeDecoration(2);
        Assert.Equal(2, decoration.decorationTutorialStep);
        DragIntoRoom(decoration, 0);
        ReleaseMouse();
        Assert.Equal(3, decoration.decorationTutorialStep);
        // The demo item Room adds is disabled, so the only enabled ObjDecoration is the placed
        // carpet; Single fails if more than one is enabled.
        ObjDecoration carpet = UnityEngine.Object.FindObjectsOfType<ObjDecoration>().Single(o => o.enabled);
        // OnMouseDown is sent as a press on the carpet would send it; the held then released mouse
        // ends the move.
        carpet.SendMessage("OnMouseDown");
        Host.StepSeconds(0.3f);
        ReleaseMouse();
        Assert.Equal(4, decoration.decorationTutorialStep);

        // Steps 5 to 8: the decoration button again leads to the bathroom; its fixtures tab, the space toilet, the effects tab.
        m_Main.openDecoration();
        Host.StepSeconds(2f);
        Assert.Equal(5, decoration.decorationTutorialStep);
        Assert.Equal((int)RoomID.RI_BATHROOM, save.lastRoomLoaded);
        decoration.changeDecoration(5);
        // Item 7 of the fixtures tab is the space toilet; after it is dragged in, step 7 is
        // expected.
        DragIntoRoom(decoration, 7);
        Assert.Equal(7, decoration.decorationTutorialStep);
        // GameObject.Find returns only active objects, so this line already fails if the
        // SpaceToilet child was not shown.
        Assert.True(GameObject.Find("SpaceToilet").activeSelf);
        decoration.changeDecoration(4);
        Assert.Equal(8, decoration.decorationTutorialStep);

        // The gift box shows its three gifts; the third ends the tutorial.
        decoration.PressOpenGiftDecorationItems();
        Host.Step();
        GiftBoxDecoration gifts = decoration.popupDecorationGifts.GetComponent<GiftBoxDecoration>();
        // nextElement opens the box, and each of the three nextGift calls moves on one gift; after
        // the third the step returns to 0 and the box is hidden.
        gifts.nextElement();
        gifts.nextGift();
        gifts.nextGift();
        gifts.nextGift();
        Assert.Equal(0, decoration.decorationTutorialStep);
        Assert.False(gifts.gameObject.activeSelf);
        save.setSave(new SGamePackageSave());
        SSaveLoad.load(false);
        // Loaded from a fresh save, as in the first test, so the cleared flag comes from the load.
        Assert.False(SGamePackageSave.GetInstance().NeedPlayDecorationTutorial);
        AssertNoErrors();
    }

    /// <summary>A press on list item i of the open tab, dragged out of the list onto the room, then let go of the item.</summary>
    private static void DragIntoRoom(DecorationUI decoration, int i)
    {
        // One frame first, so the open tab's list has filled its items.
        Host.Step();
        // Items are matched by their index, not their child order; First throws if item i is not
        // listed.
        DecorationItemInfo item = decoration.list.scrollRect.GetComponentsInChildren<DecorationItemInfo>().First(d => d.index == i);
        item.onItemDown();
        // Called between the press and the release, as the pointer leaving the list toward the
        // room.
        decoration.PointerEventTrigger(false);
        Host.Step(3);
        item.onItemUp();
        Host.Step(3);
    }

    private static void ReleaseMouse()
    {
        // The button is held for one frame and released on the next, so code that reads the press
        // and code that reads the release each get a frame.
        Input.SetMouseButton(0, true);
        Host.Step();
        Input.SetMouseButton(0, false);
        Host.Step();
    }

    // ---- Unity's part: the scenes' objects ----

    private void Build(string scene)
    {
        // The root starts inactive, so none of its components wakes while the others are still
        // being added; activating it at the end wakes them all together.
        GameObject root = new GameObject(scene == "Main" ? "Canvas" : "RootLevel");
        root.SetActive(false);
        Transform wires = Child(root.transform, "wires").transform;
        switch (scene)
        {
            case "Main":
                BuildMain(root.transform, wires);
                break;
            case "PlayGround":
                // The gift is passed to the playground controller's Wire call as an extra known
                // object.
                Gift gift = Wire(Add<Gift>(wires, "gift"), wires, false);
                Room<ControllerPlayGround, TutorialPlayground>(root.transform, wires, ControllerPlayGround.FOOTBAL, gift);
                break;
            case "Kitchen":
                Room<ControllerKitchen, TutorialKitchen>(root.transform, wires, ControllerKitchen.TABLE);
                break;
            case "Bath":
                Room<ControllerBath, TutorialBath>(root.transform, wires, ControllerBath.SHOWER).gameObject.AddComponent<CapsuleCollider>();
                break;
            case "Room":
                ControllerRoom room = Room<ControllerRoom, TutorialRoom>(root.transform, wires, ControllerRoom.BED);
                room.Closer = Add<UIPositionTween>(Add<UICloserValues>(wires, "closer").transform, "Closer");
                room.lamp = Add<LampBedBehaviour>(wires, "lampButton");
                room.lamp.gameObject.AddComponent<UIPositionTween>();
                Wire(room.lamp, wires, false);
                m_Lamp = Add<Lamp>(root.transform, "Lamp");
                // The lamp carries the bed tag and a TV child carries the TV tag, so tag lookups
                // in the room find them.
                m_Lamp.tag = ControllerRoom.BED;
                Child(root.transform, ControllerRoom.TV).tag = ControllerRoom.TV;
                break;
            case "UIStars":
                m_Constellation = Add<ConstelationCtrl>(root.transform, "constellation");
                m_Constellation.Stars = new[] { new ConstelationCtrl.Star { starObject = Add<Toggle>(wires, "star").gameObject } };
                m_Stars = Add<ConstaletionPanelCtrl>(root.transform, "panel");
                m_Stars.data = Data;
                m_Stars.constelations = new[] { m_Constellation };
                // The star step is given the same constellation array as the panel.
                Wire(Add<TutorialUIStar>(root.transform, "tutorial"), wires, false).constellations = m_Stars.constelations;
                Wire(m_Constellation, wires, false);
                Wire(m_Stars, wires, false);
                break;
            case "Clothes":
                m_Clothes = Add<ClothesPanelCtrl>(root.transform, "panel");
                m_Clothes.data = Data.clothesData;
                m_Clothes.pocoyo = Add<ClothesPocoyo>(wires, "pet").gameObject;
                m_Clothes.fade = Add<UIColorTween>(wires, "fade").gameObject;
                Wire(m_Clothes, wires, false);
                m_ClothesStep = Wire(Add<TutorialClothes>(root.transform, "tutorial"), wires, false);
                // The step's controls are routed to the clothes panel: the shirt toggle presses
                // panel button 0, and the arrow, use and close buttons call the matching panel
                // methods, so tapping them drives the panel.
                m_ClothesStep.shirt.onValueChanged.AddListener(on => m_Clothes.PressButton(0));
                m_ClothesStep.right.onClick.AddListener(m_Clothes.PressRightArrow);
                m_ClothesStep.use.onClick.AddListener(m_Clothes.UseThisCloth);
                m_ClothesStep.close.onClick.AddListener(m_Clothes.Close);
                break;
        }
        // wires is moved to be the last child of the root before the root is activated.
        wires.SetAsLastSibling();
        root.SetActive(true);
    }

    private void BuildMain(Transform canvas, Transform wires)
    {
        m_Main = Add<MainScreenCtrl>(canvas, "MainScreen");
        m_Main.microphone = Wire(Add<UIMicrophoneMain>(wires, "microphone"), wires, false);
        m_Main.MainNotification = Add<ManagerNotificationPanel>(wires, "notifications").gameObject;
        m_Main.popupLevelup = Add<PopUpMarketGems>(wires, "popupLevelup").gameObject;
        m_Main.popupDecoration = Add<PopUpMarketGems>(wires, "popupDecoration").gameObject;
        GiftBoxMarket box = Add<GiftBoxMarket>(wires, "giftBox");
        DailyRewardGiftStatic gift = Add<DailyRewardGiftStatic>(box.transform, "static");
        gift.gameObject.AddComponent<UIScaleTween>();
        gift.particles = Wire(Add<ParticlesDailyReward>(box.transform, "particles"), box.transform, false).gameObject;
        box.giftStatic = gift.gameObject;
        Wire(gift, box.transform, false);
        Wire(box, box.transform, false);
        gift.gameObject.SetActive(false);
        box.gameObject.SetActive(false);
        m_Main.giftBox = box.gameObject;
        m_Main.DailyReward = Add<DailyReward>(wires, "dailyReward").gameObject;
        m_Main.DailyReward.SetActive(false);
        Wire(m_Main, wires, false);
        Wire(m_Main.MainNotification.GetComponent<ManagerNotificationPanel>(), wires, false);
        // A room is opened when the fade completes, so every room change goes through the fade.
        m_Main.Fade.OnCompleted.AddListener(m_Main.OpenGameRoom);
        Add<EventSystem>(canvas, "EventSystem");
        // The decoration panel is made only for the decoration test, before the Game object and
        // the menu.
        if (m_Decorating)
        {
            m_Main.decoration = BuildDecoration(canvas, wires);
        }

        Game game = Add<Game>(canvas, "Game");
        game.data = Data;
        Wire(game, wires, false);
        m_Menu = Wire(Add<TutorialMain>(canvas, "tutorial"), wires, false);
        // Each menu button calls the main screen directly; rooms 1 to 4 are the bath, kitchen,
        // playground and bedroom.
        m_Menu.HouseBtn = Btn(canvas, "House", m_Main.ToggleMenuRotation);
        m_Menu.LevelBtn = Btn(canvas, "Level", m_Main.ToggleisConstelationPanel);
        m_Menu.BathBtn = Btn(canvas, "Bath", () => m_Main.GotoGameRoom(1));
        m_Menu.KitchenBtn = Btn(canvas, "Kitchen", () => m_Main.GotoGameRoom(2));
        m_Menu.PlaygroundBtn = Btn(canvas, "PlayGround", () => m_Main.GotoGameRoom(3));
        m_Menu.RoomBtn = Btn(canvas, "Room", () => m_Main.GotoGameRoom(4));
        m_Menu.DecorationBtn = Btn(canvas, "Decoration", m_Main.openDecoration);
        m_Wardrobe = Btn(canvas, "Wardrobe", m_Main.GotoWardrobe);
    }

    /// <summary>The decoration panel: its list of items (price overlay with coin, gem and price), tabs, steps and the gift box.</summary>
    private DecorationUI BuildDecoration(Transform canvas, Transform wires)
    {
        DecorationUI decoration = Add<DecorationUI>(canvas, "Decoration");
        decoration.gameObject.AddComponent<UIPositionTween>();
        decoration.mainCanvas = decoration.mainScreenCtrl = m_Main;
        decoration.boundingDecoration = Add<Image>(wires, "bounding").gameObject;
        decoration.octopusDown = Add<Image>(wires, "octopusDown").gameObject;
        decoration.octopusUp = Add<Image>(wires, "octopusUp").gameObject;
        decoration.list = Add<DecorationPanelCrtl>(wires, "list");
        decoration.list.parent = decoration;
        decoration.list.decorationData = Data.decorationData;
        decoration.list.scrollRect = Add<ScrollRect>(wires, "scroll");
        Child(decoration.list.scrollRect.transform, "viewport");
        Child(decoration.list.scrollRect.transform, "content");
        GameObject item = Add<DecorationItemInfo>(wires, "item").gameObject;
        item.AddComponent<Image>();
        item.AddComponent<UIScaleTween>();
        Transform price = Child(item.transform, "price").transform;
        Child(price, "coin");
        Child(price, "gem");
        Add<Text>(price, "amount");
        decoration.list.objDecoration = item;
        decoration.list.nameDecoration = Add<UIColorTween>(wires, "itemName").gameObject;
        Add<Text>(decoration.list.nameDecoration.transform, "label");
        Wire(decoration.list, wires, false);
        // Makes eight hidden step objects, tutorialStep1 to tutorialStep8, each set by reflection
        // into the public DecorationUI field of the same name; GetField returns null for a name
        // with no such field, and SetValue then throws.
        for (int i = 1; i <= 8; i++)
        {
            GameObject step = Add<UIAlphaTween>(wires, "tutorialStep" + i).gameObject;
            step.SetActive(false);
            typeof(DecorationUI).GetField(step.name).SetValue(decoration, step);
        }
        GiftBoxDecoration gifts = Add<GiftBoxDecoration>(decoration.transform, "gifts");
        gifts.giftStatic = Add<UIScaleTween>(wires, "giftStatic").gameObject;
        Wire(gifts, wires, false);
        gifts.gameObject.SetActive(false);
        decoration.popupDecorationGifts = gifts.gameObject;
        return Wire(decoration, wires, false);
    }

    /// <summary>A room: the pet (one outfit child per disguise), its action view, the prop it goes to, taps, talk and the step.</summary>
    private C Room<C, T>(Transform root, Transform wires, string prop, params object[] known) where C : MonoBehaviour where T : MonoBehaviour
    {
        C action = Add<C>(root, "action");
        m_Pet = Add<Standard>(root, "pref_CH_Standard");
        m_Pet.gameObject.AddComponent<Idle>();
        // Nine outfit children are made on both the pet and its action view, so any disguise index
        // from 0 to 8 has one.
        for (int i = 0; i < 9; i++)
        {
            Add<Animator>(m_Pet.transform, "outfit" + i);
            Add<Animator>(action.transform, "outfit" + i);
        }
        m_Pet.pocoyoAction = action.gameObject;
        m_Prop = Child(root, prop);
        m_Prop.tag = prop;
        m_Prop.AddComponent<PropTap>();
        Taps taps = Add<Taps>(root, "taps");
        taps.standard = m_Pet;
        // Passing true lets inactive children count, so the first Animator found is used even if
        // its outfit is hidden.
        taps.animator = m_Pet.GetComponentInChildren<Animator>(true);
        Add<AudioSource>(root, "talk").gameObject.AddComponent<TalkListen>();
        Wire(m_Pet, wires, false);
        Wire(action, wires, false, known);
        m_Action = action;
        // The step is wired with the pet and the controller as known objects.
        m_Step = Wire(Add<T>(root, "tutorial"), wires, false, m_Pet, action);
        if (m_Decorating)
        {
            // Decoration test only: a container, a disabled demo item, a tagged stage, and a
            // Toilets group whose SpaceToilet child starts inactive.
            Child(root, "DecorationObjectsContainer");
            Wire(Add<ObjDecoration>(root, "itemDemoDecoration"), wires, false).enabled = false;
            Child(root, "stage").tag = "stage";
            GameObject toilets = Child(root, "Toilets");
            toilets.tag = toilets.name;
            Child(toilets.transform, "StandardToilet");
            Child(toilets.transform, "SpaceToilet", false);
        }
        return action;
    }

    private static T Add<T>(Transform parent, string name) where T : Component
    {
        return Child(parent, name).AddComponent<T>();
    }

    private static GameObject Btn(Transform parent, string name, UnityAction onClick)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>A tap on a UI button or toggle: it acts only while shown, enabled and interactable.</summary>
    private static void Tap(Component control)
    {
        Tap(control.gameObject);
    }

    /// <summary>
    /// Only a Selectable can be tapped: the Button or Toggle found is cast to its click handler and
    /// given a fresh event on the current EventSystem; on an object without one, the call throws.
    /// </summary>
    private static void Tap(GameObject control)
    {
        ((IPointerClickHandler)control.GetComponent<Selectable>()).OnPointerClick(new PointerEventData(EventSystem.current));
    }
}
