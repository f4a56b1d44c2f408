using UnityEngine;

namespace LocalNotification
{
    /// <summary>
    /// Schedules notifications on the device through the game's Android plugin; the plugin wants
    /// the delay in milliseconds. A device without the plugin only misses the notifications.
    /// </summary>
    internal class AndroidNotificationManager : INotificationManager
    {
        private const string pluginClass = "vojpushplugin.ixtatec.com.vojpushpluginlib.LocalNotification";

        public void SetNotification(string body, int delay, string title, int id)
        {
            try
            {
                using (AndroidJavaClass plugin = new AndroidJavaClass(pluginClass))
                {
                    plugin.CallStatic("SetNotification", id, (long)delay * 1000L, title, body);
                }
            }
            catch
            {
            }
        }

        public void CancelAllNotification()
        {
            try
            {
                using (AndroidJavaClass plugin = new AndroidJavaClass(pluginClass))
                {
                    plugin.CallStatic("CancelAllNotifications");
                }
            }
            catch
            {
            }
        }
    }
}
