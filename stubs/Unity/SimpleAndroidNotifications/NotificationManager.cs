// Stand-in for the Simple Android Notifications plugin (Assets.SimpleAndroidNotifications.NotificationManager):
// local notifications scheduled on the device. Nothing is shown here: each scheduled notification is recorded
// in NotificationManager.Scheduled (for tests) and written to the log, until CancelAll removes them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        public sealed class Notification
        {
            public int Id;
            public TimeSpan Delay;
            public DateTime DueTime;
            public string Title, Message, SmallIcon;
            public Color SmallIconColor;
        }

        public static readonly List<Notification> Scheduled = new List<Notification>();
        static int lastId;

        /// <summary>Schedules a notification with the app icon after delay; returns its id.</summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor, string smallIcon)
        {
            var n = new Notification
            {
                Id = ++lastId, Delay = delay, DueTime = DateTime.Now + delay,
                Title = title, Message = message, SmallIconColor = smallIconColor, SmallIcon = smallIcon
            };
            Scheduled.Add(n);
            Debug.Log("Notification scheduled in " + delay + ": " + message);
            return n.Id;
        }

        public static void CancelAll()
        {
            if (Scheduled.Count > 0) Debug.Log("Notifications cancelled: " + Scheduled.Count);
            Scheduled.Clear();
        }
    }
}
