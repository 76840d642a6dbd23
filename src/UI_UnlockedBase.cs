using UnityEngine;
using UnityEngine.UI;
using System.Xml.Schema;
using renrivel;


///<summary>UI_Unlocked Assembly-CSharp/UI_Unlocked/UI_UnlockedBase</summary>
public class UI_UnlockedBase : IUIWidget {
    ///<summary>
    ///UI_Unlocked
    ///UI_Unlocked/UI_UnlockedBase
    ///</summary>
    public const string UI_Unlocked = "UI_Unlocked";
    ///<summary>
    ///Btn_fullbg
    ///UI_Unlocked/UI_UnlockedBase/Btn_fullbg
    ///</summary>
    public const string Btn_fullbg = "Btn_fullbg";
    ///<summary>
    ///Txt_content
    ///UI_Unlocked/UI_UnlockedBase/Txt_content
    ///</summary>
    public const string Txt_content = "Txt_content";
    ///<summary>
    ///Plh_choose
    ///UI_Unlocked/UI_UnlockedBase/Plh_choose
    ///</summary>
    public const string Plh_choose = "Plh_choose";
    ///<summary>
    ///Img_icon
    ///UI_Unlocked/UI_UnlockedBase/Plh_choose/Img_icon
    ///</summary>
    public const string Img_icon = "Img_icon";
    ///<summary>
    ///Txt_Normal
    ///UI_Unlocked/UI_UnlockedBase/Plh_choose/Txt_Normal
    ///</summary>
    public const string Txt_Normal = "Txt_Normal";
    protected virtual void Awake() {
        Install (new string[] {
            UI_Unlocked,
            Btn_fullbg,
            Txt_content,
            Plh_choose,
            Img_icon,
            Txt_Normal
        });
    }
}
