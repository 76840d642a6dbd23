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
        var array = texts[key] as PList;
        string result = key;
        if (array.ContainsKey(CurrentLang))
        {
            result = array[CurrentLang] as string;
        }
        else if (array.ContainsKey("ENGLISH"))
        {
            result = array["ENGLISH"] as string;
        }
        if (replaces == null)
        {
            return result;
        }
        else
        {
            for (int i = 0; i < replaces.Length; i++)
            {
                result = result.Replace("{" + i + "}", replaces[i]);
            }
            return result;
        }

    }
}
