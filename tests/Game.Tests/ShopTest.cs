// Scenes of the shop, ads and card game tests, built with the objects their code touches.
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Base for the shop, ads and card game tests: the constructor clears the rewarded video state,
/// sets up the need timers and records every scene load. The Build methods then put together each
/// scene's objects.
/// </summary>
public abstract class ShopTest : GameTest
{
    /// <summary>Inactive holder of the prefabs: what lies under it is copied by Instantiate, never run.</summary>
    private readonly Transform m_Assets;
    /// <summary>
    /// The path of every scene loaded during the test, in load order.
    /// </summary>
    protected readonly List<string> LoadedScenes = new List<string>();

    protected ShopTest()
    {
        // The rewarded video ad state is reset first, so one test's ad cannot carry into the next.
        RewardBasedVideoAd.ResetStandIn();
        GameObject holder = new GameObject("Assets");
        holder.SetActive(false);
        m_Assets = holder.transform;
        // The handler stays on SceneManager.sceneLoaded for the life of the test object.
        SceneManager.sceneLoaded += (scene, mode) => LoadedScenes.Add(scene.path);
        // The room scene's game object has run Game.Awake (SGameIA.init) before any of these screens.
        SGameIA.init(Data, new GameObject("Game").AddComponent<Runner>());
    }

    /// <summary>
    /// Empty host component for SGameIA's timers.
    /// </summary>
    private class Runner : MonoBehaviour
    {
    }

    protected GameObject Prefab(string name)
    {
        // A prefab is a child of the inactive holder, so its components wait until a copy is made.
        return Child(m_Assets, name);
    }

