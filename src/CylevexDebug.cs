/*
 * Routes Unity's Debug logging through the static isCylevexDebugActive switch, so Log, LogWarning
 * and LogError print only while it is true. It starts false, so nothing prints until code sets it.
 */
using UnityEngine;

public class CylevexDebug : ScriptableObject
{
    public static bool isCylevexDebugActive = false;

    public static void Log(object log){ 
        if (isCylevexDebugActive)
        {
            Debug.Log(log);
        }
    }

    public static void LogWarning(object log)
    {
        if (isCylevexDebugActive)
        {
            Debug.LogWarning(log);
        }
    }

    public static void LogError(object log)
    {
        if (isCylevexDebugActive)
        {
            Debug.LogError(log);
        }
    }
}
