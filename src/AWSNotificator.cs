using UnityEngine;

/// <summary>
/// Registers the device for push notifications through the game's Android plugin. The plugin
/// answers with a message OnPushTokenReceived(token) to this object, which outlives the loading
/// scene to take it; the token goes to the game server.
/// </summary>
public class AWSNotificator : MonoBehaviour
{
    private const string pluginClass = "vojpushplugin.ixtatec.com.vojpushpluginlib.PushNotifications";

    public void StartInit()
    {
        DontDestroyOnLoad(gameObject);
        using (AndroidJavaClass plugin = new AndroidJavaClass(pluginClass))
        {
            plugin.CallStatic("Register", gameObject.name, "OnPushTokenReceived");
        }
    }

    public void OnPushTokenReceived(string token)
    {
        if (!string.IsNullOrEmpty(token))
        {
            SingletoneDBWebService.Instance.SavePushwooshToken(token);
        }
    }
}
