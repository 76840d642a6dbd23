/*
 * Declares the UI_Intro root and three element names, then passes all four to Install from Awake.
 */
using UnityEngine;

public class UI_IntroBase : IUIWidget
{
    public const string UI_Intro = "UI_Intro";
	public const string Btn_Bg = "Btn_Bg";
	public const string Txt_Desc = "Txt_Desc";
	public const string Txt_Continue = "Txt_Continue";

	protected virtual void Awake()
    {
        Install(UI_Intro, Btn_Bg, Txt_Desc, Txt_Continue);
	}

}
