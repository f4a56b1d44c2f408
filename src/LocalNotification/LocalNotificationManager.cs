/*
 * A static front for local notifications that forwards every call to one INotificationManager
 * created lazily on first use. The instance created is always an AndroidNotificationManager,
 * cached in a static field and shared by all callers.
 */
using UnityEngine;

namespace LocalNotification
{
    public class LocalNotificationManager
    {
        private static LocalNotification.INotificationManager _manager;

        private static LocalNotification.INotificationManager manager
        {
            get
            {
                // Created on first access only; later calls reuse the cached instance.
                if (LocalNotificationManager._manager == null)
                {
                    LocalNotificationManager._manager = new LocalNotification.AndroidNotificationManager();
                }
                return LocalNotificationManager._manager;
            }
        }

        /// <summary>
        /// Arguments pass through unchanged; the title defaults to a fixed string and the id to 0.
        /// </summary>
        public static void SetNotification(string message, int delay, string title = "Woka Woka", int id = 0)
        {
            LocalNotificationManager.manager.SetNotification(message, delay, title, id);
        }

        public static void CancelAllNotification()
        {
            LocalNotificationManager.manager.CancelAllNotification();
        }
    }
}
