/*
 * Runs the first loading screen. Awake sets the language from the system language so that Start
 * can show a localized random tip. Start then polls every 0.1 seconds until the Android permission
 * flow finishes, closes that flow and loads SceneLoading additively, which leaves this scene
 * loaded as well.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ResourceLoadingScene : MonoBehaviour
{
    public Text tipsText;

    private void Awake()
    {
        Language.InitLanguage(Application.systemLanguage);
        CylevexDebug.Log("Awake InitLanguage");
    }

    private IEnumerator Start()
    {
        ShowTips();
        CylevexDebug.Log("Awake ShowTips");

        AndroidPermissionsManager.CallAndroidPermissions();
        while (!AndroidPermissionsManager.isPermissionLoadFinished)
        {
            yield return new WaitForSeconds(0.1f);
        }
        AndroidPermissionsManager.FinishPermissionDialog();
        CylevexDebug.Log("Awake AndroidPermissionsManager");

        StartCoroutine(LoadLevelAsync());
        CylevexDebug.Log("Awake LoadLevelAsync");


        yield return null;
    }

    private IEnumerator LoadLevelAsync()
    {    
        AsyncOperation operation = SceneManager.LoadSceneAsync("SceneLoading", LoadSceneMode.Additive);
        while (!operation.isDone)
        {
            // The load is checked every 0.05 seconds until isDone.
            yield return new WaitForSeconds(0.05f);
        }
    }

    private void ShowTips()
    {
        // The integer Random.Range excludes its maximum, so the +1 gives 1 to count. With 5 "tip_"
        // nodes, the key is one of tip_1 to tip_5.
        tipsText.text = Language.Get("tip_" + Random.Range(1, Language.CountNodesStartWith("tip_") + 1));
    }
}
