// Rooms: a tap on a prop walks the pet there, its room controller runs the action (the clip's events
// called as the clip would), and the needs, inventory and scenes change.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds one room with Room&lt;T&gt;, taps or drags its props, and calls the clip's
/// event methods by hand through m_Clip. It then checks the save's needs, inventory and level
/// points, or which scene became active.
/// </summary>
public class RoomTests : GameTest
{
    /// <summary>Runs SGameIA's need timers, as the Main scene's Game object does.</summary>
    public class NeedsRunner : MonoBehaviour
    {
    }

    /// <summary>
    /// The walking pet that Room builds; GoTo and EndedAndPetBack check whether it is shown or
    /// hidden.
    /// </summary>
    private Standard m_Pet;
    private MainScreenCtrl m_Menu;
    /// <summary>
    /// Animator of the pet's action view; the tests read the bools and integers that the room
    /// controllers set on it.
    /// </summary>
    private Animator m_Action;
    /// <summary>
    /// ManagerActions on the same object as m_Action, so a test calls activateObjects, endLoop or
    /// endAction where the clip's events would fire.
    /// </summary>
    private ManagerActions m_Clip;

    private SGamePackageSave Save
    {
        // Read through GetInstance on every use, so a test sees whatever instance the game holds
        // at that moment.
        get { return SGamePackageSave.GetInstance(); }
    }

    /// <summary>The Main scene's part that a room action touches (menu, listener, taps, the pet) and the pet's
    /// action view with the room controller T; the clip's events reach T through ManagerActions.</summary>
    private T Room<T>() where T : MonoBehaviour
    {
        // The need timers run on a NeedsRunner under a new Game object, which the test owns for
        // its whole run.
        SGameIA.init(Data, new GameObject("Game").AddComponent<NeedsRunner>());
        new GameObject("EventSystem").AddComponent<EventSystem>();
        m_Menu = Make<MainScreenCtrl>("MainScreen", new GameObject("Canvas").transform);
        m_Menu.enabled = false;
        ManagerNotificationPanel badges = Make<ManagerNotificationPanel>("Notifications");
        // An empty notifications array gives the badge panel no entries to show.
        badges.notifications = new ManagerNotificationPanel.notificationsData[0];
        m_Menu.MainNotification = Activate(badges).gameObject;
        m_Menu.microphone = Wire(Make<UIMicrophoneMain>("Microphone"));
        Activate(Wire(m_Menu));
        GameObject voice = new GameObject("Listener");
        voice.AddComponent<AudioSource>();
        // The listener's TalkListen sits beside an AudioSource on the same object, and later gets
        // the same pet and Animator as Taps.
        TalkListen listen = voice.AddComponent<TalkListen>();
        Taps taps = new GameObject("Taps").AddComponent<Taps>();

        m_Pet = Make<Standard>("Pet");
        m_Pet.gameObject.AddComponent<Idle>();
        Animator look = Child(m_Pet.transform, "Outfit").AddComponent<Animator>();
        // The walking pet's visible Animator reports its state tagged Idle, so Taps and TalkListen
        // see the pet at rest.
        look.SetStateTag("", "Idle");
        T room = Make<T>("PetAction");
        m_Action = Child(room.transform, "Outfit").AddComponent<Animator>();
        m_Clip = m_Action.gameObject.AddComponent<ManagerActions>();
        // Clip events on ManagerActions reach the room controller through pocoyoController, and
        // the pet shows that same object through pocoyoAction.
        m_Clip.pocoyoController = room.gameObject;
        m_Pet.pocoyoAction = room.gameObject;
        m_Pet.cameraController = new GameObject("Camera").AddComponent<CameraController>();
        m_Pet.speed = 1f;
        // The pet's max transform sits at x 20, well past any prop the tests place (at most walked
        // + 0.3).
        Wire(m_Pet).max.position = new Vector3(20, 0, 0);
        Wire(room);
        taps.standard = listen.standard = m_Pet;
        taps.animator = listen.animator = look;
        Activate(m_Pet);
        // One step runs before the room is handed back, so each test starts after the scene's
        // first frame.
        Host.Step();
        return room;
    }

