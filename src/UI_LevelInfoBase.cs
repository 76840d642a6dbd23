/*
 * Declares the UI_LevelInfo root and thirty-nine element names, and passes all of them to Install
 * in Awake. Three PREFIX and COUNT pairs describe the numbered series among those names: level
 * containers, buff containers and spot images.
 */
using UnityEngine;

public class UI_LevelInfoBase : IUIWidget
{
    public const string UI_LevelInfo = "UI_LevelInfo";
	public const string Plh_place = "Plh_place";
	public const string Ctn_Head = "Ctn_Head";
	public const string Txt_CountDown = "Txt_CountDown";
	/// <summary>
	/// The four numbered level containers run from 0 to 3 and match Ctn_Level_PREFIX with
	/// Ctn_Level_COUNT below.
	/// </summary>
	public const string Ctn_Level_0 = "Ctn_Level_0";
	public const string Ctn_Level_1 = "Ctn_Level_1";
	public const string Ctn_Level_2 = "Ctn_Level_2";
	public const string Ctn_Level_3 = "Ctn_Level_3";
	public const string Txt_EndLvl = "Txt_EndLvl";
	public const string Ctn_StartLevel = "Ctn_StartLevel";
	/// <summary>
	/// Starts with the same Ctn_Level_ text as the numbered containers, but is not one of the four
	/// counted ones.
	/// </summary>
	public const string Ctn_Level_Anim = "Ctn_Level_Anim";
	public const string Txt_AnimLvl = "Txt_AnimLvl";
	public const string Txt_StartLvl = "Txt_StartLvl";
	public const string Txt_MaxScore = "Txt_MaxScore";
	public const string Ctn_AddScore = "Ctn_AddScore";
	public const string Txt_AddScore = "Txt_AddScore";
	public const string Txt_Continue = "Txt_Continue";
	public const string Txt_Buff = "Txt_Buff";
	public const string Ctn_WinEffect = "Ctn_WinEffect";
	public const string Ctn_WinEffectB = "Ctn_WinEffectB";
	/// <summary>
	/// Differs only in case from the Ctn_Buff_ series, and is a separate name from it.
	/// </summary>
	public const string Ctn_buff = "Ctn_buff";
	public const string Ctn_Buff_0 = "Ctn_Buff_0";
	public const string Ctn_Buff_1 = "Ctn_Buff_1";
	public const string Ctn_Buff_2 = "Ctn_Buff_2";
	public const string Txt_Tutorial = "Txt_Tutorial";
	public const string Img_Modal = "Img_Modal";
	public const string Txt_Finish = "Txt_Finish";
	public const string Btn_Stick = "Btn_Stick";
	public const string Img_spot = "Img_spot";
	public const string Btn_Skin = "Btn_Skin";
	public const string Img_spot1 = "Img_spot1";
	/// <summary>
	/// This group of ad names, from Ctn_NativeAd to Ctn_RB, repeats exactly in UI_ReliveBase.
	/// </summary>
	public const string Ctn_NativeAd = "Ctn_NativeAd";
	public const string Btn_AdCta = "Btn_AdCta";
	public const string Txt_AdCta = "Txt_AdCta";
	public const string Img_AdCover = "Img_AdCover";
	public const string Img_AdIcon = "Img_AdIcon";
	public const string Txt_AdTitle = "Txt_AdTitle";
	public const string Txt_AdSocialContext = "Txt_AdSocialContext";
	public const string Ctn_LT = "Ctn_LT";
	public const string Ctn_RB = "Ctn_RB";

    /// <summary>
    /// Appending 0 through COUNT-1 gives Ctn_Level_0 to Ctn_Level_3.
    /// </summary>
    public const string Ctn_Level_PREFIX = "Ctn_Level_";
    public const int Ctn_Level_COUNT = 4;

	/// <summary>
	/// Appending 0, 1 and 2 gives Ctn_Buff_0 to Ctn_Buff_2.
	/// </summary>
	public const string Ctn_Buff_PREFIX = "Ctn_Buff_";
    public const int Ctn_Buff_COUNT = 3;

	/// <summary>
	/// Covers Img_spot and Img_spot1, the two names with this prefix.
	/// </summary>
	public const string Img_spotPREFIX = "Img_spot";
    public const int Img_spotCOUNT = 2;

	/// <summary>
	/// Passes every element-name constant in declaration order, but not the prefix strings; a
	/// subclass that overrides Awake without calling base.Awake() skips it.
	/// </summary>
	protected virtual void Awake()
    {
        Install(
UI_LevelInfo, 
Plh_place, 
Ctn_Head, 
Txt_CountDown, 
Ctn_Level_0, 
Ctn_Level_1, 
Ctn_Level_2, 
Ctn_Level_3,
Txt_EndLvl, 
Ctn_StartLevel, 
Ctn_Level_Anim, 
Txt_AnimLvl, 
Txt_StartLvl, 
Txt_MaxScore, 
Ctn_AddScore, 
Txt_AddScore, 
Txt_Continue, 
Txt_Buff, 
Ctn_WinEffect, 
Ctn_WinEffectB, 
Ctn_buff, 
Ctn_Buff_0, 
Ctn_Buff_1, 
Ctn_Buff_2,
Txt_Tutorial, 
Img_Modal, 
Txt_Finish, 
Btn_Stick, 
Img_spot,
Btn_Skin, 
Img_spot1, 
Ctn_NativeAd, 
Btn_AdCta, 
Txt_AdCta, 
Img_AdCover, 
Img_AdIcon, 
Txt_AdTitle, 
Txt_AdSocialContext, 
Ctn_LT, 
Ctn_RB);
	}

}
