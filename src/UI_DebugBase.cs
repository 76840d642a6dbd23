/*
 * Declares the UI_Debug root and fourteen element names, and passes all of them to Install when
 * the object wakes.
 */
using UnityEngine;

public class UI_DebugBase : IUIWidget
{
    public const string UI_Debug = "UI_Debug";
	public const string Btn_Close = "Btn_Close";
	public const string Btn_Console = "Btn_Console";
	public const string Btn_ResetAccount = "Btn_ResetAccount";
	public const string Btn_Share = "Btn_Share";
	public const string Btn_Save = "Btn_Save";
	public const string Btn_Load = "Btn_Load";
	public const string Ctn_AngleSpeed = "Ctn_AngleSpeed";
	public const string Ctn_NormalLength = "Ctn_NormalLength";
	public const string Ctn_FeverLength = "Ctn_FeverLength";
	public const string Ctn_DynamicFriction = "Ctn_DynamicFriction";
	public const string Ctn_StaticFriction = "Ctn_StaticFriction";
	public const string Btn_Vibe = "Btn_Vibe";
	public const string Btn_LoadLevel = "Btn_LoadLevel";
	public const string Ctn_Level = "Ctn_Level";

	/// <summary>
	/// Passes the root, then the element names in declaration order; a subclass that overrides
	/// Awake without calling base.Awake() skips this Install call.
	/// </summary>
	protected virtual void Awake()
    {
        Install(UI_Debug, Btn_Close, Btn_Console, Btn_ResetAccount, Btn_Share, Btn_Save, Btn_Load, Ctn_AngleSpeed, Ctn_NormalLength, Ctn_FeverLength, Ctn_DynamicFriction, Ctn_StaticFriction, Btn_Vibe, Btn_LoadLevel, Ctn_Level);
	}

}
