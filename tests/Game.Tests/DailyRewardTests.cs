// Daily reward: the main screen opens the 5-day calendar, today's box pays coins then gems, the day
// is ticked and saved; a missed day restarts the streak and day 5 gives the day-5 box.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DailyRewardTests : MainScreenBase
{
    /// <summary>
    /// Each row gives the streak count, the days since the last box, the box tapped, the count
    /// afterwards and the ticks shown. A first day pays box 0. Box 2 after yesterday's collection
    /// raises the count to 3. A gap of two days restarts the streak at box 0. The fifth box wraps
    /// the count to 0.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, 1, 1)]
    [InlineData(2, 1, 2, 3, 3)]
    [InlineData(3, 2, 0, 1, 1)]
    [InlineData(4, 1, 4, 0, 4)]
    public void TodaysBoxPaysTicksAndSaves(int count, int daysAgo, int today, int countAfter, int ticks)
    {
        SGamePackageSave save = SGamePackageSave.GetInstance();
        save.NeedPlayTutorial = false;
        save.m_DailyRewardCount = count;
        // Done is set only when the last box was taken on an earlier day.
        save.m_DailyRewardDone = daysAgo > 0;
        save.m_TimeDailyReward = DateTime.Today.AddDays(-daysAgo).ToString();
        MainScreenCtrl main = BuildMain(false);
        DailyReward daily = main.DailyReward.GetComponent<DailyReward>();
        daily.launchDailyReward = true;
        daily.data = Data;
        daily.gameObject.AddComponent<UIScaleTween>();
        // The position tween's completion calls hideFinish. The end of the test expects the panel
        // and the blocking screen to be gone after the tweens run.
        daily.gameObject.AddComponent<UIPositionTween>().OnCompleted.AddListener(daily.hideFinish);
        Wire(daily, daily.transform);
        daily.smallBoxAnim.AddComponent<UIPositionTween>();
        daily.bigBoxAnim.AddComponent<UIPositionTween>();
        daily.elementBox.SetActive(false);
        DailyRewardGiftStatic box = daily.elementBox.AddComponent<DailyRewardGiftStatic>();
        daily.elementBox.AddComponent<UIScaleTween>();
        Wire(box, daily.elementBox.transform);
        Wire(box.particles.AddComponent<ParticlesDailyReward>(), box.particles.transform);
        // Five gift objects, Day1 to Day5, each with a shake tween and a tick that has scale and
        // colour tweens.
        daily.gifts = Enumerable.Range(1, 5).Select(day =>
        {
            DailyRewardGift gift = Child(daily.transform, "Day" + day).AddComponent<DailyRewardGift>();
            gift.gameObject.AddComponent<UIShakeTween>();
            Wire(gift, gift.transform);
            gift.tick.AddComponent<UIScaleTween>().gameObject.AddComponent<UIColorTween>();
            return gift.gameObject;
        }).ToArray();
        Host.Step();
        // The extra 0.2 s lets the panel appear over the blocked main screen before the tap.
        Host.StepSeconds(0.2f);
        Assert.True(daily.gameObject.activeSelf && main.BlockedScreen.activeSelf);
        int coins = save.m_Coins, gems = save.m_Gems;

        daily.touchGift(today);
        // Tapping rolls the small box into the save. It is read here, before the following steps,
        // to know what should be paid.
        BoxGift.smallBox small = save.m_TemporalDailyRewardSmallBox;
        // The three nextElement calls step through the reveal, and the 2.5 s let the payout and
        // hiding tweens finish.
        daily.nextElement();
        box.nextElement();
        box.nextElement();
        Host.StepSeconds(2.5f);

        // Days 1-4 roll 100 coins + 5 gems or 50 coins + 10 gems; day 5 gives 200 + 50.
        int[] paid = { save.m_Coins - coins, save.m_Gems - gems };
        // A count of 0 after the tap means the fifth box, which pays a fixed 200 coins and 50
        // gems. Every other day pays the rolled box.
        Assert.Equal(countAfter == 0 ? new[] { 200, 50 } : new[] { small.coins, small.gems }, paid);
        Assert.Contains(paid[0], new[] { 100, 50, 200 });
        Assert.Equal(ticks, daily.gifts.Count(g => g.GetComponent<DailyRewardGift>().tick.activeSelf));
        Assert.False(daily.gameObject.activeSelf || main.BlockedScreen.activeSelf);
        Assert.Equal(save.m_Coins.ToString(), main.Coins.text);
        SGamePackageSave saved = Saved();
        Assert.Equal(countAfter, saved.m_DailyRewardCount);
        Assert.True(saved.m_DailyRewardDone);
        Assert.Equal(coins + paid[0], saved.m_Coins);
        Assert.Empty(Host.Errors);
    }

    /// <summary>A day already collected, shown again the same day (the cheat panel's button), offers no second box.</summary>
    [Fact]
    public void CollectedDayIsNotOfferedAgainTheSameDay()
    {
        SGamePackageSave save = SGamePackageSave.GetInstance();
        // With day 1 marked done, the second gift, the next one due, must not be active after the
        // panel starts.
        save.m_DailyRewardCount = 1;
        save.m_DailyRewardDone = true;
        DailyReward daily = Wire(Make<DailyReward>("Daily"));
        daily.gifts = Enumerable.Range(1, 5).Select(day =>
        {
            DailyRewardGift gift = Wire(Child(daily.transform, "Day" + day).AddComponent<DailyRewardGift>());
            gift.gameObject.AddComponent<UIShakeTween>();
            gift.tick.AddComponent<UIScaleTween>().gameObject.AddComponent<UIColorTween>();
            return gift.gameObject;
        }).ToArray();
        Activate(daily);
        Host.StepSeconds(0.2f);

        Assert.True(save.m_DailyRewardDone);
        Assert.False(daily.gifts[1].GetComponent<DailyRewardGift>().isGiftActive());
        Assert.Empty(Host.Errors);
    }
}
