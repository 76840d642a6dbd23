/*
 * Reports analytics events to both Adjust and Facebook. A static table maps each event name to its
 * Adjust token. CheckEvent records a PlayerPrefs flag under the name, sends an Adjust event with
 * optional callback parameters, then logs the same name to Facebook. CheckEventOnce reads that
 * flag so a name is reported only the first time on a device.
 */
using System.Collections.Generic;
using com.adjust.sdk;
using UnityEngine;
using Facebook.Unity;

public class EventUtil : MonoBehaviour
{

    #region 事件上传
    /// <summary>
    /// Keys are the names callers pass and that Facebook receives; values are the Adjust tokens
    /// sent for them.
    /// </summary>
    public static Dictionary<string, string> EVENTS = new Dictionary<string, string>()
    {
        {"Game_Start","bnhl5l"},
        {"Game_Finish","e674jr"},
        {"Buffer_Use","uf2dit"},
        {"Level_Finish","3si4lh"},
        {"Gameover_Relive","68ntu5"},
        {"Gameover_Restart","hbygx6"},
        {"Rank_Click","hl4moy"},
        {"Relive_Check","oueqmd"},
        {"Relive_Click","dtnkwe"},
        {"Level_Int_Click","c98lbx"},
        {"IntAds_Check","beeiwi"},
        {"Level_Victory","iowuvn"},
        {"Death_Id","dvt854"},
        {"RestartInt_Click","14hb14"},
        {"Pendulum2_Check","9iziaf"},
        {"Pendulum4_Check","yp1ype"},
        {"Pendulum5_Check","z3qw65"},
        {"Pendulum6_Check","yidni2"},

        {"NoRelive_Native_Check","pgh5si"},
        {"LevelFinish_Native_Check","hdy72m"},
        {"Skin2_Check","ultoob"},
        {"Skin3_Check","10kzu6"},
        {"Skin5_Check","sjqrds"},
        {"Decoration2_Check","fw03jm"},
        {"Decoration3_Check","q1yz5b"},
        {"Decoration5_Check","koug7p"},
        {"PendulumButton_Click","thgjwh"},
        {"Iap_Getallskin","k4tsyq"},
        {"Iap_Getalldeco","a1gvfk"},



    };

    /// <summary>
    /// name is the Adjust token; fbEventName serves as both the PlayerPrefs flag key and the
    /// Facebook event name.
    /// </summary>
    public static void CheckEvent(string name, string fbEventName, Dictionary<string, string> cbParam = null)
    {
        // The flag is written before either SDK call, so CheckEventOnce treats the event as sent
        // from here on.
        PlayerPrefs.SetInt(fbEventName, 1);

        AdjustEvent adjustEvent = new AdjustEvent(name);
        if (cbParam != null)
        {
            foreach (var kv in cbParam)
            {
                adjustEvent.addCallbackParameter(kv.Key, kv.Value);
            }
        }
        Adjust.trackEvent(adjustEvent);

        FB.LogAppEvent(fbEventName);
    }

    /// <summary>
    /// Names missing from EVENTS are ignored: no flag, no Adjust or Facebook call.
    /// </summary>
    public static void CheckEvent(string fbEventName, Dictionary<string, string> cbParam = null)
    {
        if (EVENTS.ContainsKey(fbEventName))
        {
            CheckEvent(EVENTS[fbEventName], fbEventName, cbParam);
        }
    }

    /// <summary>
    /// The flag is also set by plain CheckEvent calls, so any earlier report of this name
    /// suppresses it here.
    /// </summary>
    public static void CheckEventOnce(string fbEventName)
    {
        if (!PlayerPrefs.HasKey(fbEventName))
        {
            CheckEvent(fbEventName);
        }
    }
    #endregion

    #region 自定义事件上传
    /// <summary>
    /// These tokens are not in EVENTS, so they reach Adjust only through the three-argument
    /// overload.
    /// </summary>
    public const string Finish_2048_1 = "ulhtee";
    public const string Finish_2048_3 = "behlik";
    public const string Finish_2048_5 = "m0y1ww";
    public const string Game_Count_1 = "vsgh2u";
    public const string Game_Count_5 = "ssuplu";
    public const string Game_Count_10 = "x4ickx";
    public const string Gift_Check = "9xyaqc";
    public const string Refresh_Check = "ognshr";
    public const string Withdrew_Check = "3aqcc0";
    public const string Continue_Check = "g2b6pi";

    public const string Super_Use = "k57mm3";
    #endregion
}
