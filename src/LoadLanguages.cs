using System.Collections;
using UnityEngine;

/// <summary>
/// Loads the strings of the device language (English when it has none).
/// </summary>
public class LoadLanguages : MonoBehaviour
{
    public IEnumerator StartLoading()
    {
        Language.InitLanguage(Application.systemLanguage);
        yield break;
    }
}
