using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Notification parameters object for you can set to SendNotification function.
    /// </summary>
    public class NotificationParams
    {

        /// <summary>
        /// The unique number assigned to a particular notification.
        /// </summary>
        public int Id;

        /// <summary>
        /// Time to delay a notification.
        /// </summary>
        public System.TimeSpan Delay;

        /// <summary>
        /// Shown notification title.
        /// </summary>
        public string Title;

        /// <summary>
        /// Shown notification description.
        /// </summary>
        public string Message;

        /// <summary>
        /// Message wich shown in status bar when notification presented.
        /// </summary>
        public string Ticker;

        /// <summary>
        /// Setup small icon for notification.
        /// </summary>
        public NotificationIcon SmallIcon;

        /// <summary>
        /// Notification small icon's color.
        /// </summary>
        public Color SmallIconColor;

        /// <summary>
        /// Notification large icon file name.
        /// </summary>
        public string LargeIcon;

        /// <summary>
        /// Should I play a notification sound?
        /// </summary>
        public bool Sound = true;

        /// <summary>
        /// Should I vibrate a device when notification shown?
        /// </summary>
        public bool Vibrate = true;

        /// <summary>
        /// Should device lights flashes? 
        /// </summary>
        public bool Light = true;

    }

}
