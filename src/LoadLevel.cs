using System.Collections;
using UnityEngine;

/// <summary>
/// Reloads the data of the current level (MetaData.currentLevel) from the levels bundle of version
/// myUser.newLevelsVersion; a level missing from the bundle comes from Resources.
/// </summary>
public class LoadLevel : MonoBehaviour
{
    public IEnumerator StartLoading()
    {
        int level = MetaData.currentLevel;

        using (WWW wwwBundle = WWW.LoadFromCacheOrDownload(GameSettings.assetBundleURL + "levels", myUser.newLevelsVersion))
        {
            yield return wwwBundle;

            if (string.IsNullOrEmpty(wwwBundle.error) && wwwBundle.assetBundle != null)
            {
                AssetBundle bundle = wwwBundle.assetBundle;
                MetaData.allLevelsData[level] = MetaData.DeserializeLevelsFromJSON(level, bundle.LoadAsset<TextAsset>("level" + (level + 1) + ".json"));
                bundle.Unload(true);
            }
        }
    }
}
