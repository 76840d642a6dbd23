using UnityEngine;
using UnityEngine.UI;

using System.Xml.Schema;


/// <summary>
/// UI_Yesno
/// </summary>
public class UI_YesnoBase : IUIWidget {
	/// <summary>
	/// UI_Yesno
	/// </summary>
	public const string UI_Yesno = "UI_Yesno";
	/// <summary>
	/// Txt_content
	///	UI_Yesno/IUIWidget_Yes/Txt_content
	/// </summary>
	public const string Txt_content = "Txt_content";
	/// <summary>
	/// Btn_OFF
	///	UI_Yesno/Btn_OFF
	/// </summary>
	public const string Btn_OFF = "Btn_OFF";
	/// <summary>
	/// Btn_On
	///	UI_Yesno/Btn_On
	/// </summary>
	public const string Btn_On = "Btn_On";
	private void Awake() {
		Install (new string[] {
			UI_Yesno,
			Txt_content,
			Btn_OFF,
			Btn_On
		});
	}
}
