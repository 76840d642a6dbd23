/*
 * Declares the UI_Relive root and twenty-one element names, and passes all of them to Install when
 * the object wakes.
 */
using UnityEngine;

public class UI_ReliveBase : IUIWidget
{
    public const string UI_Relive = "UI_Relive";
	public const string Btn_video = "Btn_video";
	public const string Txt_video = "Txt_video";
	public const string Btn_restart = "Btn_restart";
	public const string Txt_restart = "Txt_restart";
	public const string Btn_relive = "Btn_relive";
	public const string Txt_buyLife = "Txt_buyLife";
	public const string Txt_money = "Txt_money";
	public const string Btn_resurrection_times = "Btn_resurrection_times";
	public const string Txt_times = "Txt_times";
	public const string Txt_Gameover = "Txt_Gameover";
	public const string Txt_Score = "Txt_Score";
	/// <summary>
	/// This name and the ad-related names that follow are shared word for word with
	/// UI_LevelInfoBase, but are declared again here because the constants belong to each class.
	/// </summary>
	public const string Plh_recommand = "Plh_recommand";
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
	/// Passes the root first, then every element name in declaration order; any override of Awake
	/// must call base.Awake() to keep this call.
	/// </summary>
	protected virtual void Awake()
    {
        Install(UI_Relive, Btn_video, Txt_video, Btn_restart, Txt_restart, Btn_relive, Txt_buyLife, Txt_money, Btn_resurrection_times, Txt_times, Txt_Gameover, Txt_Score, Plh_recommand, Ctn_NativeAd, Btn_AdCta, Txt_AdCta, Img_AdCover, Img_AdIcon, Txt_AdTitle, Txt_AdSocialContext, Ctn_LT, Ctn_RB);
	}

}
