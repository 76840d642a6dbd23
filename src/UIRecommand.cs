/*
 * Offer panel for one recommended stick. It shows the stick's name and an icon, and on a watched
 * rewarded ad it equips the stick for a one-hour trial. The expiry time goes into PlayerPrefs, and
 * the optional OnWatchReward callback lets the caller react afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using renrivel;

public class UIRecommand : UI_RecommandBase {
    /// <summary>
    /// Set by the creator right after AddComponent, before Start runs; Start and OnClickVideo both
    /// read it.
    /// </summary>
    public GameConfigUnlock StickConfig;
    public System.Action OnWatchReward; 

	void Start () {
        SetText(Txt_Normal, StickConfig.name);
        GameConfigUnlock conf = GameUser.GetSingleton().GetCurrentSkin();
        // The icon comes from the current skin, not from StickConfig: the bundle is the lowercased
        // icon name and the asset is typeId minus 1000, for example typeId 1003 gives asset "3".
        Child[Plh_icon].GetComponent<Image>().sprite = NBAssetBundleManager.GetSingleton().LoadAsset<Sprite>(conf.icon.ToLower(), (conf.typeId - 1000).ToString());
        RefreshText();
        AddButtonOnClick(Btn_video, OnClickVideo);
        AddButtonOnClick(Btn_bg, CloseSelf);
    }
	void Update () {
		
	}
    void OnClickVideo() {
        EventUtil.CheckEvent(StickConfig.eventName, null);
        UPSDKMgr.GetSingleton().showRewardAd("bump_rv_allpendulum_iOS", string.Empty, () => {
            GameUser.GetSingleton().UserInfo.CurrentStick = StickConfig.typeId;
            GameUser.GetSingleton().SaveData();
            // Expiry is one hour from now, counted as seconds since 1970 on the local clock and
            // stored under "<typeId>_try", for example "2005_try".
            int expireTime = (int)(System.DateTime.Now.AddHours(1).Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0))).TotalSeconds;
            PlayerPrefs.SetInt("" + StickConfig.typeId + "_try", expireTime);
            if (this.OnWatchReward != null) {
                this.OnWatchReward();
            }
        });
    }

}
