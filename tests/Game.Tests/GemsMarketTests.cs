// Gems market: store prices, the parental gate, buying (unpaid unless the test's store pays),
// restoring, the gift box paid in gems, and the welcome/weekend offer on the main screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using ME = MarketGemsPanelCtrl.MarketElement;

public class GemsMarketTests : ShopTest
{
    [Fact]
    public void RowsShowStorePrices_AndOnlyAPaidPurchaseIsCredited()
    {
        MarketGemsPanelCtrl panel = BuildGemsScene();
        // Every row except the gift box and restore must show the store's price string for its
        // product id.
        foreach (ParametersDataGame.MarketGemsItem item in Data.gems.Where(g => g.type != ME.ME_GIFTBOX && g.type != ME.ME_RESTORE))
        {
            Assert.Equal(StoreStandIn.PriceStringFor(item.id), BuyLabel(Row(panel, item.type)));
        }

        MarketGemsElementCtrl row = Row(panel, ME.ME_GEMS1);
        int gems = SGamePackageSave.GetInstance().m_Gems;
        // The pack's gem amount is the Price text minus its first character, read as an integer.
        int amount = int.Parse(row.Price.text.Substring(1));
        // Without PayNextPurchase the store declines: the id lands in DeclinedProductIds and the
        // gems stay unchanged.
        row.selectElement();
        PassGate(panel);
        Assert.Equal(new[] { "gems_pack_1" }, StoreStandIn.DeclinedProductIds);
        Assert.Equal(gems, SGamePackageSave.GetInstance().m_Gems);

        // With payment, gems rise by the parsed amount in memory, on disk and in the header Text,
        // and the gate is gone.
        StoreStandIn.PayNextPurchase = true;
        row.selectElement();
        PassGate(panel);
        Assert.Equal(gems + amount, SGamePackageSave.GetInstance().m_Gems);
        Assert.Equal(gems + amount, Saved().m_Gems);
        Assert.Equal((gems + amount).ToString(), panel.GetComponentInParent<MarketGems>().Gems.text);
        Assert.Null(Popup<PopupControlParental>(panel));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheGateBuysNothingWhenClosedOrAnsweredWrong(bool close)
    {
        MarketGemsPanelCtrl panel = BuildGemsScene();
        StoreStandIn.PayNextPurchase = true;
        int gems = SGamePackageSave.GetInstance().m_Gems;
        Row(panel, ME.ME_GEMS2).selectElement();
        PopupControlParental gate = Popup<PopupControlParental>(panel);
        // Closing dismisses the gate. Otherwise the answer picked is the first one that is not the
        // product of the two factors.
        if (close)
        {
            gate.close();
        }
        else
        {
            // The question is read as two integers joined by an x. For example, "7 x 8" gives f =
            // {7, 8}, and an answer whose text is not "56" is chosen.
            int[] f = gate.question.text.Split('x').Select(s => int.Parse(s.Trim())).ToArray();
            gate.answer(Array.FindIndex(gate.answers, a => a.text != (f[0] * f[1]).ToString()));
        }
        Host.Step();
        // A wrong answer leaves the gate open, while closing removes it. In neither case does the
        // store see a paid or declined product, and the gems stay unchanged.
        Assert.Equal(close, Popup<PopupControlParental>(panel) == null);
        Assert.Empty(StoreStandIn.PaidProductIds);
        Assert.Empty(StoreStandIn.DeclinedProductIds);
        Assert.Equal(gems, SGamePackageSave.GetInstance().m_Gems);
    }

    [Fact]
    public void NoAdsBoughtThenRestoredOnANewGame()
    {
        MarketGemsPanelCtrl panel = BuildGemsScene();
        StoreStandIn.PayNextPurchase = true;
        // No-ads asks for confirmation first and only then shows the gate. Once bought, its row is
        // removed.
        Row(panel, ME.ME_NOADS).selectElement();
        Popup<PopUpMarketGems>(panel).confirm();
        Host.Step();
        PassGate(panel);
        Assert.True(SGamePackageSave.GetInstance().m_IsGameBought);
        Assert.Null(Row(panel, ME.ME_NOADS));

        // A new install: the save is new, the store still holds the receipt.
        UnityEngine.Object.Destroy(panel.transform.parent.gameObject);
        // A new save while the store still holds the purchase: the no-ads row is back until
        // Restore writes m_IsGameBought to disk and removes the row.
        new SGamePackageSave().setSave(new SGamePackageSave());
        Host.Step();
        panel = BuildGemsScene();
        Assert.NotNull(Row(panel, ME.ME_NOADS));
        Row(panel, ME.ME_RESTORE).selectElement();
        Host.Step();
        Assert.True(Saved().m_IsGameBought);
        Assert.Null(Row(panel, ME.ME_NOADS));
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void GiftBoxIsPaidInGems_OnlyWhileTheyAreEnough()
    {
        // The gift box price is priceReal read as a whole number of gems. One gem short keeps Buy
        // disabled.
        int price = int.Parse(Data.gems.First(g => g.type == ME.ME_GIFTBOX).priceReal);
        SGamePackageSave.GetInstance().m_Gems = price - 1;
        MarketGemsPanelCtrl panel = BuildGemsScene();
        Assert.False(Row(panel, ME.ME_GIFTBOX).Buy.interactable);

        SGamePackageSave.GetInstance().m_Gems = price;
        // The test raises gems and then calls SetBuyInteractable itself before checking that Buy
        // is enabled.
        Row(panel, ME.ME_GIFTBOX).SetBuyInteractable();
        Assert.True(Row(panel, ME.ME_GIFTBOX).Buy.interactable);
        Row(panel, ME.ME_GIFTBOX).selectElement();
        Popup<PopUpMarketGems>(panel).confirm();
        Host.Step();

        SGamePackageSave save = SGamePackageSave.GetInstance();
        // The balance left must equal the gems recorded in m_TemporalGiftMarket and match the
        // disk. No store purchase is declined, because the box is paid in gems.
        Assert.Equal(save.m_TemporalGiftMarket.gems, save.m_Gems);
        Assert.Equal(save.m_Gems, Saved().m_Gems);
        Assert.NotNull(Popup<GiftBoxMarket>(panel));
        Assert.Empty(StoreStandIn.DeclinedProductIds);
        Assert.False(Row(panel, ME.ME_GIFTBOX).Buy.interactable);
    }

    [Fact]
    public void FirstStartOffersTheWelcomePackWithItsStorePrice_AcceptOpensTheGemsMarket()
    {
        MainScreenCtrl main = BuildMainScreen();
        PopupBuyData offer = Popup<PopupBuyData>(main);
        // A first start shows the welcome offer with the store's price for the welcome item and
        // records when it was shown.
        Assert.Equal("Welcome(Clone)", offer.name);
        Assert.Equal(StoreStandIn.PriceStringFor(Data.gems.First(g => g.type == ME.ME_GIFTWELCOME).id), offer.price.text);
        Assert.NotEqual(string.Empty, SGamePackageSave.GetInstance().m_TimeWelcomeItemBought);

        // Accepting the offer loads the gems scene within one stepped second.
        offer.GetComponent<PopUpMarketGems>().confirm();
        Host.StepSeconds(1f);
        Assert.Contains("Assets/Scenes/UIGems.unity", LoadedScenes);
    }

    /// <summary>Later starts: the weekend offer Friday to Sunday; on weekdays the welcome pack only within 2 days of its first showing, never once bought.</summary>
    [Theory]
    [InlineData(false, 1)]
    [InlineData(false, 3)]
    [InlineData(true, 1)]
    public void LaterStartsOfferByDayAndPurchase(bool welcomeBought, int daysSinceFirstOffer)
    {
        SGamePackageSave.GetInstance().m_IsWelcomeItemBought = welcomeBought;
        // The first showing is stored daysSinceFirstOffer days back as DateTime text in the
        // current culture.
        SGamePackageSave.GetInstance().m_TimeWelcomeItemBought = DateTime.Now.AddDays(-daysSinceFirstOffer).ToString();
        // The code reads the real clock: the day is read before and after the start, so a start across
        // midnight accepts the answer of either day.
        Func<bool> offered = () => DateTime.Now.DayOfWeek is DayOfWeek.Friday or DayOfWeek.Saturday or DayOfWeek.Sunday || (!welcomeBought && daysSinceFirstOffer < 2);
        bool before = offered();

        MainScreenCtrl main = BuildMainScreen();
        PopupBuyData offer = Popup<PopupBuyData>(main);
        Assert.Empty(Host.Errors);
        // Contains over the two answers passes when the popup's presence matches either day's
        // expectation.
        Assert.Contains(offer != null, new[] { before, offered() });
        // A bought welcome pack leaves the weekend offer as the only popup that can appear.
        if (welcomeBought && offer != null)
        {
            Assert.Equal("Weekend(Clone)", offer.name);
        }
        // The blocking screen must be shown exactly when an offer is.
        Assert.Equal(offer != null, main.BlockedScreen.activeSelf);
    }
}