    /// <summary>A tap on a room prop: the pet walks to it, hides, and its action view shows the prop's action.</summary>
    private void GoTo(string tag, float x = 0.2f, bool stays = true)
    {
        GameObject prop = new GameObject(tag);
        // Rooms tell props apart by tag, so the prop's tag is the room constant itself, for
        // example ControllerRoom.TRAIN.
        prop.tag = tag;
        prop.transform.position = new Vector3(x, 0, 0);
        prop.AddComponent<PropTap>();
        Host.Click(prop);
        Host.StepSeconds(1f);
        // With stays true the pet is hidden and its action view shown. With stays false, as for
        // the closet, the pet stays visible and the action view stays hidden.
        Assert.NotEqual(stays, m_Pet.gameObject.activeSelf);
        Assert.Equal(stays, m_Pet.pocoyoAction.activeSelf);
    }

    private static Vector3 OnScreen(Vector3 world)
    {
        // World positions become pixel positions through Camera.main, because the pointer is set
        // in screen space.
        return Camera.main.WorldToScreenPoint(world);
    }

    /// <summary>A drag as the engine delivers it: press over the object, move the pointer, release.</summary>
    private static void Drag(Component c, params Vector3[] path)
    {
        // The pointer is put on the object before OnMouseDown, so the press starts exactly over
        // it.
        Input.SetMousePosition(OnScreen(c.transform.position));
        c.SendMessage("OnMouseDown");
        foreach (Vector3 p in path)
        {
            Input.SetMousePosition(OnScreen(p));
            // Three steps at each waypoint let the dragged object follow the pointer before it
            // moves again.
            Host.Step(3);
        }
        // The release comes at the last waypoint; with an empty path the object is released where
        // it was pressed.
        c.SendMessage("OnMouseUp");
    }

    private static GameObject Solid(string name, string tag, Vector3 at, bool trigger)
    {
        GameObject go = new GameObject(name);
        go.tag = tag;
        go.transform.position = at;
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        // Trigger messages need a Rigidbody on at least one of the two colliders, and a kinematic
        // one keeps the object still under gravity.
        if (trigger)
        {
            go.AddComponent<Rigidbody>().isKinematic = true;
        }
        return go;
    }

    private void EndedAndPetBack()
    {
        // The clip's last event ends the action; after one step the pet is back, the action view
        // is hidden, the decoration button can be used and no errors were logged.
        m_Clip.endAction();
        Host.Step();
        Assert.True(m_Pet.gameObject.activeSelf);
        Assert.False(m_Pet.pocoyoAction.activeSelf);
        Assert.True(m_Menu.decorationButton.interactable);
        Assert.Empty(Host.Errors);
    }

    // ---- walk and go to a prop ----

    [Fact]
    public void HoldToWalkThenTapAPropRunsItsActionUntilTheClipEnds()
    {
        UICloserValues bars;
        ControllerRoom room = Bedroom(out bars);
        Animator look = m_Pet.GetComponentInChildren<Animator>();
        // After 8.1 seconds at rest the pet has picked an idle variant between 1 and Idle_5.
        Host.StepSeconds(8.1f);
        Assert.InRange(look.GetInteger("TypeIdle"), 1, Idle.Idle_5);
        Transform ground = m_Pet.backGround.transform;
        // Holding the button at three quarters of the screen width for one second moves the
        // background to a positive x.
        Input.SetMousePosition(new Vector3(Screen.width * 0.75f, Screen.height / 2f, 0));
        Input.SetMouseButton(0, true);
        Host.StepSeconds(1f);
        float walked = ground.localPosition.x;
        Assert.True(walked > 0f);
        Input.SetMouseButton(0, false);
        Host.StepSeconds(1f);
        // Once the button is released the background does not move again, checked to three
        // decimals.
        Assert.Equal(walked, ground.localPosition.x, 3);

        // The prop sits 0.3 right of where the walk stopped, and the background ends at the prop's
        // x: if walked is 1.2, it ends at 1.5.
        GoTo(ControllerRoom.TRAIN, walked + 0.3f);
        Assert.Equal(walked + 0.3f, ground.localPosition.x, 3);
        Assert.True(room.train.GetBool("train"));
        m_Clip.activateObjects();
        // The train's activateObjects leaves happiness at 90.
        Assert.Equal(90, Save.m_happiness);
        uint xp = Save.m_LevelPoints;
        EndedAndPetBack();
        Assert.False(room.train.GetBool("train"));
        // Ending the action adds 5 level points and clears the train bool.
        Assert.Equal(xp + 5, Save.m_LevelPoints);
    }

