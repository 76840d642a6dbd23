/*
 * Loads a compressed plist of translations. GetText then picks the string for the upper-cased
 * system language name, falls back to ENGLISH and then to the key itself, and fills numbered
 * placeholders.
 */
using renrivel;
using UnityEngine;

public class Lang : MonoBehaviourSingleton<Lang>
{
    private PList texts;
    public string CurrentLang;

    public void Init()
    {
        Debug.Log("CurrentLang:" + Application.systemLanguage);
		CurrentLang = Application.systemLanguage.ToString().ToUpper();
        var asset = NBAssetBundleManager.GetSingleton().LoadAsset<TextAsset>("Data/Lang");
        texts = new PList(GameUtil.Decompress(asset.bytes));
    }

    public string GetText(string key, params string[] replaces)
    {
        if (texts == null || !texts.ContainsKey(key)) return key;
        var translations = texts[key] as PList;
        string result = key;
        if (translations.ContainsKey(CurrentLang))
        {
            result = translations[CurrentLang] as string;
        }
        else if (translations.ContainsKey("ENGLISH"))
        {
            result = translations["ENGLISH"] as string;
        }
        if (replaces == null)
        {
            return result;
        }
        else
        {
            for (int i = 0; i < replaces.Length; i++)
            {
                // Placeholder {i} takes replaces[i]; for example, "{0} of {1}" with "2","5" gives
                // "2 of 5".
                result = result.Replace("{" + i + "}", replaces[i]);
            }
            return result;
        }

    }
}
