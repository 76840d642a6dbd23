/*
 * List cell for one stick or skin config: Start toggles placeholders by isNormal, shows an ad
 * badge while locked, loads the icon by subType and sets the status label. Select highlights
 * normal configs only and clears the new spot; UpdateStatus can rerun to refresh the label.
 */
using UnityEngine;
using UnityEngine.UI;
using renrivel;


public class UIItemStick : UI_ItemStickBase {
	public GameConfigUnlock StickConfig;
	// Use this for initialization
	void Start () {
	    Show(Plh_jingqingqidai,!StickConfig.isNormal);
		Show(Plh_normal,StickConfig.isNormal);
		// The spot shows only when the key "newStick" plus typeId holds 1; typeId 3 reads
		// newStick3.
		Show(Img_spot,PlayerPrefs.GetInt("newStick"+StickConfig.typeId,0) == 1);
	    Show(Img_jiaobiao, StickConfig.unlockType == GameConfigUnlock.UNLOCKTYPE.AD && !GameUser.GetSingleton().IsUnlock(StickConfig));
	    SetText(Txt_Normal, StickConfig.name);
		SetText(Txt_jingqingqidai,"PendulumX_Name");
		
		var skin = GameUser.GetSingleton().GetCurrentSkin();
		
		if(!string.IsNullOrEmpty(StickConfig.icon))
		{
			if(StickConfig.subType == GameConfigUnlock.SUBTYPE.STICK)
			{
				this.Child[Plh_icon].GetComponent<Image>().sprite = NBAssetBundleManager.GetSingleton().LoadAsset<Sprite> (skin.icon.ToLower (), StickConfig.icon);
			}
			else if(StickConfig.subType == GameConfigUnlock.SUBTYPE.SKIN)
			{
				this.Child["Img_dikuang"].GetComponent<Image>().enabled = false;
				renrivel.UIUtil.LoadUI (StickConfig.icon, Vector3.zero, this.Child["Img_dikuang"].transform);
			}
			else
			{
				renrivel.UIUtil.LoadUI (StickConfig.icon, Vector3.zero, this.Child[Plh_icon].transform);
			}
		}
		
		UpdateStatus();
	}
	
	// Update is called once per frame
	void Update () {
	    
	}

	public void Select(bool value)
	{
		Show(Img_pitch,value && StickConfig.isNormal);
		Show(Img_spot,false);
		
	}
	
	public void UpdateStatus()
	{
		if (GameUser.GetSingleton ().IsCurrent (StickConfig))
		{
			SetText (Txt_awarded, "Pendulum_Enable");
		}
		else if (GameUser.GetSingleton ().IsUnlock (StickConfig) || PlayerPrefs.GetInt (StickConfig.typeId + "_try", 0) > 0)
		{
			SetText (Txt_awarded, "Pendulum_Usable");
		}
		else
		{
			SetText (Txt_awarded, "Pendulum_Locked");
		}
	    
	}
}
