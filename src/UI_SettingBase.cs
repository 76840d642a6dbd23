using UnityEngine;
using UnityEngine.UI;
using System.Xml.Schema;
using renrivel;


///<summary>UI_Setting Assembly-CSharp/UI_Setting/UI_SettingBase</summary>
public class UI_SettingBase : IUIWidget {
    ///<summary>
    ///UI_Setting
    ///UI_Setting/UI_SettingBase
    ///</summary>
    public const string UI_Setting = "UI_Setting";
    ///<summary>
    ///Img_bg
    ///UI_Setting/UI_SettingBase/Img_bg
    ///</summary>
    public const string Img_bg = "Img_bg";
    ///<summary>
    ///Btn_Close
    ///UI_Setting/UI_SettingBase/Btn_Close
    ///</summary>
    public const string Btn_Close = "Btn_Close";
    ///<summary>
    ///Btn_Iap
    ///UI_Setting/UI_SettingBase/Btn_Iap
    ///</summary>
    public const string Btn_Iap = "Btn_Iap";
    ///<summary>
    ///Btn_Soubd
    ///UI_Setting/UI_SettingBase/Btn_Soubd
    ///</summary>
    public const string Btn_Soubd = "Btn_Soubd";
    ///<summary>
    ///Img_sound_off
    ///UI_Setting/UI_SettingBase/Btn_Soubd/Img_sound_off
    ///</summary>
    public const string Img_sound_off = "Img_sound_off";
    ///<summary>
    ///Img_sound_on
    ///UI_Setting/UI_SettingBase/Btn_Soubd/Img_sound_on
    ///</summary>
    public const string Img_sound_on = "Img_sound_on";
    ///<summary>
    ///Btn_vibe
    ///UI_Setting/UI_SettingBase/Btn_vibe
    ///</summary>
    public const string Btn_vibe = "Btn_vibe";
    ///<summary>
    ///Img_vibe_off
    ///UI_Setting/UI_SettingBase/Btn_vibe/Img_vibe_off
    ///</summary>
    public const string Img_vibe_off = "Img_vibe_off";
    ///<summary>
    ///Img_vibe_on
    ///UI_Setting/UI_SettingBase/Btn_vibe/Img_vibe_on
    ///</summary>
    public const string Img_vibe_on = "Img_vibe_on";
    protected virtual void Awake() {
        Install (new string[] {
            UI_Setting,
            Img_bg,
            Btn_Close,
            Btn_Iap,
            Btn_Soubd,
            Img_sound_off,
            Img_sound_on,
            Btn_vibe,
            Img_vibe_off,
            Img_vibe_on
        });
    }
}