    protected static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        // The child is made active or not by active before the component is added.
        return Child(parent, name, active).AddComponent<T>();
    }

    protected static T Popup<T>(Component screen) where T : Component
    {
        // Gives null when the screen holds no T.
        return screen.GetComponentsInChildren<T>().FirstOrDefault();
    }

    // ---- UIGems scene ----

    protected MarketGemsPanelCtrl BuildGemsScene()
    {
        MarketGems market = Make<MarketGems>("MarketGems");
        market.Coins = Add<Text>(market.transform, "Coins");
        market.Gems = Add<Text>(market.transform, "Gems");
        MarketGemsPanelCtrl panel = Make<MarketGemsPanelCtrl>("Panel", market.transform);
        GameObject scroll = Child(panel.transform, "Scroll");
        scroll.AddComponent<ScrollRect>();
        panel.ListContainer = Child(scroll.transform, "List");
        panel.data = Data;
        panel.ListElementPrefab = new List<MarketGemsPanelCtrl.elementObject>();
        // One row prefab for each MarketElement value, so every market item type has a template.
        foreach (MarketGemsPanelCtrl.MarketElement type in Enum.GetValues(typeof(MarketGemsPanelCtrl.MarketElement)))
        {
            panel.ListElementPrefab.Add(new MarketGemsPanelCtrl.elementObject { type = type, element = RowPrefab() });
        }
        GameObject gate = Prefab("Parental");
        PopupControlParental parental = gate.AddComponent<PopupControlParental>();
        parental.question = Add<Text>(gate.transform, "Question");
        // The gate has one question and three answer texts; PassGate picks the right one by value.
        parental.answers = new[] { Add<Text>(gate.transform, "A0"), Add<Text>(gate.transform, "A1"), Add<Text>(gate.transform, "A2") };
        // Each market element type that opens a popup is paired with that popup's prefab.
        panel.popUps = new[]
        {
            new MarketGemsPanelCtrl.popupsOrder { type = MarketGemsPanelCtrl.MarketElement.ME_CONTROLPARENTAL, popup = gate },
            new MarketGemsPanelCtrl.popupsOrder { type = MarketGemsPanelCtrl.MarketElement.ME_GIFTBOX, popup = ConfirmPrefab("ConfirmGift") },
            new MarketGemsPanelCtrl.popupsOrder { type = MarketGemsPanelCtrl.MarketElement.ME_NOADS, popup = ConfirmPrefab("ConfirmNoAds") },
        };
        GameObject box = Prefab("GiftBox");
        GiftBoxMarket gift = box.AddComponent<GiftBoxMarket>();
        gift.giftAnimation = Child(box.transform, "Animation");
        // The gift's static view starts inactive.
        gift.giftStatic = Add<DailyRewardGiftStatic>(box.transform, "Static", false).gameObject;
        panel.giftBoxMarket = box;
        Activate(market);
        Activate(panel);
        // Two steps let the market and the panel build their list rows.
        Host.Step(2);
        return panel;
    }

    private GameObject RowPrefab()
    {
        GameObject row = Prefab("Row");
        MarketGemsElementCtrl ctrl = row.AddComponent<MarketGemsElementCtrl>();
        ctrl.Name = Add<Text>(row.transform, "Name");
        ctrl.Description = Add<Text>(row.transform, "Description");
        ctrl.Price = Add<Text>(row.transform, "Price");
        ctrl.discount = Add<Text>(row.transform, "Discount");
        ctrl.iconGemCoin = Add<Image>(row.transform, "IconGemCoin");
        ctrl.iconButton = Child(row.transform, "IconButton");
        ctrl.Buy = Add<Button>(row.transform, "Buy");
        // The Buy button's child Label is the text that BuyLabel reads.
        Add<Text>(ctrl.Buy.transform, "Label");
        return row;
    }

    protected GameObject ConfirmPrefab(string name)
    {
        GameObject popup = Prefab(name);
        popup.AddComponent<PopUpMarketGems>();
        // PopupBuyData carries the description and price texts of the confirm popup.
        PopupBuyData texts = popup.AddComponent<PopupBuyData>();
        texts.description = Add<Text>(popup.transform, "Description");
        texts.price = Add<Text>(popup.transform, "Price");
        return popup;
    }

    protected static MarketGemsElementCtrl Row(MarketGemsPanelCtrl panel, MarketGemsPanelCtrl.MarketElement type)
    {
        // Gives null when no row shows that item type.
        return panel.ListContainer.GetComponentsInChildren<MarketGemsElementCtrl>().FirstOrDefault(r => r.Item == type);
    }

    protected static string BuyLabel(MarketGemsElementCtrl row)
    {
        return row.Buy.GetComponentInChildren<Text>().text;
    }

    /// <summary>Taps the right answer of the open parental gate ("a x b").</summary>
    protected static void PassGate(MarketGemsPanelCtrl panel)
    {
        PopupControlParental gate = Popup<PopupControlParental>(panel);
        // The question is split on x and parsed, so "3 x 4" gives 12 and the answer whose text is
        // "12" is tapped; non-numeric parts make int.Parse throw.
        int[] factors = gate.question.text.Split('x').Select(s => int.Parse(s.Trim())).ToArray();
        gate.answer(Array.FindIndex(gate.answers, a => a.text == (factors[0] * factors[1]).ToString()));
        Host.Step();
    }

    // ---- Main scene (main screen canvas) ----

    /// <summary>The main screen as Main.unity holds it (Canvas/MainScreen), started with the game out of its tutorials.</summary>
    protected MainScreenCtrl BuildMainScreen()
    {
        SGamePackageSave save = SGamePackageSave.GetInstance();
        // The tutorials and the daily reward are marked done before the screen is made, so it
        // opens without them.
        save.NeedPlayTutorial = false;
        save.NeedPlayDecorationTutorial = false;
        save.m_DailyRewardDone = true;
        GameObject canvas = new GameObject("Canvas");
        MainScreenCtrl main = Make<MainScreenCtrl>("MainScreen", canvas.transform);
        Transform t = main.transform;
        main.microphone = Add<UIMicrophoneMain>(t, "Microphone");
        main.microphone.button = Child(main.microphone.transform, "Button");
        main.BlockedScreen = Child(t, "Blocked", false);
        main.DailyReward = Child(t, "DailyReward", false);
        main.Level = Add<Image>(t, "Level");
        main.LevelText = Add<Text>(t, "LevelText");
        main.StarsCounter = Child(t, "StarsCounter");
        main.Stars = Add<Text>(t, "Stars");
        main.Sleep = Add<Image>(t, "Sleep");
        main.Hygiene = Add<Image>(t, "Hygiene");
        main.Hungry = Add<Image>(t, "Hungry");
        main.Happiness = Add<Image>(t, "Happiness");
        main.Coins = Add<Text>(t, "Coins");
        main.Gems = Add<Text>(t, "Gems");
        main.TopCoins = Add<Text>(t, "TopCoins");
        main.TopGems = Add<Text>(t, "TopGems");
        main.homeNotification = Child(t, "HomeBadge");
        main.clotheBtnNotification = Child(t, "ClothesBadge");
        main.MainNotification = Add<ManagerNotificationPanel>(t, "Notifications").gameObject;
        // An empty notifications array, the same as in the room tests.
        main.MainNotification.GetComponent<ManagerNotificationPanel>().notifications = new ManagerNotificationPanel.notificationsData[0];
        main.Fade = Add<UIColorTween>(t, "Fade");
        main.popupBuyWelcome = ConfirmPrefab("Welcome");
        main.popupBuyWeekend = ConfirmPrefab("Weekend");
        main.VideoRewardCoins = ConfirmPrefab("VideoCoins");
        main.VideoRewardGems = ConfirmPrefab("VideoGems");
        // The reward panels start hidden.
        main.CoinsVideoReward = Child(t, "CoinsReward", false);
        main.GemsVideoReward = Child(t, "GemsReward", false);
        Activate(main);
        Host.Step();
        return main;
    }

    // ---- UICardGame scene ----

    protected managerCards Cards;
    protected UICardGame CardUI;
    protected PopupPatoBehaviour LifePopup;

    /// <summary>Builds the card game (12 cards, reward infos indexed by card type) when UICardGame.unity loads.</summary>
    protected void BuildCardGameOnLoad()
    {
        // Every load of UICardGame.unity builds a new card game while this handler stays
        // subscribed.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.path == "Assets/Scenes/UICardGame.unity")
            {
                BuildCardGame();
            }
        };
    }

    protected void BuildCardGame()
    {
        GameObject canvas = new GameObject("Canvas");
        CardUI = Make<UICardGame>("UICardGame", canvas.transform);
        Transform t = CardUI.transform;
        ShopMainScreenBehaviour shop = Add<ShopMainScreenBehaviour>(t, "CoinsGems");
        shop.coinsPanel = CounterPanel(shop.transform, "CoinsPanel", CoinsGemsPanel.elementType.ET_COINS);
        shop.gemsPanel = CounterPanel(shop.transform, "GemsPanel", CoinsGemsPanel.elementType.ET_GEMS);
        // Three coin and gem fly-in objects start inactive.
        shop.elementsList = Enumerable.Range(0, 3).Select(i => Add<managerCoinsGems>(shop.transform, "FlyIn" + i, false).gameObject).ToArray();
        CardUI.coinsGems = shop;
        CardUI.lifesObj = Child(t, "Lifes");
        Add<UIScaleTween>(CardUI.lifesObj.transform, "Heart");
        // Count is the second child of Lifes, after Heart, which is where Lives reads it.
        Text lifes = Add<Text>(CardUI.lifesObj.transform, "Count");
        lifes.gameObject.AddComponent<UIScaleTween>();
        lifes.gameObject.AddComponent<UIColorTween>();
        CardUI.popUp = Child(t, "RewardPopup", false);
        CardUI.popupText = Add<Text>(CardUI.popUp.transform, "Text");
        CardUI.popupImage = Add<Image>(CardUI.popUp.transform, "Image");
        CardUI.heartWon = Child(t, "HeartWon", false);
        CardUI.fadeScreen = Child(t, "Fade", false);
        LifePopup = Add<PopupPatoBehaviour>(t, "LifePopup", false);
        LifePopup.video = OfferPanel(LifePopup.transform, "Video");
        // The video offer's second child is its Button object.
        LifePopup.video.transform.GetChild(1).gameObject.AddComponent<Button>();
        LifePopup.gems = OfferPanel(LifePopup.transform, "Gems");
        // The gems offer's price text sits under its Button object.
        Add<Text>(LifePopup.gems.transform.GetChild(1), "Amount");
        LifePopup.exitLose = Child(LifePopup.transform, "ExitLose", false);
        LifePopup.exitWin = Child(LifePopup.transform, "ExitWin", false);
        LifePopup.confirmationExit = Child(LifePopup.transform, "ConfirmExit", false);
        CardUI.popUpPato = LifePopup.gameObject;

        Cards = Make<managerCards>("Cards", canvas.transform);
        Cards.uiCardGame = CardUI;
        Cards.foodData = Data.foodDataItem;
        Cards.clothesData = Data.clothesData;
        Cards.disguisesUID = new[] { 2001, 2002 };
        // Six card infos, one for each reward type, with the units or UID that each reward gives.
        Cards.imageCards = new[]
        {
            new managerCards.CardInfo { type = managerCards.CardType.CT_MONEY, units = 20 },
            new managerCards.CardInfo { type = managerCards.CardType.CT_MANYMONEY, units = 100 },
            new managerCards.CardInfo { type = managerCards.CardType.CT_GEMS, units = 5 },
            new managerCards.CardInfo { type = managerCards.CardType.CT_FOOD, UID = 36, name = "food" },
            new managerCards.CardInfo { type = managerCards.CardType.CT_DISGUISES },
            new managerCards.CardInfo { type = managerCards.CardType.CT_HEART },
        };
        // Twelve cards, each with a Front, a Reverse and a picture under the reverse side's Frame.
        Cards.cardsList = Enumerable.Range(0, 12).Select(i => Card(Cards.transform, i)).ToArray();
        Activate(CardUI);
        Activate(Cards);
    }

    private static GameObject CounterPanel(Transform parent, string name, CoinsGemsPanel.elementType type)
    {
        CoinsGemsPanel panel = Add<CoinsGemsPanel>(parent, name);
        panel.gameObject.AddComponent<UIScaleTween>();
        panel.type = type;
        panel.textElement = Add<Text>(panel.transform, "Text").gameObject;
        panel.textElement.AddComponent<UIScaleTween>();
        return panel.gameObject;
    }

    private static GameObject OfferPanel(Transform parent, string name)
    {
        GameObject panel = Child(parent, name, false);
        Child(panel.transform, "Text");
        Child(panel.transform, "Button");
        return panel;
    }

    private static GameObject Card(Transform parent, int index)
    {
        GameObject card = Child(parent, "Card" + index);
        card.AddComponent<Button>();
        card.AddComponent<UIRotationTween>();
        card.AddComponent<UIShakeTween>();
        cardBehaviour behaviour = card.AddComponent<cardBehaviour>();
        behaviour.front = Child(card.transform, "Front");
        behaviour.reverse = Child(card.transform, "Reverse");
        Add<Image>(Child(behaviour.reverse.transform, "Frame").transform, "Picture");
        return card;
    }

    protected int[] CardsOf(managerCards.CardType type)
    {
        // Gives the indexes, from 0 to 11, of the cards of one type.
        return Enumerable.Range(0, 12).Where(i => Cards.cardsList[i].GetComponent<cardBehaviour>().getCardType() == type).ToArray();
    }

    protected string Lives
    {
        // The text of Count, the second child of lifesObj.
        get { return CardUI.lifesObj.transform.GetChild(1).GetComponent<Text>().text; }
    }

    /// <summary>Flips two cards as two taps would and waits for the game's answer (reward popup or cards back).</summary>
    protected void Flip(int first, int second)
    {
        Cards.activeCardRotation(first);
        Host.StepSeconds(0.1f);
        Cards.activeCardRotation(second);
        // Three seconds after the second card is given for the game to show the reward popup or
        // turn the cards back.
        Host.StepSeconds(3f);
    }
}
