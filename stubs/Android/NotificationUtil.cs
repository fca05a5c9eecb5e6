// Stand-in for the app's Java notification helper (com.words.game.wordguess.notify.NotificationUtil),
// reached through Unity's Java bridge. It keeps the scheduled local notifications by id (nothing is
// posted to a system tray) and the "notifications enabled" setting, which requestPermission turns
// on. Both are public static for tests; Engine.Reset clears them.
using System.Collections.Generic;
using UnityEngine;

namespace com.words.game.wordguess.notify
{
    public class ScheduledNotification
    {
        public string AppId;
    }

    [JavaClass("com.words.game.wordguess.notify.NotificationUtil")]
    public static class NotificationUtil
    {
        /// <summary>Scheduled notifications by id; a new one with the same id replaces the old.</summary>
        public static readonly Dictionary<int, ScheduledNotification> Scheduled = new Dictionary<int, ScheduledNotification>();

        /// <summary>Whether the user allows the app's notifications (on, as on a fresh install).</summary>
        public static bool Enabled = true;

        public static int PermissionRequests;

        static NotificationUtil()
        {
            Engine.ResetHooks += () =>
            {
                Scheduled.Clear();
                Enabled = true;
                PermissionRequests = 0;
            };
        }

        public static void sendNotification(long delayMs, int durationSecs, int id, string title, string message, string bigMessage,
            int flag1, int flag2, int flag3, string largeIcon, string smallIcon, int color, string appId, string level)
        {
            sendNotification(delayMs, durationSecs, id, title, message, bigMessage, flag1, flag2, flag3, largeIcon, smallIcon, color, appId, level, null);
        }

        public static void sendNotification(long delayMs, int durationSecs, int id, string title, string message, string bigMessage,
            int flag1, int flag2, int flag3, string largeIcon, string smallIcon, int color, string appId, string level, string type)
        {
            Scheduled[id] = new ScheduledNotification { AppId = appId };
        }

        public static void cancelNotification(int id) { Scheduled.Remove(id); }

        public static void cancelAllNotification() { Scheduled.Clear(); }

        public static bool isNotificationEnabled(object activity) { return Enabled; }

        /// <summary>The user accepts the system prompt.</summary>
        public static void requestPermission(object activity)
        {
            PermissionRequests++;
            Enabled = true;
        }
    }
}
