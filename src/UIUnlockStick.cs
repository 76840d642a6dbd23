/*
 * Popup announcing a newly unlocked stick: it raises the new-stick flag and the level-info marker,
 * and shows the stick's name and icon. On close, it sends a share event and flies a copy of the
 * icon to the level-info placeholder.
 */
using renrivel;
using UnityEngine;
using UnityEngine.UI;

public class UIUnlockStick : UI_UnlockedBase
{
    private const int NewStickShareEvent = -77000;

    /// <summary>
    /// Must be assigned before Start runs.
    /// </summary>
    public GameConfigUnlock StickConfig;

    // Use this for initialization
    void Start()
    {
        AddButtonOnClick(Btn_fullbg, Close);
        PlayerPrefs.SetInt("hasNewStick", 1);
        MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UILevelInfo>().Show("Img_spot", true);
        SetText(Txt_Normal, StickConfig.name);
        GameUtil.DestoryAllChildren(Child[Plh_choose].transform);
        GameObject img = UIUtil.LoadUI("Stick_0", Vector3.zero, Child[Plh_choose].transform);
        GameConfigUnlock skinConfig = MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentSkin();
        // The icon comes from the bundle named by the current skin's icon, lowercased, so its look
        // follows the equipped skin.
        img.GetComponent<Image>().sprite = NBAssetBundleManager.GetSingleton().LoadAsset<Sprite>(skinConfig.icon.ToLower(), StickConfig.icon);
    }

    // Update is called once per frame
    void Update()
    {
    }

    void Close()
    {
        CloseSelf();
        ScriptableSingleton<GameEngine>.GetSingleton().SendEvent(new IEvent(NewStickShareEvent, null));
        GameObject obj = UIUtil.LoadUI("Stick_0", Vector3.zero, MonoBehaviourSingleton<UISystem>.GetSingleton().transform);
        GameConfigUnlock skinConfig = MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentSkin();
        obj.GetComponent<Image>().sprite = NBAssetBundleManager.GetSingleton().LoadAsset<Sprite>(skinConfig.icon.ToLower(), StickConfig.icon);

        // The flying copy moves for one second and is destroyed after that same second.
        iTween.MoveTo(obj, MonoBehaviourSingleton<UISystem>.GetSingleton().getWidgetByClass<UILevelInfo>().Child["Plh_place"].transform.position, 1);
        Destroy(obj, 1);
    }
}
