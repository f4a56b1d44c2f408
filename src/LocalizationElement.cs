using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the text of localizedKey, in the current language's font, on this object's Text. Callers
/// that change the key call Start again.
/// </summary>
public class LocalizationElement : MonoBehaviour
{
    public string localizedKey;

    public void Start()
    {
        Text text = GetComponent<Text>();
        if (text == null || string.IsNullOrEmpty(localizedKey))
            return;

        text.text = Language.Get(localizedKey);
        if (Language.mainFonts != null)
            text.font = Language.GetFont(FontInGame.Main);
    }
}