    // ---- kitchen ----

    /// <summary>The fridge strip and its food prefab (amount; the icon and its collider on a child), fed from the fridge inventory.</summary>
    private ScrollFood Fridge(ControllerKitchen kitchen, Transform mouth)
    {
        ScrollFood strip = Make<ScrollFood>("Fridge");
        // The strip carries the TABLE tag, the same one the test taps.
        strip.tag = ControllerKitchen.TABLE;
        strip.transform.position = new Vector3(-3.4f, 0, 0);
        GameObject food = Child(strip.transform, "Food");
        Food f = food.AddComponent<Food>();
        f.textMesh = food.AddComponent<TextMesh>();
        GameObject icon = Child(food.transform, "Icon");
        // The icon's BoxCollider is what receives the mouse events that Drag sends.
        icon.AddComponent<BoxCollider>();
        f.icon = icon.AddComponent<Icon>();
        f.icon.spriteRenderer = icon.AddComponent<SpriteRenderer>();
        f.icon.icon = Child(icon.transform, "Image");
        // Each food icon knows the mouth it is dropped on and the kitchen that eats the food.
        f.icon.pointMouth = mouth;
        f.icon.controllerKitchen = kitchen;
        // prefFood is the template that the strip copies for each fridge food.
        strip.prefFood = food;
        Activate(Wire(strip));
        Host.Step();
        return strip;
    }

    [Fact]
    public void FoodDraggedToTheMouthIsEatenAndTheEmptyFridgeShowsTheCart()
    {
        ControllerKitchen kitchen = Room<ControllerKitchen>();
        GameObject mouth = Solid("Mouth", "Mouth", new Vector3(0, 3, 0), true);
        ScrollFood strip = Fridge(kitchen, mouth.transform);
        // The strip stays hidden until the table action's activateObjects shows it.
        Assert.False(strip.gameObject.activeSelf);
        // Hunger starts at 40 so that one eaten food can be seen to raise it to 60.
        Save.m_hungry = 40;
        GoTo(ControllerKitchen.TABLE);
        m_Clip.activateObjects();
        Assert.True(strip.gameObject.activeSelf);
        Assert.True(kitchen.buttonsContainer.activeSelf);

        Icon icon = strip.GetComponentsInChildren<Icon>()[0];
        Drag(icon, mouth.transform.position);
        Host.StepSeconds(0.5f);
        Assert.Equal(60, Save.m_hungry);
        Assert.True(m_Action.GetBool("openMouth"));
        // One eaten food empties the new game's fridge, so the strip shows its shopping cart
        // button.
        Assert.Empty(Save.m_inventory.fridgeElements());
        Assert.True(strip.Btn_shoppingCart.gameObject.activeSelf);

        // exitAction hides the kitchen buttons before the clip ends the action.
        kitchen.exitAction();
        Assert.False(kitchen.buttonsContainer.activeSelf);
        EndedAndPetBack();
    }

