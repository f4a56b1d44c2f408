namespace LocalNotification
{
    /// <summary>
    /// A platform's local notifications. The delay is in seconds; a new notification with the id of
    /// a pending one replaces it.
    /// </summary>
    public interface INotificationManager
    {
        void SetNotification(string body, int delay, string title, int id);

        void CancelAllNotification();
    }
}
