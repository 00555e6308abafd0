// Card game: opened from the room's tree, pairs give saved rewards, wrong pairs cost lives, and at
// no lives a life is offered for gems (no-ads bought) or for a video (AdsTests).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using CT = managerCards.CardType;

public class CardGameTests : ShopTest
{
    /// <summary>
    /// Builds the room's tree. Its decorations hold a first child, Lights, created inactive, and a
    /// popup, also inactive, holds PopUpMarketGems. The step after activation lets the tree decide
    /// whether Lights turns on, which the tests then read.
    /// </summary>
    private ChristmasTreeRoom BuildTree()
    {
        ChristmasTreeRoom tree = Make<ChristmasTreeRoom>("Tree");
        tree.christmasTree = Child(tree.transform, "Decorations");
        Child(tree.christmasTree.transform, "Lights", false);
        tree.popupChristmasTree = Child(tree.transform, "Popup", false);
        tree.popupChristmasTree.AddComponent<PopUpMarketGems>();
        Activate(tree);
        Host.Step();
        return tree;
    }

    [Fact]
    public void OpenedFromTheTree_AMatchingPairGivesASavedReward()
    {
        SPermanetVariables.m_IsItemWelcomeWeekendShow = true;
        BuildMainScreen();
        ChristmasTreeRoom tree = BuildTree();
        Assert.True(tree.christmasTree.transform.GetChild(0).gameObject.activeSelf);
        BuildCardGameOnLoad();

        // Opening the popup and confirming is expected to load the card game scene within one
        // second. The extra step after that lets the scene set up.
        tree.showPopup();
        tree.popupChristmasTree.GetComponent<PopUpMarketGems>().confirm();
        Host.StepSeconds(1f);
        Assert.Contains("Assets/Scenes/UICardGame.unity", LoadedScenes);
        Host.Step();

        int gems = SGamePackageSave.GetInstance().m_Gems;
        int[] pair = CardsOf(CT.CT_GEMS);
        // A matching gems pair opens the reward popup and makes the cards non-interactive until
        // the reward is taken.
        Flip(pair[0], pair[1]);
        Assert.True(CardUI.popUp.activeSelf);
        Assert.False(Cards.cardsList[0].GetComponent<Button>().interactable);

        // Taking the reward adds 5 gems to the save and makes the cards interactive again. The
        // lives stay at 4, the count before any wrong pair.
        CardUI.receiveReward();
        Assert.Equal(gems + 5, Saved().m_Gems);
        Assert.False(CardUI.popUp.activeSelf);
        Assert.True(Cards.cardsList[0].GetComponent<Button>().interactable);
        Assert.Equal("4", Lives);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheTreeIsBareAndClosedWithinADayOfTheLastGame()
    {
        // With 23 hours since the last game, the tree's lights stay off and the popup does not
        // open.
        SGamePackageSave.GetInstance().m_TimeCardGame = DateTime.Now.AddHours(-23).ToString();
        ChristmasTreeRoom tree = BuildTree();
        tree.showPopup();
        Assert.False(tree.christmasTree.transform.GetChild(0).gameObject.activeSelf);
        Assert.False(tree.popupChristmasTree.activeSelf);
    }

    [Fact]
    public void WrongPairsCostLives_AtNoneNoAdsBuyersAreOfferedALifeForTenGems()
    {
        // With no-ads bought, the life offer uses gems and hides the video option.
        SGamePackageSave.GetInstance().m_IsGameBought = true;
        BuildCardGame();
        Host.Step(2);
        int gems = SGamePackageSave.GetInstance().m_Gems;
        int money = CardsOf(CT.CT_MONEY)[0];
        int[] others = CardsOf(CT.CT_GEMS);
        // One wrong pair takes a life, from 4 to 3. The money card stays unused so it can be
        // flipped again, and four wrong pairs bring the lives to 0.
        Flip(money, others[0]);
        Assert.Equal("3", Lives);
        Assert.False(Cards.cardsList[money].GetComponent<cardBehaviour>().getUsedCard());

        Flip(money, others[1]);
        Flip(money, others[0]);
        // The life popup stays hidden until the lives reach 0.
        Assert.False(LifePopup.gameObject.activeSelf);
        Flip(money, others[1]);
        Assert.Equal("0", Lives);
        Assert.True(LifePopup.gems.activeSelf);
        Assert.False(LifePopup.video.activeSelf);
        Assert.Equal("10", LifePopup.gems.transform.GetChild(1).GetComponentInChildren<Text>().text);

        // Paying 10 gems gives back one life and closes the popup.
        LifePopup.useGemsAddExtraLife();
        Assert.Equal("1", Lives);
        Assert.Equal(gems - 10, Saved().m_Gems);
        Assert.False(LifePopup.gameObject.activeSelf);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AllDisguisesOwnedAndOneFoodEligible_BothFoodCardsGiveIt()
    {
        SGamePackageSave.GetInstance().m_Level = 1;
        SGamePackageSave.GetInstance().m_inventory.addDisguise(2001);
        SGamePackageSave.GetInstance().m_inventory.addDisguise(2002);
        BuildCardGame();
        // The food data is replaced before the steps that deal the cards. Only the level-1 item
        // with UID 37 can then fill the food slot checked at index 4.
        Cards.foodData = new FoodDataItem();
        Cards.foodData.food = new System.Collections.Generic.List<FoodDataItem.FoodItem> { new FoodDataItem.FoodItem { UID = 37, level = 1 } };
        Host.Step(2);
        Assert.Equal(37, Cards.imageCards[4].UID);
        Assert.Empty(Host.Errors);
    }
}
