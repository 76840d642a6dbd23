/*
 * Declares the UI_Main root and seven element names, and passes all eight to Install from Awake.
 */
using UnityEngine;

public class UI_MainBase : IUIWidget
{
    public const string UI_Main = "UI_Main";
	public const string Txt_Continue = "Txt_Continue";
	public const string Ctn_WinEffect = "Ctn_WinEffect";
	public const string Ctn_buff = "Ctn_buff";
	public const string Ctn_Buff_0 = "Ctn_Buff_0";
	public const string Ctn_Buff_1 = "Ctn_Buff_1";
	public const string Ctn_Buff_2 = "Ctn_Buff_2";
	public const string Txt_Buff = "Txt_Buff";

	/// <summary>
	/// Appending 0, 1 and 2 (COUNT 3) gives Ctn_Buff_0 to Ctn_Buff_2; Ctn_buff differs in case and
	/// is not part of the series.
	/// </summary>
	public const string Ctn_Buff_PREFIX = "Ctn_Buff_";
    public const int Ctn_Buff_COUNT = 3;

	protected virtual void Awake()
    {
        Install(
UI_Main, 
Txt_Continue, 
Ctn_WinEffect, 
Ctn_buff, 
Ctn_Buff_0, 
Ctn_Buff_1, 
Ctn_Buff_2,
Txt_Buff);
	}

}
