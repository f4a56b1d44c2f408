using UnityEngine;
using LocalNotification;

/// <summary>
/// Schedules the local notifications when the app goes to the background and cancels them when it
/// comes back. Text i of GameSettings.notificationDecription goes with delay i of
/// GameSettings.notificationTimeLife (seconds); a delay of 0 marks a text sent for an event: 0 lives
/// full, 3 arena lives full, 4 motivation.
/// </summary>
public class SingletoneNotifications : MonoBehaviour
{
    private const int livesFullNotification = 0;
    private const int arenaLivesFullNotification = 3;
    private const int motivationNotificationIndex = 4;
    private const int motivationDelay = 86400;

    private static SingletoneNotifications _instance;

    /// <summary>
    /// Set once the map has been reached; nothing is scheduled before.
    /// </summary>
    public bool checkingNotifications = false;

    /// <summary>
    /// Set on the first win of level GameSettings.notifAfterLvlv; the motivation notification is
    /// scheduled at the next pause, once.
    /// </summary>
    public bool motivationNotification = false;

    public static SingletoneNotifications instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SingletoneNotifications>();
                if (_instance == null)
                {
                    GameObject singleton = new GameObject("(singleton) SingletoneNotifications");
                    _instance = singleton.AddComponent<SingletoneNotifications>();
                }
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (this != _instance)
        {
            Destroy(gameObject);
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (!checkingNotifications)
            return;

        LocalNotificationManager.CancelAllNotification();

        if (pauseStatus)
            SetNotifications();
    }

    private void SetNotifications()
    {
        // Seconds until lives are full, kept up to date by the map or arena timer; 0 when full.
        if (SceneArena.inArenaFlag)
        {
            if (SceneArena.livesNotificationTime > 0)
                SetNotification(arenaLivesFullNotification, (int)SceneArena.livesNotificationTime);
        }
        else if (Map.livesNotificationTime > 0)
        {
            SetNotification(livesFullNotification, (int)Map.livesNotificationTime);
        }

        for (int i = 0; i < GameSettings.notificationTimeLife.Length; i++)
        {
            if (GameSettings.notificationTimeLife[i] > 0)
                SetNotification(i, GameSettings.notificationTimeLife[i]);
        }

        if (motivationNotification)
        {
            SetNotification(motivationNotificationIndex, motivationDelay);
            motivationNotification = false;
        }
    }

    private void SetNotification(int index, int delay)
    {
        string title = GameSettings.notificationTitles[Random.Range(0, GameSettings.notificationTitles.Length)];
        LocalNotificationManager.SetNotification(Language.GetWithoutCaps(GameSettings.notificationDecription[index]), delay, title, index);
    }
}
