using UnityEngine;
using UnityEngine.UI;
using System.Xml.Schema;
using renrivel;


///<summary>UI_Start Assembly-CSharp/UI_Start/UI_StartBase</summary>
public class UI_StartBase : IUIWidget {
    ///<summary>
    ///UI_Start
    ///UI_Start/UI_StartBase
    ///</summary>
    public const string UI_Start = "UI_Start";
    ///<summary>
    ///Btn_Start
    ///UI_Start/UI_StartBase/Btn_Start
    ///</summary>
    public const string Btn_Start = "Btn_Start";
    ///<summary>
    ///Btn_System
    ///UI_Start/UI_StartBase/Btn_System
    ///</summary>
    public const string Btn_System = "Btn_System";
    ///<summary>
    ///Btn_Noads
    ///UI_Start/UI_StartBase/Btn_Noads
    ///</summary>
    public const string Btn_Noads = "Btn_Noads";
    ///<summary>
    ///Txt_Score
    ///UI_Start/UI_StartBase/Txt_Score
    ///</summary>
    public const string Txt_Score = "Txt_Score";
    ///<summary>
    ///Btn_Rank
    ///UI_Start/UI_StartBase/Btn_Rank
    ///</summary>
    public const string Btn_Rank = "Btn_Rank";
    ///<summary>
    ///Btn_Stick
    ///UI_Start/UI_StartBase/Btn_Stick
    ///</summary>
    public const string Btn_Stick = "Btn_Stick";
    ///<summary>
    ///Img_spot
    ///UI_Start/UI_StartBase/Btn_Stick/Img_spot
    ///</summary>
    public const string Img_spot = "Img_spot";
    ///<summary>
    ///Btn_Skin
    ///UI_Start/UI_StartBase/Btn_Skin
    ///</summary>
    public const string Btn_Skin = "Btn_Skin";
    ///<summary>
    ///Img_spot1
    ///UI_Start/UI_StartBase/Btn_Skin/Img_spot1
    ///</summary>
    public const string Img_spot1 = "Img_spot1";
    public const string Img_spotPREFIX = "Img_spot";
    public const int Img_spotCOUNT = 2;
    protected virtual void Awake() {
        Install (new string[] {
            UI_Start,
            Btn_Start,
            Btn_System,
            Btn_Noads,
            Txt_Score,
            Btn_Rank,
            Btn_Stick,
            Img_spot,
            Btn_Skin,
            Img_spot1
        });
    }
}