    [Fact]
    public void BrowsingAFullFridgeBringsInTheNextFood()
    {
        // Foods 1, 2 and 3 are added to the new game's food 36, so four foods sit in the fridge.
        foreach (int id in new[] { 1, 2, 3 })
        {
            Save.m_inventory.addFood(id);
        }
        ControllerKitchen kitchen = Room<ControllerKitchen>();
        ScrollFood strip = Fridge(kitchen, new GameObject("Mouth").transform);
        GoTo(ControllerKitchen.TABLE);
        m_Clip.activateObjects();
        // Only three of the four foods are shown at once, and the right arrow offers the next one.
        Assert.Equal(3, strip.GetComponentsInChildren<Food>().Length);
        Assert.True(strip.btnRight.gameObject.activeSelf);

        BtnScroll arrows = new GameObject("Arrows").AddComponent<BtnScroll>();
        arrows.scrollFood = strip;
        arrows.pressRightButton();
        Host.StepSeconds(1f);
        Food[] shown = strip.GetComponentsInChildren<Food>();
        Assert.Equal(3, shown.Length);
        // After the right press three foods are still shown, and food 3 is now among them.
        Assert.Contains(shown, f => f.getIdFood() == 3);
        Assert.Empty(Host.Errors);
    }

    /// <summary>A sprite whose name may be read only a bounded number of times, so an endless search fails.</summary>
    private class CountedSprite : Sprite
    {
        /// <summary>
        /// Counts every read of name; the getter fails the test at the 50th.
        /// </summary>
        private int m_Reads;

        public override string name
        {
            get { Assert.True(++m_Reads < 50); return base.name; }
            set { base.name = value; }
        }
    }

    /// <summary>The fridge strip over foods 36, 1, 2 and 3 whose icon is changed first (null: missing), at the table.</summary>
    private ScrollFood FridgeAtTable(Sprite icon, params int[] changed)
    {
        foreach (int id in new[] { 1, 2, 3 })
        {
            Save.m_inventory.addFood(id);
        }
        foreach (int id in changed)
        {
            // A UID that is not in food gives k = -1, and the list indexer then throws
            // ArgumentOutOfRangeException.
            int k = Data.foodDataItem.food.FindIndex(f => f.UID == id);
            FoodDataItem.FoodItem item = Data.foodDataItem.food[k];
            item.icon = icon;
            Data.foodDataItem.food[k] = item;
        }
        ControllerKitchen kitchen = Room<ControllerKitchen>();
        ScrollFood strip = Fridge(kitchen, Solid("Mouth", "Mouth", new Vector3(0, 3, 0), true).transform);
        GoTo(ControllerKitchen.TABLE);
        m_Clip.activateObjects();
        return strip;
    }

    private static int[] Shown(ScrollFood strip)
    {
        // The ids are sorted, so the checks do not depend on the order the strip shows them in.
        return strip.GetComponentsInChildren<Food>().Select(f => f.getIdFood()).OrderBy(id => id).ToArray();
    }

    [Fact]
    public void AFoodWithoutIconLeavesTheFridgeAndTheOthersShowOnce()
    {
        // Food 2 gets a null icon, so only 1, 3 and 36 are shown, each once.
        ScrollFood strip = FridgeAtTable(null, 2);
        Host.Step();
        Assert.Equal(new[] { 1, 3, 36 }, Shown(strip));
    }

