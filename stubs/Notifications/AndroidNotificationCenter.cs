// Stand-in for Unity's Android notifications (Unity.Notifications.Android): scheduled notifications are
// kept in a list; the ones the system shows and the intent the app was opened with are set by the host
// or a test, as the system would.
using System;
using System.Collections.Generic;

namespace Unity.Notifications.Android
{
    public class AndroidNotification
    {
        public string Title;
        public string Text;
        public string IntentData;
        public DateTime FireTime;
        public TimeSpan? RepeatInterval;
    }

    /// <summary>What the app was opened with, when a notification was tapped.</summary>
    public class AndroidNotificationIntentData
    {
        public AndroidNotification Notification;
    }

    public static class AndroidNotificationCenter
    {
        public static readonly List<KeyValuePair<string, AndroidNotification>> Scheduled = new List<KeyValuePair<string, AndroidNotification>>();
        public static readonly List<AndroidNotification> Displayed = new List<AndroidNotification>();
        public static AndroidNotificationIntentData LastIntent;

        public static int SendNotification(AndroidNotification notification, string channelId)
        {
            Scheduled.Add(new KeyValuePair<string, AndroidNotification>(channelId, notification));
            return Scheduled.Count;
        }
        public static void CancelAllScheduledNotifications() => Scheduled.Clear();
        public static void CancelAllDisplayedNotifications() => Displayed.Clear();
        public static AndroidNotificationIntentData GetLastNotificationIntent() => LastIntent;
    }
}
