using UnityEngine;

/// <summary>
/// Follows the app going to the background and back: the plugin's UI task is paused and resumed
/// with it. Also runs the country lookup.
/// </summary>
public class SingletoneFocusChange : MonoBehaviour
{
    private static SingletoneFocusChange _instance;

    public static SingletoneFocusChange instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SingletoneFocusChange>();
                if (_instance == null)
                {
                    GameObject singleton = new GameObject("(singleton) SingletoneFocusChange");
                    _instance = singleton.AddComponent<SingletoneFocusChange>();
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
        if (pauseStatus)
            Loading.FrameRateUIPause();
        else
            Loading.FrameRateUIResume();
    }

    /// <summary>
    /// Sets myUser.countryLocation, from the saved "Location" or a geo-IP lookup ("none" when that
    /// fails).
    /// </summary>
    public void GetLocation()
    {
        StartCoroutine(LocationUtil.GetCountryCodeCoroutine());
    }
}
