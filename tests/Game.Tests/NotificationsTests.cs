/*
 * Checks local notification scheduling and the badge panel's slots. Each launch test cancels
 * everything first, because launchNotification's result is read from
 * NotificationManager.Scheduled. FireTime takes the single schedule with an id, and Single throws
 * if there are none or several. Times are compared with a two-second tolerance, since DateTime.Now
 * is read again after the call.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class NotificationsTests : GameTest
{
    private static DateTime FireTime(int id)
    {
        return NotificationManager.Scheduled.Single(n => n.Id == id).FireTime;
    }

    [Fact]
    public void LaunchReplacesOldSchedulesWithTheDailyGiftAndTheComeBackReminder()
    {
        NotificationManager.CancelAll();
        // A stale schedule with id 9 that the launch must remove.
        NotificationManager.Send(9, TimeSpan.FromHours(1), "old", "old", Color.white);

        SLocalNotification.GetInstance().launchNotification();

        Assert.Equal(new[] { 1, 3 }, NotificationManager.Scheduled.Select(n => n.Id).ToArray());
        // The daily gift fires at 18:00 tomorrow, and the reminder fires three days from now.
        Assert.Equal(DateTime.Today.AddDays(1).AddHours(18), FireTime(1), TimeSpan.FromSeconds(2));
        Assert.Equal(DateTime.Now.AddDays(3), FireTime(3), TimeSpan.FromSeconds(2));
        NotificationManager.ScheduledNotification daily = NotificationManager.Scheduled[0];
        Assert.Equal(Translation.GetInstance().getString("notification_title"), daily.Title);
        Assert.Equal(Translation.GetInstance().getString("notification_daily_reward"), daily.Message);
        Assert.Equal(NotificationManager.NotificationIcon.Bell, daily.SmallIcon);
    }

    [Theory]
    [InlineData(-1, true)]
    [InlineData(-25, false)]
    public void CardGameReminderOnlyWhileItIsStillClosed(int hoursSincePlayed, bool scheduled)
    {
        NotificationManager.CancelAll();
        DateTime played = DateTime.Now.AddHours(hoursSincePlayed);
        SGamePackageSave.GetInstance().m_TimeCardGame = played.ToString();

        SLocalNotification.GetInstance().launchNotification();

        Assert.Equal(scheduled, NotificationManager.Scheduled.Any(n => n.Id == 2));
        if (scheduled)
        {
            Assert.Equal(played.AddDays(1), FireTime(2), TimeSpan.FromSeconds(2));
        }
    }

    [Fact]
    public void BadgesSlideIntoTheNextFreeSlot()
    {
        ManagerNotificationPanel panel = Make<ManagerNotificationPanel>("MainNotification");
        ManagerNotificationPanel.notificationType[] types =
        {
            ManagerNotificationPanel.notificationType.NT_CLOTHES,
            ManagerNotificationPanel.notificationType.NT_FEATURETV,
            ManagerNotificationPanel.notificationType.NT_DECORATION
        };
        panel.notifications = new ManagerNotificationPanel.notificationsData[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            UIPositionTween tween = Child(panel.transform, types[i].ToString()).AddComponent<UIPositionTween>();
            // Each badge's resting slot is y = -50 × index, so NT_DECORATION's own target is (0,
            // -100).
            tween.From = new Vector2(-100f, -50f * i);
            tween.To = new Vector2(0f, -50f * i);
            panel.notifications[i].gameobject = tween.gameObject;
            panel.notifications[i].type = types[i];
        }
        Activate(panel);

        panel.playTween(ManagerNotificationPanel.notificationType.NT_DECORATION);
        // Decoration goes first and takes the top slot. Clothes is played twice, but only its
        // first play takes a slot.
        panel.playTween(ManagerNotificationPanel.notificationType.NT_CLOTHES);
        panel.playTween(ManagerNotificationPanel.notificationType.NT_CLOTHES);
        Host.StepSeconds(1f);

        // Decoration ends in the first free slot (0, 0) instead of its own (0, -100). Clothes
        // takes the next slot, (0, -50).
        Assert.Equal(new Vector2(0f, 0f), ((RectTransform)panel.notifications[2].gameobject.transform).anchoredPosition);
        Assert.Equal(new Vector2(0f, -50f), ((RectTransform)panel.notifications[0].gameobject.transform).anchoredPosition);
        panel.reverseTween(ManagerNotificationPanel.notificationType.NT_DECORATION);
        Host.StepSeconds(1f);
        // Reversing slides decoration back to its From x, -100, while it keeps the slot's y of 0.
        Assert.Equal(new Vector2(-100f, 0f), ((RectTransform)panel.notifications[2].gameobject.transform).anchoredPosition);
        Assert.False(panel.notifications[2].gameobject.GetComponent<UIPositionTween>().isPlayed());
        Assert.Empty(Host.Errors);
    }
}
