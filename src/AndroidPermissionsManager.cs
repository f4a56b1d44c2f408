using UnityEngine;

/// <summary>
/// Asks the device, through the Android bridge, for the permission the start needs (the phone state that
/// SetDeviceID reads), and reports when the answer is in. The first scene waits for it before loading.
/// </summary>
public static class AndroidPermissionsManager
{
    private const string PERMISSION_PHONE_STATE = "android.permission.READ_PHONE_STATE";
    private const int PERMISSION_GRANTED = 0;

    public static bool isPermissionLoadFinished = false;
    public static bool isPermissionGranted = false;

    public static void CallAndroidPermissions()
    {
        isPermissionLoadFinished = false;
        try
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            if (currentActivity.Call<int>("checkSelfPermission", PERMISSION_PHONE_STATE) != PERMISSION_GRANTED)
            {
                currentActivity.Call("requestPermissions", new string[] { PERMISSION_PHONE_STATE }, 0);
            }
            isPermissionGranted = currentActivity.Call<int>("checkSelfPermission", PERMISSION_PHONE_STATE) == PERMISSION_GRANTED;
        }
        catch
        {
            isPermissionGranted = false;
        }
        isPermissionLoadFinished = true;
    }

    public static void FinishPermissionDialog()
    {
        CylevexDebug.Log("Permission " + PERMISSION_PHONE_STATE + (isPermissionGranted ? " granted" : " denied"));
    }
}
