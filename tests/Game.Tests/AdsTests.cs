// Ads and the video reward: the main screen's video offer (coins or gems), the card game's extra
// life for a video, and no banner or interstitial once no-ads is bought.
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsTests : ShopTest
{
    /// <summary>The first roll of the seed that tryVideoReward will draw (0 and 1: no offer, 2: coins, 3: gems).</summary>
    private static int SeedRolling(int roll)
    {
        // Tries seeds from 0 upward until one makes the first Range(0, 4) draw equal roll, so roll
        // must be 0 to 3 or the loop never ends.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if (UnityEngine.Random.Range(0, 4) == roll)
            {
                return seed;
            }
        }
    }

    /// <summary>Back from the gems market (which loads a video and arms the offer) to the main screen.</summary>
    private MainScreenCtrl BackFromShop(int roll)
    {
        MarketGemsPanelCtrl panel = BuildGemsScene();
        // Closing the gems market and stepping once lets its close run before the main screen is
        // built.
        panel.GetComponentInParent<MarketGems>().Close();
        Host.Step();
        SPermanetVariables.m_IsItemWelcomeWeekendShow = true;
        // Re-seeding here, after the search moved the generator on, makes the main screen's first
        // draw exactly the chosen roll.
        UnityEngine.Random.InitState(SeedRolling(roll));
        return BuildMainScreen();
    }

    [Theory]
    [InlineData(2, 20, 0)]
    [InlineData(3, 0, 5)]
    public void AcceptedVideoOfferGivesCoinsOrGems_AndSaves(int roll, int coins, int gems)
    {
        SGamePackageSave save = SGamePackageSave.GetInstance();
        int coins0 = save.m_Coins, gems0 = save.m_Gems;
        MainScreenCtrl main = BackFromShop(roll);
        Assert.True(main.BlockedScreen.activeSelf);

        // Accepting shows the video, and the reward lands only after the following 1.2 seconds of
        // frames.
        Popup<PopUpMarketGems>(main).confirm();
        Host.StepSeconds(1.2f);
        Assert.Equal(1, RewardBasedVideoAd.ShowCount);
        Assert.Equal(coins0 + coins, Saved().m_Coins);
        Assert.Equal(gems0 + gems, Saved().m_Gems);
        Assert.Equal((gems0 + gems).ToString(), main.Gems.text);
        // The coins banner shows only for the coins roll (2), not for gems (3).
        Assert.Equal(coins > 0, main.CoinsVideoReward.activeSelf);
        Assert.False(main.BlockedScreen.activeSelf);
        Assert.Null(Popup<PopUpMarketGems>(main));
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(1, false)]
    [InlineData(2, true)]
    public void DeclinedOrNoOfferGivesNothing(int roll, bool offered)
    {
        int coins0 = SGamePackageSave.GetInstance().m_Coins;
        MainScreenCtrl main = BackFromShop(roll);
        PopUpMarketGems offer = Popup<PopUpMarketGems>(main);
        Assert.Equal(offered, offer != null);
        if (offered)
        {
            // Only roll 2 brings up a popup to decline; roll 1 shows none, and both rows must
            // leave coins and video count unchanged.
            offer.close();
            Host.StepSeconds(1.2f);
        }
        Assert.Equal(0, RewardBasedVideoAd.ShowCount);
        Assert.Equal(coins0, SGamePackageSave.GetInstance().m_Coins);
        Assert.False(main.BlockedScreen.activeSelf);
        Assert.Null(Popup<PopUpMarketGems>(main));
    }

    [Fact]
    public void CardGameWithoutNoAds_AtNoLivesAVideoGivesALife_AndNoAdsStaysUnbought()
    {
        BuildCardGame();
        Host.Step(2);
        int money = CardsOf(managerCards.CardType.CT_MONEY)[0];
        int[] others = CardsOf(managerCards.CardType.CT_GEMS);
        // Four mismatched pairs, the money card against the two gems cards in turn, bring up the
        // video offer for a life.
        for (int i = 0; i < 4; i++)
        {
            Flip(money, others[i % 2]);
        }
        Assert.True(LifePopup.video.activeSelf);
        Assert.False(LifePopup.gems.activeSelf);
        // The video button, child 1 of the offer, is checked only after one more frame.
        Host.Step();
        Assert.True(LifePopup.video.transform.GetChild(1).GetComponent<Button>().interactable);

        LifePopup.launchVideoReward();
        Host.StepSeconds(1.2f);
        Assert.Equal(1, RewardBasedVideoAd.ShowCount);
        Assert.Equal("1", Lives);
        Assert.False(LifePopup.gameObject.activeSelf);

        // One more mismatch after the life leads to the losing exit.
        Flip(money, others[0]);
        Assert.True(LifePopup.exitLose.activeSelf);
        LifePopup.closeGame();
        Host.StepSeconds(1f);
        Assert.Contains("Assets/Scenes/Main.unity", LoadedScenes);
        Assert.False(Saved().m_IsGameBought);
        Assert.Empty(Host.Errors);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void NoBannerOrInterstitialOnceNoAdsIsBought(bool noAds)
    {
        SGamePackageSave.GetInstance().m_IsGameBought = noAds;
        SPermanetVariables.m_IsItemWelcomeWeekendShow = true;
        MainScreenCtrl main = BuildMainScreen();
        main.GotoGems();
        Host.StepSeconds(1f);
        // With no-ads bought both counters stay at 0; otherwise going to the gems screen shows one
        // banner and one interstitial.
        Assert.Equal(noAds ? 0 : 1, BannerView.ShowCount);
        Assert.Equal(noAds ? 0 : 1, InterstitialAd.ShowCount);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CardGameVideoTappedAgainBeforeTheLifeCame_TheUnshownOneGivesNoLife()
    {
        BuildCardGame();
        Host.Step(2);
        LifePopup.gameObject.SetActive(true);
        LifePopup.showPatoVideo(CardUI);
        // Both taps come before any frame runs, so only one video is shown and the lives stay at
        // "5".
        LifePopup.launchVideoReward();
        LifePopup.launchVideoReward();
        Host.StepSeconds(1.2f);
        Assert.Equal(1, RewardBasedVideoAd.ShowCount);
        Assert.Equal("5", Lives);
    }
}
