using System;
using UnityEngine;

/// <summary>
/// Schedules the local notifications at launch, through NativeMethods: the next daily gift, the
/// card game when it opens again, and a reminder to come back. Plain singleton: it needs no
/// GameObject of its own.
/// </summary>
public class SLocalNotification
{
    private static SLocalNotification instance = null;

    private const int NOTIFICATION_DAILY_REWARD = 1;
    private const int NOTIFICATION_CARD_GAME = 2;
    private const int NOTIFICATION_COME_BACK = 3;

    /// <summary>
    /// Hour of the day when the daily gift reminder shows (the gift itself opens at midnight).
    /// </summary>
    private const int m_DailyRewardHour = 18;
    /// <summary>
    /// Days without playing before the come-back reminder shows.
    /// </summary>
    private const int m_ComeBackDays = 3;

    public static SLocalNotification GetInstance()
    {
        if (instance == null)
        {
            instance = new SLocalNotification();
        }
        return instance;
    }

    /// <summary>
    /// Cancels what an earlier run scheduled, then schedules again from the current save. Delays
    /// are counted from now; a time already past is not scheduled.
    /// </summary>
    public void launchNotification()
    {
        NativeMethods native = NativeMethods.GetInstance();
        native.CancelAllNotifications();

        DateTime now = DateTime.Now;

        // Regalo diario: disponible desde medianoche, se avisa por la tarde del día siguiente.
        DateTime dailyRewardTime = DateTime.Today.AddDays(1).AddHours(m_DailyRewardHour);
        send(native, NOTIFICATION_DAILY_REWARD, dailyRewardTime - now, "notification_daily_reward");

        // Juego de cartas: vuelve a estar disponible un día después de la última partida.
        DateTime lastCardGame;
        string timeCardGame = SGamePackageSave.GetInstance().m_TimeCardGame;
        if (!string.IsNullOrEmpty(timeCardGame) && DateTime.TryParse(timeCardGame, out lastCardGame) && lastCardGame > DateTime.MinValue)
        {
            send(native, NOTIFICATION_CARD_GAME, lastCardGame.AddDays(1) - now, "notification_card_game");
        }

        // Recordatorio para volver a jugar.
        send(native, NOTIFICATION_COME_BACK, TimeSpan.FromDays(m_ComeBackDays), "notification_come_back");
    }

    private void send(NativeMethods native, int id, TimeSpan delay, string messageKey)
    {
        if (delay <= TimeSpan.Zero)
        {
            return;
        }

        Translation translation = Translation.GetInstance();
        native.SendNotification(id, delay, translation.getString("notification_title"), translation.getString(messageKey), Color.white);
    }
}
