/*
 * Implements INotificationManager with empty methods, so setting or cancelling notifications has
 * no effect.
 */
namespace LocalNotification
{
    internal class EditorNotificationManager : INotificationManager
    {
        public void SetNotification(string body, int delay, string title, int id)
        {
        }

        public void CancelAllNotification()
        {
        }
    }
}
