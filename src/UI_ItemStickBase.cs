/*
 * Declares the UI_ItemStick root and twelve element names, and passes all thirteen to Install in
 * Awake.
 */
using UnityEngine;

public class UI_ItemStickBase : IUIWidget
{
    public const string UI_ItemStick = "UI_ItemStick";
	public const string Plh_normal = "Plh_normal";
	public const string Img_dikuang = "Img_dikuang";
	public const string Txt_Normal = "Txt_Normal";
	public const string Txt_awarded = "Txt_awarded";
	public const string Img_jiaobiao = "Img_jiaobiao";
	public const string Txt_AD = "Txt_AD";
	public const string Img_pitch = "Img_pitch";
	public const string Plh_icon = "Plh_icon";
	public const string Plh_jingqingqidai = "Plh_jingqingqidai";
	public const string Txt_jingqingqidai = "Txt_jingqingqidai";
	public const string Img_dikuang1 = "Img_dikuang1";
	public const string Img_spot = "Img_spot";

    /// <summary>
    /// Img_dikuang and Img_dikuang1 above both begin with this prefix, and COUNT matches those two
    /// names.
    /// </summary>
    public const string Img_dikuangPREFIX = "Img_dikuang";
    public const int Img_dikuangCOUNT = 2;

	/// <summary>
	/// The PREFIX and COUNT constants are not passed; an override of this virtual Awake must call
	/// base.Awake() for Install to run.
	/// </summary>
	protected virtual void Awake()
    {
        Install(
UI_ItemStick, 
Plh_normal, 
Img_dikuang,
Txt_Normal, 
Txt_awarded, 
Img_jiaobiao, 
Txt_AD, 
Img_pitch, 
Plh_icon, 
Plh_jingqingqidai, 
Txt_jingqingqidai, 
Img_dikuang1, 
Img_spot);
	}

}
