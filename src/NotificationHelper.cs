/*
 * Static wrappers that pass Android local-notification scheduling and cancellation on to
 * NotificationManager from SimpleAndroidNotifications.
 */
using System;
using UnityEngine;
using Assets.SimpleAndroidNotifications;

public class NotificationHelper 
{
    public static void Init()
    {
    }

    public static void SendWithAppIcon(TimeSpan timeSpan, string title, string mssage, Color smallColor, NotificationIcon smallIcon)
    {
        NotificationManager.SendWithAppIcon(timeSpan, title, mssage, smallColor, smallIcon);
    }

    public static void CancelAll()
    {
        NotificationManager.CancelAll();
    }

    public static void SendWithAppIconIOS(TimeSpan timeSpan, string title, string mssage, Color smallColor, NotificationIcon smallIcon)
    {
        
    }

    public static void CancelAllNotification()
    {
        
        
    }
}
