/*
 * Tests that SFirebaseEvents sends the expected analytics. Each test clears
 * FirebaseAnalytics.LoggedEvents, drives the event singleton, and compares the logged events, read
 * back as strings by Logged. Feature timing runs on the real clock, so Stay rewinds the private
 * lastTimeEvent start by reflection instead of waiting. Pausing the host sends the daily events
 * and the minutes spent in each feature, but only once isInitializeGame is set. Direct
 * firebaseEvent calls log at once.
 */
using System;
using System.Linq;
using System.Reflection;
using Firebase.Analytics;
using UnityEngine;
using Xunit;

public class AnalyticsTests : GameTest
{
    /// <summary>The feature timer runs on the real clock: move its start back as if the player had stayed.</summary>
    private static void Stay(SFirebaseEvents events, int seconds)
    {
        FieldInfo start = typeof(SFirebaseEvents).GetField("lastTimeEvent", BindingFlags.Instance | BindingFlags.NonPublic);
        // Moving the start back by n seconds makes the elapsed time n seconds longer. If the field
        // is renamed, GetField gives null and the calls on it throw.
        start.SetValue(events, ((DateTime)start.GetValue(events)).AddSeconds(-seconds));
    }

    private static string[] Logged()
    {
        return FirebaseAnalytics.LoggedEvents.Select(e => e.ToString()).ToArray();
    }

    [Fact]
    public void PauseSendsTheDailyEventsAndTheFeatureMinutesOnce()
    {
        FirebaseAnalytics.LoggedEvents.Clear();
        SFirebaseEvents events = SFirebaseEvents.GetInstance();
        SPermanetVariables.isInitializeGame = true;
        SGamePackageSave.GetInstance().m_DateLastFirebaseEvents = DateTime.Now.AddDays(-2).ToString();
        SGamePackageSave.GetInstance().m_humor = 70;

        events.startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_TV);
        // Starting DJ closes TV's stretch. TV counts 150 + 40 = 190 s, logged as 3 minutes, and DJ
        // counts 70 s, logged as 1. If the 70 s were also counted for TV, TV would reach 260 s.
        Stay(events, 150);
        events.startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_DJ);
        Stay(events, 70);
        events.endEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_DJ);
        events.startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_TV);
        Stay(events, 40);
        Host.Pause(true);

        Assert.Equal(new[]
        {
            "CONST_ESTRE_X_COLOC_NO", "PERSON_PULCRITUD_MENOR_65", "PERSON_ACTIVIDAD_MENOR_65",
            "PERSON_SALUD_MENOR_65", "PERSON_HUMOR_MAYOR_65",
            "FEAT_TV (Minutos = 3)", "FEAT_DJ (Minutos = 1)"
        }, Logged());
        FirebaseAnalytics.LoggedEvents.Clear();
        // Resuming and pausing again must log nothing, so the daily events and the minutes go out
        // once.
        Host.Pause(false);
        Host.Pause(true);
        Assert.Empty(Logged());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void NothingIsSentBeforeTheMainScreenHasStarted()
    {
        FirebaseAnalytics.LoggedEvents.Clear();
        SFirebaseEvents events = SFirebaseEvents.GetInstance();
        SGamePackageSave.GetInstance().m_DateLastFirebaseEvents = DateTime.Now.AddDays(-2).ToString();
        events.startEvent(SFirebaseEvents.FirebaseEventsTime.FE_FEAT_SHOP);

        Host.Pause(true);

        Assert.Empty(Logged());
    }

    [Theory]
    [InlineData(34, "PERSON_SALUD_MENOR_35")]
    [InlineData(35, "PERSON_SALUD_MENOR_65")]
    [InlineData(65, "PERSON_SALUD_MAYOR_65")]
    public void NeedLevelsGoInThreeBands(int level, string name)
    {
        FirebaseAnalytics.LoggedEvents.Clear();

        // The level picks one of three bands: below 35, from 35 up to 64, and 65 or more, as the
        // three rows show.
        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_PERSONALIDAD_SALUD, level);

        Assert.Equal(new[] { name }, Logged());
    }

    [Fact]
    public void FeatureEventOfTheEventListIsSent()
    {
        FirebaseAnalytics.LoggedEvents.Clear();

        SFirebaseEvents.GetInstance().firebaseEvent(SFirebaseEvents.FirebaseEvents.FE_FEAT_SHOP);

        Assert.Equal(new[] { "FEAT_SHOP" }, Logged());
    }
}
