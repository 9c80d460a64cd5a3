// Stand-in for the Simple Android Notifications plug-in (Assets.SimpleAndroidNotifications): there is
// no device here, so NotificationManager prints what the device would schedule or cancel.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell
    }

    public static class NotificationManager
    {
        static int lastId;

        /// <summary>Schedules a notification with the app icon after delay; returns its id.</summary>
        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color smallIconColor,
            NotificationIcon smallIcon = NotificationIcon.Bell)
        {
            int id = ++lastId;
            Console.WriteLine("[notification] in " + delay + ": " + title + " / " + message);
            return id;
        }

        public static void CancelAll()
        {
            Console.WriteLine("[notification] cancel all");
        }
    }
}
