/*
 * Declares a two-style box enum and a callback that takes a flag and the caller's object.
 */
using UnityEngine;

public enum BoxStyle
{
    YESNO,
    FLYWORD,//自动消失

}
public delegate void MessageBoxCallback(bool bFlag,System.Object args);