    [Fact]
    public void EatingBringsInTheNextFoodWhenAllFoodsLookAlike()
    {
        // All four foods share one sprite named food_same, and CountedSprite fails if that name is
        // read 50 times.
        ScrollFood strip = FridgeAtTable(new CountedSprite { name = "food_same" }, 36, 1, 2, 3);
        Drag(strip.GetComponentsInChildren<Icon>()[0], new Vector3(0, 3, 0));
        Host.StepSeconds(1f);
        // After one food is eaten, 1, 2 and 3 are shown, so 36 left the strip and the search for
        // the next food ended.
        Assert.Equal(new[] { 1, 2, 3 }, Shown(strip));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AfterEatingOneOfTwoADropAwayFromTheMouthEatsNothing()
    {
        // A second unit of 36 gives the fridge two of it, so one is left after the first meal.
        Save.m_inventory.addFood(36);
        Save.m_hungry = 40;
        Icon icon = FridgeAtTable(null).GetComponentsInChildren<Icon>()[0];
        Drag(icon, new Vector3(0, 3, 0));
        Host.StepSeconds(1f);
        // The second drop lands at (-3.4, -3), away from the mouth at (0, 3), so hunger stays at
        // 60 and one unit of 36 is left.
        Drag(icon, new Vector3(-3.4f, -3, 0));
        Host.StepSeconds(1f);
        Assert.Equal(60, Save.m_hungry);
        Assert.Equal(1, Save.m_inventory.fridgeElements().Single(f => f.IdFood == 36).Amount);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheFridgeOrTheEmptyFridgesCartOpensTheFoodMarket(bool emptyFridge)
    {
        ControllerKitchen kitchen = Room<ControllerKitchen>();
        if (emptyFridge)
        {
            // Removing food 36 empties the new game's fridge, so the strip shows only the cart.
            Save.m_inventory.removeFood(36, true);
            ScrollFood strip = Fridge(kitchen, new GameObject("Mouth").transform);
            GoTo(ControllerKitchen.TABLE);
            m_Clip.activateObjects();
            Assert.True(strip.Btn_shoppingCart.gameObject.activeSelf);
            strip.clickShowppingCart();
            Host.StepSeconds(1f);
            // The cart sets IsLastScreenMarket before the market scene loads.
            Assert.True(SPermanetVariables.IsLastScreenMarket);
        }
        else
        {
            // Tapping the fridge prop goes to the market directly, without the strip.
            GoTo(ControllerKitchen.FRIDGE);
            Host.Step();
        }
        Assert.Equal("Assets/Scenes/UIMarket.unity", SceneManager.GetActiveScene().path);
        Assert.Empty(Host.Errors);
    }

    // ---- bath ----

    [Fact]
    public void ShowerWithSpongeAndShowerDragsCleansThePet()
    {
        ControllerBath bath = Room<ControllerBath>();
        // The bath object gets a CapsuleCollider, as the bath controller's room object.
        bath.gameObject.AddComponent<CapsuleCollider>();
        Sponge sponge = Wire(new GameObject("Sponge").AddComponent<Sponge>());
        sponge.tag = ControllerBath.SHOWER;
        sponge.transform.position = new Vector3(0, 2, 0);
        sponge.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        Shower shower = Wire(new GameObject("Shower").AddComponent<Shower>());
        shower.tag = ControllerBath.SHOWER;
        shower.transform.position = new Vector3(0, 4, 0);
        // The water is a trigger so that the sponge passing through it is detected; the body is a
        // solid collider, and the sponge's point aims at it.
        GameObject water = Solid("Water", "Obvonix", new Vector3(-2, 2, 0), true);
        GameObject body = Solid("Body", "body", new Vector3(2, 2, 0), false);
        sponge.point = body.transform;
        Save.m_hygiene = 40;
        GoTo(ControllerBath.SHOWER);
        Assert.True(m_Action.GetBool("shower"));
        m_Clip.activateObjects();
        // The shower's activateObjects raises hygiene from 40 to 70.
        Assert.Equal(70, Save.m_hygiene);

        Drag(sponge, water.transform.position, new Vector3(0, 2, 0));
        // The sponge dipped in the water and brought back leaves at least one child on the body,
        // and getShower stays false.
        Assert.True(body.transform.childCount > 0);
        Assert.False(m_Action.GetBool("getShower"));
        Drag(shower, new Vector3(1, 3, 0));
        // Dragging the shower makes a rain(Clone) copy while the pet stays in the shower state.
        Assert.NotNull(GameObject.Find("rain(Clone)"));
        Assert.False(m_Action.GetBool("clearedUp"));
        Assert.True(m_Action.GetBool("shower"));

        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Console output is captured around exitAction and given back in finally, even if
        // exitAction throws, so its text can be searched for errors.
        Console.SetOut(log);
        try
        {
            bath.exitAction();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.DoesNotContain("Error:", log.ToString());
        Assert.True(m_Action.GetBool("exitShower"));
        EndedAndPetBack();
        // Cleanness ends at 70 once the action is over.
        Assert.Equal(70, Save.m_cleanness);
    }

    [Theory]
    [InlineData("Prop_02", "sink", 10)]
    [InlineData("Prop_03", "bath", 40)]
    [InlineData("Prop_04", "toilet", -5)]
    public void SinkBathAndToiletLoopUntilTheirCountThenEnd(string prop, string flag, int hygiene)
    {
        ControllerBath bath = Room<ControllerBath>();
        bath.gameObject.AddComponent<CapsuleCollider>();
        // Two loops for each prop, so the first endLoop keeps the action going and the second ends
        // it.
        bath.loopsSink = bath.loopsBath = bath.loopsToilet = 2;
        Save.m_hygiene = 50;
        GoTo(prop);
        Assert.True(m_Action.GetBool(flag));
        // Hygiene changes at the tap itself, before any clip event: 50 becomes 60 at the sink, 90
        // in the bath and 45 at the toilet.
        Assert.Equal(50 + hygiene, Save.m_hygiene);
        m_Clip.endLoop();
        Assert.False(m_Action.GetBool("endLoop"));
        m_Clip.endLoop();
        Assert.True(m_Action.GetBool("endLoop"));
        EndedAndPetBack();
    }

    // ---- playground ----

    private ControllerPlayGround Playground()
    {
        ControllerPlayGround room = Room<ControllerPlayGround>();
        room.theGift = Activate(Wire(Make<Gift>("Gift")));
        room.animationDj = new GameObject("Deck", typeof(Renderer)).AddComponent<AnimationDJ>();
        // Deck offset 0 is at rest and offset 1 moves x to 0.5, which the DJ test reads from the
        // material.
        room.animationDj.Offset = new[] { Vector2.zero, new Vector2(0.5f, 0) };
        room.OpenGiftPopupPrefab = new GameObject("GiftPopup", typeof(PopUpMarketGems));
        room.notGemsPopupPrefab = new GameObject("NoGemsPopup", typeof(PopUpMarketGems));
        Host.Step();
        return room;
    }

    [Theory]
    [InlineData("Prop_00", false)]
    [InlineData("Prop_02", true)]
    [InlineData("Prop_03", true)]
    [InlineData("Prop_04", true)]
    [InlineData("Prop_05", false)]
    [InlineData("Prop_06", false)]
    [InlineData("Prop_07", false)]
    public void EachPlaygroundPropPlaysOnceAndGivesExperience(string prop, bool clipStartsIt)
    {
        ControllerPlayGround room = Playground();
        uint xp = Save.m_LevelPoints;
        GoTo(prop);
        // Props 02, 03 and 04 wait for the clip's activateObjects; the others start on the tap.
        if (clipStartsIt)
        {
            m_Clip.activateObjects();
        }
        Assert.Equal(90, Save.m_happiness);
        Material deck = room.animationDj.GetComponent<Renderer>().materials[0];
        Host.Step(3);
        // Only the DJ prop moves the deck's texture offset to 0.5, and exitAction always puts it
        // back to 0.
        Assert.Equal(prop == ControllerPlayGround.DJ ? 0.5f : 0f, deck.GetTextureOffset("_TextureSample0").x);
        room.exitAction();
        Assert.Equal(0f, deck.GetTextureOffset("_TextureSample0").x);
        // At least 5 level points are added; the check uses at least because props may differ in
        // how many they give.
        Assert.True(Save.m_LevelPoints >= xp + 5);
        EndedAndPetBack();
    }

    [Fact]
    public void DanceFloorBoughtWith500GemsOpensTheGiftAndDances()
    {
        ControllerPlayGround room = Playground();
        // 620 gems less the 500 the dance floor costs leaves 120, which the menu's gems text must
        // show.
        Save.m_Gems = 620;
        GoTo(ControllerPlayGround.DANCE);
        PopUpMarketGems popup = m_Menu.GetComponentInChildren<PopUpMarketGems>();
        popup.confirm();
        Host.Step();
        Assert.Equal(120, Save.m_Gems);
        Assert.True(Save.isGiftBought);
        Assert.Equal("120", m_Menu.Gems.text);
        Assert.Null(m_Menu.GetComponentInChildren<PopUpMarketGems>());

        // The gift's clip events are called in clip order, and 1.5 seconds later the gift is
        // hidden and the dance is shown.
        m_Clip.changeGift();
        m_Clip.particlesGift();
        m_Clip.endOpenGift();
        Host.StepSeconds(1.5f);
        Assert.False(room.theGift.gameObject.activeSelf);
        Assert.True(room.GameObjectDance.activeSelf);
        Assert.Equal(90, Save.m_happiness);
        room.exitAction();
        EndedAndPetBack();
    }

    [Fact]
    public void DanceFloorWithTooFewGemsSendsToTheGemsMarket()
    {
        Playground();
        Save.m_Gems = 100;
        GoTo(ControllerPlayGround.DANCE);
        // Confirming with 100 gems opens a second popup, the no-gems one, at index 1.
        m_Menu.GetComponentInChildren<PopUpMarketGems>().confirm();
        PopUpMarketGems noGems = m_Menu.GetComponentsInChildren<PopUpMarketGems>()[1];
        noGems.confirm();
        Host.Step();
        // The gems stay at 100 and the game moves to the gems market scene.
        Assert.Equal(100, Save.m_Gems);
        Assert.True(SPermanetVariables.GotoGems);
        Assert.Equal("Assets/Scenes/UIGems.unity", SceneManager.GetActiveScene().path);
    }

    [Fact]
    public void DjBothPlatesTappedInTurn_BothDecksComeBack()
    {
        ControllerPlayGround room = Playground();
        GoTo(ControllerPlayGround.DJ);
        room.PlayPocoyoDJ(0);
        Host.StepSeconds(0.5f);
        // The second plate starts half a second after the first, and two seconds later both decks
        // are back at full volume.
        room.PlayPocoyoDJ(1);
        Host.StepSeconds(2f);
        Assert.Equal(1f, room.flatLeft.volume);
        Assert.Equal(1f, room.flatRight.volume);
    }

    [Fact]
    public void AnimatedDjTextureShowsTheAnimatedOffset()
    {
        AnimatedDjTexture deck = new GameObject("Deck", typeof(Renderer)).AddComponent<AnimatedDjTexture>();
        deck.Offset = new[] { Vector2.zero, new Vector2(0.5f, 0) };
        // Offset index 1 gives x 0.5 on the material after two steps.
        deck.OffsetIdx = 1;
        Host.Step(2);
        Assert.Equal(0.5f, deck.GetComponent<Renderer>().materials[0].GetTextureOffset("_TextureSample0").x);
    }

    [Fact]
    public void PianoKeySlidOntoAndReleasedOnGoesBackUp()
    {
        Key[] keys = new Key[2];
        for (int i = 0; i < 2; i++)
        {
            keys[i] = new GameObject("Key" + i, typeof(Image), typeof(AudioSource)).AddComponent<Key>();
            keys[i].OnPressed = new UnityEngine.Events.UnityEvent();
            keys[i].Unpressed = new Sprite();
            keys[i].Pressed = new Sprite();
        }
        Host.Step();
        PointerEventData e = new PointerEventData(EventSystem.current);
        keys[0].OnPointerDown(e);
        keys[0].OnPointerExit(e);
        keys[1].OnPointerEnter(e);
        // Pointer-up goes to key 0, the key that got the press, as the event system delivers it,
        // even though the pointer is over key 1.
        keys[0].OnPointerUp(e);
        keys[1].OnPointerExit(e);
        // Key 1, only slid over, must show its Unpressed sprite.
        Assert.Same(keys[1].Unpressed, keys[1].GetComponent<Image>().sprite);
    }

    // ---- bedroom ----

    /// <summary>The bedroom's need bars (the closer) and the lamp's panel and button.</summary>
    private ControllerRoom Bedroom(out UICloserValues bars)
    {
        ControllerRoom room = Room<ControllerRoom>();
        bars = Activate(Wire(Make<UICloserValues>("Bars")));
        room.Closer = Child(bars.transform, "Closer").AddComponent<UIPositionTween>();
        room.lamp = new GameObject("LampUI", typeof(UIPositionTween)).AddComponent<LampBedBehaviour>();
        room.lamp.clickAnim = Child(new GameObject("LampButton", typeof(Button)).transform, "Click").AddComponent<UIPositionTween>();
        room.popupNoSDK.AddComponent<PopUpMarketGems>();
        return room;
    }

    [Fact]
    public void BedAndLampSleepThenWakeUp()
    {
        UICloserValues bars;
        ControllerRoom room = Bedroom(out bars);
        Lamp lamp = new GameObject("Lamp").AddComponent<Lamp>();
        // The lamp carries the BED tag, the same as the bed prop.
        lamp.tag = ControllerRoom.BED;
        GoTo(ControllerRoom.BED);
        Assert.True(m_Action.GetBool("gotoSleep"));
        Assert.True(bars.SleepCtrl.activeSelf);
        Assert.False(bars.HungryCtrl.activeSelf);
        m_Clip.activateObjects();
        Host.StepSeconds(2.1f);
        // After 2.1 seconds asleep idleBed is 1; endIdleBed sets it back to 0, and it returns to 1
        // after another 2.1 seconds.
        Assert.Equal(1, m_Action.GetInteger("idleBed"));
        m_Clip.endIdleBed();
        Assert.Equal(0, m_Action.GetInteger("idleBed"));
        Host.StepSeconds(2.1f);
        Assert.Equal(1, m_Action.GetInteger("idleBed"));

        Save.m_sleep = 50;
        Host.Click(lamp.gameObject);
        Assert.True(room.night.activeSelf);
        Assert.False(room.lightRoom.activeSelf);
        // With the lights off for 4.1 seconds, sleep rises from 50 to 60.
        Host.StepSeconds(4.1f);
        Assert.Equal(60, Save.m_sleep);
        uint xp = Save.m_LevelPoints;
        Host.Click(lamp.gameObject);
        Assert.False(room.night.activeSelf);
        Assert.True(room.lightRoom.activeSelf);
        Assert.NotEqual(0, m_Action.GetInteger("wakeUp"));
        // Turning the light on wakes the pet and adds 15 level points, and sleep then stays at 60.
        Assert.Equal(xp + 15, Save.m_LevelPoints);
        Host.StepSeconds(2.1f);
        Assert.Equal(60, Save.m_sleep);
        EndedAndPetBack();
    }

    [Fact]
    public void GuitarPlaysItsLoopsThenPutsItAway()
    {
        UICloserValues bars;
        ControllerRoom room = Bedroom(out bars);
        room.loopsGuitar = 2;
        GoTo(ControllerRoom.GUITAR);
        Assert.True(room.Guitar.activeSelf);
        Assert.True(bars.HappinessCtrl.activeSelf);
        m_Clip.activateObjects();
        Assert.Equal(90, Save.m_happiness);
        room.touchGuitar();
        // A touch picks a guitar clip type from 1 to 3, and endTouchGuitar sets it back to 0.
        Assert.InRange(room.guitar.GetInteger("guitarType"), 1, 3);
        m_Clip.endTouchGuitar();
        Assert.Equal(0, room.guitar.GetInteger("guitarType"));
        m_Clip.endLoop();
        Assert.True(room.Guitar.activeSelf);
        m_Clip.endLoop();
        // The second endLoop reaches loopsGuitar, puts the guitar away and clears its bool.
        Assert.False(room.Guitar.activeSelf);
        Assert.False(room.guitar.GetBool("guitar"));
        EndedAndPetBack();
    }

    [Theory]
    [InlineData("Prop_02", "Assets/Scenes/VideoYoutube.unity")]
    [InlineData("Prop_05", "Assets/Scenes/Clothes.unity")]
    public void TvAndClosetOpenTheirScreens(string prop, string scene)
    {
        UICloserValues bars;
        Bedroom(out bars);
        // Only the TV hides the pet; the closet keeps it shown.
        GoTo(prop, 0.2f, prop == ControllerRoom.TV);
        Host.StepSeconds(2f);
        Assert.Equal(scene, SceneManager.GetActiveScene().path);
        Assert.Empty(Host.Errors);
    }
}
