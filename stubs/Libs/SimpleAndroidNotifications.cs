// Stand-in for Simple Android Notifications (local notifications): keeps what is scheduled in a list tests can read.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon { Message }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title, Message, Ticker, LargeIcon;
        public bool Sound, Vibrate, Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
    }

    public static class NotificationManager
    {
        public static List<NotificationParams> scheduled = new List<NotificationParams>();

        public static void SendCustom(NotificationParams notificationParams)
        {
            // Only adds the parameters to the list and logs them, so no Android notification is
            // ever shown, unlike the real library.
            scheduled.Add(notificationParams);
            Debug.Log("Notification scheduled in " + notificationParams.Delay.TotalSeconds + "s: " + notificationParams.Title + " - " + notificationParams.Message);
        }

        public static void Cancel(int id) { scheduled.RemoveAll(n => n.Id == id); }

        public static void CancelAll() { scheduled.Clear(); }
    }
}
