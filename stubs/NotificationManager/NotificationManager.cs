// Stand-in for the Android local-notification plugin (outside code, the device's notification service is not rebuilt): keeps scheduled notifications in memory.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Schedules local notifications. The stand-in keeps them in Scheduled, readable by tests; a new
/// notification with the id of a scheduled one replaces it, Cancel and CancelAll remove them.
/// </summary>
public static class NotificationManager
{
    public enum NotificationIcon
    {
        Bell
    }

    /// <summary>One scheduled notification.</summary>
    public class ScheduledNotification
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public NotificationIcon SmallIcon;
        /// <summary>When it was scheduled (the machine's clock).</summary>
        public DateTime ScheduledAt;

        public DateTime FireTime
        {
            get { return ScheduledAt + Delay; }
        }
    }

    /// <summary>The notifications now scheduled, in the order they were sent.</summary>
    public static readonly List<ScheduledNotification> Scheduled = new List<ScheduledNotification>();

    /// <summary>Hands the plugin the game's Java class; the stand-in has no use for it.</summary>
    public static void setJavaClassActivity(AndroidJavaClass activityClass)
    {
    }

    public static void Send(int id, TimeSpan delay, string title, string message, Color smallIconColor, NotificationIcon smallIcon = NotificationIcon.Bell)
    {
        Scheduled.RemoveAll(n => n.Id == id);
        ScheduledNotification notification = new ScheduledNotification();
        notification.Id = id;
        notification.Delay = delay;
        notification.Title = title;
        notification.Message = message;
        notification.SmallIcon = smallIcon;
        notification.ScheduledAt = DateTime.Now;
        Scheduled.Add(notification);
    }

    public static void Cancel(int id)
    {
        Scheduled.RemoveAll(n => n.Id == id);
    }

    public static void CancelAll()
    {
        Scheduled.Clear();
    }
}
