using UnityEngine;
using UnityEngine.UI;
using System.Xml.Schema;
using renrivel;


///<summary>UI_Stick Assembly-CSharp/UI_Stick/UI_StickBase</summary>
public class UI_StickBase : IUIWidget {
    ///<summary>
    ///UI_Stick
    ///UI_Stick/UI_StickBase
    ///</summary>
    public const string UI_Stick = "UI_Stick";
    ///<summary>
    ///Img_shangdi
    ///UI_Stick/UI_StickBase/Img_shangdi
    ///</summary>
    public const string Img_shangdi = "Img_shangdi";
    ///<summary>
    ///Txt_name
    ///UI_Stick/UI_StickBase/Img_shangdi/Txt_name
    ///</summary>
    public const string Txt_name = "Txt_name";
    ///<summary>
    ///Btn_Close
    ///UI_Stick/UI_StickBase/Btn_Close
    ///</summary>
    public const string Btn_Close = "Btn_Close";
    ///<summary>
    ///Btn_getAll
    ///UI_Stick/UI_StickBase/Btn_getAll
    ///</summary>
    public const string Btn_getAll = "Btn_getAll";
    ///<summary>
    ///Txt_getAll
    ///UI_Stick/UI_StickBase/Btn_getAll/Txt_getAll
    ///</summary>
    public const string Txt_getAll = "Txt_getAll";
    ///<summary>
    ///Txt_money
    ///UI_Stick/UI_StickBase/Btn_getAll/Txt_money
    ///</summary>
    public const string Txt_money = "Txt_money";
    ///<summary>
    ///Img_xiadi01
    ///UI_Stick/UI_StickBase/Img_xiadi01
    ///</summary>
    public const string Img_xiadi01 = "Img_xiadi01";
    ///<summary>
    ///Img_xiadi02
    ///UI_Stick/UI_StickBase/Img_xiadi02
    ///</summary>
    public const string Img_xiadi02 = "Img_xiadi02";
    ///<summary>
    ///Plh_locked
    ///UI_Stick/UI_StickBase/Img_xiadi02/Plh_locked
    ///</summary>
    public const string Plh_locked = "Plh_locked";
    ///<summary>
    ///Txt_Require
    ///UI_Stick/UI_StickBase/Img_xiadi02/Plh_locked/Txt_Require
    ///</summary>
    public const string Txt_Require = "Txt_Require";
    ///<summary>
    ///Txt_Time
    ///UI_Stick/UI_StickBase/Img_xiadi02/Plh_locked/Txt_Time
    ///</summary>
    public const string Txt_Time = "Txt_Time";
    ///<summary>
    ///Btn_try
    ///UI_Stick/UI_StickBase/Img_xiadi02/Plh_locked/Btn_try
    ///</summary>
    public const string Btn_try = "Btn_try";
    ///<summary>
    ///Plh_jindutiao
    ///UI_Stick/UI_StickBase/Img_xiadi02/Plh_locked/Txt_Time/Plh_jindutiao
    ///</summary>
    public const string Plh_jindutiao = "Plh_jindutiao";
    ///<summary>
    ///Txt_huodeijifen
    ///UI_Stick/UI_StickBase/Img_xiadi02/Plh_locked/Txt_Time/Plh_jindutiao/Txt_huodeijifen
    ///</summary>
    public const string Txt_huodeijifen = "Txt_huodeijifen";
    ///<summary>
    ///Img_jindutiaodi
    ///UI_Stick/UI_StickBase/Img_xiadi02/Plh_locked/Txt_Time/Plh_jindutiao/Img_jindutiaodi
    ///</summary>
    public const string Img_jindutiaodi = "Img_jindutiaodi";
    ///<summary>
    ///Img_jindutiao
    ///UI_Stick/UI_StickBase/Img_xiadi02/Plh_locked/Txt_Time/Plh_jindutiao/Img_jindutiao
    ///</summary>
    public const string Img_jindutiao = "Img_jindutiao";
    ///<summary>
    ///Txt_jifen
    ///UI_Stick/UI_StickBase/Img_xiadi02/Plh_locked/Txt_Time/Plh_jindutiao/Txt_jifen
    ///</summary>
    public const string Txt_jifen = "Txt_jifen";
    ///<summary>
    ///Img_lock
    ///UI_Stick/UI_StickBase/Img_xiadi02/Plh_locked/Btn_try/Img_lock
    ///</summary>
    public const string Img_lock = "Img_lock";
    ///<summary>
    ///Plh_Content
    ///UI_Stick/UI_StickBase/Plh_Content
    ///</summary>
    public const string Plh_Content = "Plh_Content";
    public const string Img_xiadiPREFIX = "Img_xiadi";
    public const int Img_xiadiCOUNT = 3;
    protected virtual void Awake() {
        Install (new string[] {
            UI_Stick,
            Img_shangdi,
            Txt_name,
            Btn_Close,
            Btn_getAll,
            Txt_getAll,
            Txt_money,
            Img_xiadi01,
            Img_xiadi02,
            Plh_locked,
            Txt_Require,
            Txt_Time,
            Btn_try,
            Plh_jindutiao,
            Txt_huodeijifen,
            Img_jindutiaodi,
            Img_jindutiao,
            Txt_jifen,
            Img_lock,
            Plh_Content
        });
    }
}
