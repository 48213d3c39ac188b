// Stand-in for the JPush push-notification plugin (JPush.JPushBinding): keeps the local
// notifications it is given, by id, and prints each call; no device notification is shown.
using System;
using System.Collections.Generic;

namespace JPush
{
    public static class JPushBinding
    {
        public class LocalNotification
        {
            public int builderId;
            public string content;
            public string title;
            public int notificationId;
            public int broadcastTime;
            public string extras;
        }

        public static bool debug;

        public static string callbackObjectName;

        public static string callbackMethodName;

        public static readonly Dictionary<int, LocalNotification> localNotifications = new Dictionary<int, LocalNotification>();

        public static void setDebug(bool enable)
        {
            debug = enable;
        }

        public static void initJPush(string gameObjectName, string callbackMethod)
        {
            callbackObjectName = gameObjectName;
            callbackMethodName = callbackMethod;
            Console.WriteLine("[JPush] init, callbacks go to " + gameObjectName + "." + callbackMethod);
        }

        public static void addLocalNotification(int builderId, string content, string title, int notificationId, int broadcastTime, string extrasStr)
        {
            // The notification replaces any kept under the same id, and nothing more happens; the
            // JPush plugin would schedule it on the device to show at broadcastTime.
            localNotifications[notificationId] = new LocalNotification { builderId = builderId, content = content, title = title, notificationId = notificationId, broadcastTime = broadcastTime, extras = extrasStr };
            Console.WriteLine("[JPush] notification " + notificationId + " at " + broadcastTime + ": " + title + " - " + content);
        }

        public static void removeLocalNotification(int notificationId)
        {
            localNotifications.Remove(notificationId);
        }

        public static void clearAllNotifications()
        {
            localNotifications.Clear();
        }
    }
}
