using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes of the game. The target replaces every loaded scene (single mode); the objects
/// kept with DontDestroyOnLoad (managers, popups) stay.
/// </summary>
public static class LoadingScene
{
    public static void LoadScene(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
    }

    /// <summary>
    /// True when the named scene is the one being shown.
    /// </summary>
    public static bool IsSceneLoaded(string sceneName)
    {
        return SceneManager.GetActiveScene().name == sceneName;
    }
}
