using System.Collections;
using UnityEngine;

/// <summary>
/// Loads every level of the levels bundle of version myUser.newLevelsVersion and stores that
/// version. Without the bundle the levels come from Resources and the stored version stays.
/// </summary>
public class LoadLevels : MonoBehaviour
{
    public IEnumerator StartLoading()
    {
        bool loaded = false;

        using (WWW wwwBundle = WWW.LoadFromCacheOrDownload(GameSettings.assetBundleURL + "levels", myUser.newLevelsVersion))
        {
            yield return wwwBundle;

            if (string.IsNullOrEmpty(wwwBundle.error) && wwwBundle.assetBundle != null)
            {
                AssetBundle bundle = wwwBundle.assetBundle;
                MetaData.LoadAllLevels(bundle.LoadAsset<TextAsset>("levelsData.json"));

                TextAsset[] textAssets = new TextAsset[MetaData.GetNumberOfAllLevels()];
                for (int i = 0; i < textAssets.Length; i++)
                {
                    textAssets[i] = bundle.LoadAsset<TextAsset>("level" + (i + 1) + ".json");
                }
                MetaData.LoadAllLevelsData(textAssets);

                bundle.Unload(true);
                loaded = true;
            }
        }

        if (loaded)
        {
            myUser.SetLevelsVersionToPlayerPrefs();
        }
        else
        {
            MetaData.LoadAllLevels(null);
            MetaData.LoadAllLevelsData(null);
        }
    }
}
