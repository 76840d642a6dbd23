/*
 * Declares the UI_DeathIntro root and three element names, and passes all four names to Install in
 * Awake.
 */
using UnityEngine;

public class UI_DeathIntroBase : IUIWidget
{
    public const string UI_DeathIntro = "UI_DeathIntro";
	public const string Btn_Bg = "Btn_Bg";
	public const string Txt_Desc = "Txt_Desc";
	public const string Txt_Continue = "Txt_Continue";

	protected virtual void Awake()
    {
        Install(UI_DeathIntro, Btn_Bg, Txt_Desc, Txt_Continue);
	}

}
