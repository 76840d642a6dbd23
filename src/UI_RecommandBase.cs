/*
 * Declares the UI_Recommand root and six element names, and passes all seven to Install from
 * Awake.
 */
using UnityEngine;

public class UI_RecommandBase : IUIWidget
{
    public const string UI_Recommand = "UI_Recommand";
	public const string Btn_bg = "Btn_bg";
	public const string Img_bg = "Img_bg";
	public const string Plh_normal = "Plh_normal";
	public const string Txt_Normal = "Txt_Normal";
	public const string Plh_icon = "Plh_icon";
	public const string Btn_video = "Btn_video";

	/// <summary>
	/// An override of this virtual Awake must call base.Awake(), or the Install call is skipped.
	/// </summary>
	protected virtual void Awake()
    {
        Install(UI_Recommand, Btn_bg, Img_bg, Plh_normal, Txt_Normal, Plh_icon, Btn_video);
	}

}
