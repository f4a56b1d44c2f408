/*
 * Loads the interface strings and the matching font for one language, then answers lookups from
 * static state. InitLanguage turns a SystemLanguage into a short code in activeLanguage.
 * LoadLanguage then reads the text asset for that code from Resources as XML, fills languageKeys
 * from every string element that has a name attribute, and picks mainFonts by the same code. If
 * any step fails, the English asset and font are loaded instead. Get, GetWithoutCaps and
 * CountNodesStartWith read languageKeys, while GetFont and GetFontLow read mainFonts and
 * activeLanguage. GetFont needs a load to have finished first, since mainFonts starts null.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class Language : MonoBehaviour
{
    public string[] fonts = new string[] { "FiraSans", "KomikaAxisNew", "KozukaGothicPro", "NaumGothic" };

    /// <summary>
    /// English applies only when no argument is given; the code set here decides both the strings
    /// and the font that LoadLanguage picks.
    /// </summary>
    public static void InitLanguage(SystemLanguage language = SystemLanguage.English)
    {
        SetCurrentSystemLanguage(language);
        LoadLanguage();
    }

    /// <summary>
    /// Gives CHs for every language except ChineseTraditional, which gives CHt.
    /// </summary>
    private static void SetCurrentSystemLanguageXiaomi(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.ChineseSimplified:
                activeLanguage = "CHs";
                break;

            case SystemLanguage.ChineseTraditional:
                activeLanguage = "CHt";
                break;

            case SystemLanguage.Chinese:
                activeLanguage = "CHs";
                break;

            default:
                activeLanguage = "CHs";
                break;
        }
    }

    /// <summary>
    /// Any SystemLanguage not listed, such as Unknown, falls back to EN; Chinese and
    /// ChineseSimplified both give CHs.
    /// </summary>
    private static void SetCurrentSystemLanguage(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.English: activeLanguage = "EN"; break;
            case SystemLanguage.Russian: activeLanguage = "RU"; break;
            case SystemLanguage.Spanish: activeLanguage = "ES"; break;
            case SystemLanguage.Portuguese: activeLanguage = "PT"; break;
            case SystemLanguage.SerboCroatian: activeLanguage = "SR"; break;
            case SystemLanguage.German: activeLanguage = "DE"; break;
            case SystemLanguage.French: activeLanguage = "FR"; break;
            case SystemLanguage.Indonesian: activeLanguage = "ID"; break;
            case SystemLanguage.Japanese: activeLanguage = "JA"; break;
            case SystemLanguage.Korean: activeLanguage = "KO"; break;
            case SystemLanguage.Danish: activeLanguage = "DA"; break;
            case SystemLanguage.Italian: activeLanguage = "IT"; break;
            case SystemLanguage.Ukrainian: activeLanguage = "UK"; break;
            case SystemLanguage.Belarusian: activeLanguage = "BY"; break;
            case SystemLanguage.Dutch: activeLanguage = "NL"; break;
            case SystemLanguage.Swedish: activeLanguage = "SE"; break;
            case SystemLanguage.ChineseSimplified: activeLanguage = "CHs"; break;
            case SystemLanguage.ChineseTraditional: activeLanguage = "CHt"; break;
            case SystemLanguage.Chinese: activeLanguage = "CHs"; break;
            case SystemLanguage.Turkish: activeLanguage = "TU"; break;
            case SystemLanguage.Norwegian: activeLanguage = "NO"; break;
            default: activeLanguage = "EN"; break;
        }
    }

    private static void LoadLanguage()
    {
        try
        {
            // Resources.Load returns null when the asset for this code is missing, so the ToString
            // call below throws and the catch loads English.
            TextAsset textAsset = Resources.Load<TextAsset>("Languages/" + activeLanguage + "/strings");
            // The dictionary is replaced before parsing, so a failure partway leaves it partly
            // filled until LoadDefaultLanguage replaces it again.
            languageKeys = new Dictionary<string, string>();
            string key = string.Empty;
            string value = string.Empty;
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, the parser does not fetch external resources such as DTDs that the
            // asset refers to.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(textAsset.ToString());
            XmlElement documentElement = xmlDocument.DocumentElement;
            // The XPath matches string elements at any depth that carry a name attribute; each
            // name becomes a key and its InnerText the value.
            XmlNodeList xmlNodeList = documentElement.SelectNodes("//string[@name]");
            for (int i = 0; i < xmlNodeList.Count; i++)
            {
                key = xmlNodeList[i].Attributes["name"].Value;
                value = xmlNodeList[i].InnerText;
                // Add throws on a repeated name, for example two entries both named title, and
                // that also sends control to the English fallback.
                languageKeys.Add(key, value);
            }
            // The fonts are set only after every entry has parsed, so on failure they come from
            // the English path instead.
            mainFonts = GetFontByLanguages(activeLanguage);
        }
        catch
        {
            // activeLanguage keeps the requested code here, so GetFontLow still answers for that
            // code while the strings and mainFonts are English.
            LoadDefaultLanguage();
        }
    }

    /// <summary>
    /// Parses the same way as LoadLanguage but for EN and with no catch, so a missing asset or a
    /// repeated name throws to the caller.
    /// </summary>
    public static void LoadDefaultLanguage()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Languages/EN/strings");
        languageKeys = new Dictionary<string, string>();
        string key = string.Empty;
        string value = string.Empty;
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(textAsset.ToString());
        XmlElement documentElement = xmlDocument.DocumentElement;
        XmlNodeList xmlNodeList = documentElement.SelectNodes("//string[@name]");
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            key = xmlNodeList[i].Attributes["name"].Value;
            value = xmlNodeList[i].InnerText;
            languageKeys.Add(key, value);
        }
        mainFonts = GetFontByLanguages("EN");
    }

    /// <summary>
    /// The parameter hides the static field of the same name. Each branch returns a one-element
    /// array, and that element is null if the font asset is absent.
    /// </summary>
    private static Font[] GetFontByLanguages(string activeLanguage)
    {
        switch (activeLanguage)
        {
            case "KO":
                return new Font[] { Resources.Load<Font>("Languages/mainKorean") };
            case "JA":
                return new Font[] { Resources.Load<Font>("Languages/mainJapan") };
            case "CHs":
                return new Font[] { Resources.Load<Font>("Languages/mainChineseSimple") };
            case "CHt":
                return new Font[] { Resources.Load<Font>("Languages/mainChineseTrad") };
            case "RU":
            case "SR":
            case "BY":
            case "UK":
                return new Font[] { Resources.Load<Font>("Languages/mainCirilic") };
            default:
                return new Font[] { Resources.Load<Font>("Languages/mainLatinic") };
        }
    }

    /// <summary>
    /// Found values are upper-cased before the replacements. An escape written as backslash and
    /// lowercase n therefore becomes backslash and N, and is then turned into a line break;
    /// backslash and quote becomes a plain quote.
    /// </summary>
    public static string Get(string key)
    {
        string text = string.Empty;
        if (languageKeys.TryGetValue(key, out text))
        {
            text = text.ToUpper();
            // The pattern is one backslash followed by N, the same as the one used in
            // GetWithoutCaps.
            text = text.Replace("\\N", "\n");
            text = text.Replace("\\'", "'");
            return text;
        }
        // A missing key is returned as the key itself in upper case with its own replacements
        // applied, so a lookup for play_now gives PLAY_NOW.
        key = key.ToUpper();
        key = key.Replace("\\\\N", "\n");
        key = key.Replace("\\'", "'");
        return key;
    }

    /// <summary>
    /// Keeps the value's case. Only the form backslash and upper-case N becomes a line break here,
    /// since nothing upper-cases the text first. A missing key comes back exactly as given.
    /// </summary>
    public static string GetWithoutCaps(string key)
    {
        string text = string.Empty;
        if (languageKeys.TryGetValue(key, out text))
        {
            text = text.Replace("\\N", "\n");
            text = text.Replace("\\'", "'");
            return text;
        }
        return key;
    }

    /// <summary>
    /// Counts keys by prefix: with keys tip_1, tip_2 and menu, the prefix tip_ gives 2. A null
    /// prefix gives 0, and StartsWith here compares using the current culture.
    /// </summary>
    public static int CountNodesStartWith(string startString)
    {
        int num = 0;
        foreach (KeyValuePair<string, string> keyValuePair in languageKeys)
        {
            if (startString != null && keyValuePair.Key.StartsWith(startString))
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// fontType is not read; the first loaded font is returned, and this throws if no load has set
    /// mainFonts yet.
    /// </summary>
    public static Font GetFont(FontInGame fontType)
    {
        return mainFonts[0];
    }

    /// <summary>
    /// Chooses by activeLanguage rather than by what was actually loaded, and always returns
    /// exactly one lowercase name.
    /// </summary>
    public static string[] GetFontLow()
    {
        List<string> list = new List<string>();
        switch (activeLanguage)
        {
            case "KO":
                list.Add("mainkorean");
                break;
            case "JA":
                list.Add("mainjapan");
                break;
            case "CHs":
                list.Add("chineses");
                break;
            case "CHt":
                list.Add("chineset");
                break;
            case "RU":
            case "SR":
            case "BY":
            case "UK":
                list.Add("maincirilic");
                break;
            default:
                list.Add("mainlatinic");
                break;
        }
        return list.ToArray();
    }

    /// <summary>
    /// Null until a language load completes.
    /// </summary>
    public static Font[] mainFonts = null;

    public static string activeLanguage = "EN";

    /// <summary>
    /// Starts empty, so lookups before InitLanguage return the key itself.
    /// </summary>
    private static Dictionary<string, string> languageKeys = new Dictionary<string, string>();
}
