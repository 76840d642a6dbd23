/*
 * Stick selection screen built on UIUnlock: it lists only stick entries, with owned or on-trial
 * ones first. A trial stick stays equipped until its stored expiry time passes; the screen then
 * falls back to stick 0 and rebuilds the list.
 */
using System;
using System.Collections.Generic;
using renrivel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIStick : UIUnlock
{
    protected override void Start()
    {
        // Opening this screen clears the new-stick flag that UIUnlockStick sets.
        PlayerPrefs.SetInt("hasNewStick", 0);
        ProductName = "allpendulum";
        List<GameConfigUnlock> allSticks = MonoBehaviourSingleton<GameConfig>.GetSingleton().ConfigAll.unlocks.FindAll((GameConfigUnlock u) => u.subType == GameConfigUnlock.SUBTYPE.STICK);
        // Two passes: unlocked or on-trial sticks come first, then the remaining ones, each group
        // in config order.
        AllSticks = new List<GameConfigUnlock>();
        foreach (GameConfigUnlock stick in allSticks)
        {
            if (MonoBehaviourSingleton<GameUser>.GetSingleton().IsUnlock(stick) || PlayerPrefs.GetInt(stick.typeId + "_try", 0) > 0)
            {
                AllSticks.Add(stick);
            }
        }
        foreach (GameConfigUnlock stick in allSticks)
        {
            if (!AllSticks.Contains(stick))
            {
                AllSticks.Add(stick);
            }
        }
        // AllSticks, ProductName and CurrentStick must be set before base.Start, which builds the
        // item list, the buy-all button and the preview from them.
        CurrentStick = MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentStick();
        EventUtil.CheckEvent("PendulumButton_Click", null);
        base.Start();
        // Runs after base.Start because Model is created there.
        this.Model.SetData(MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentSkin());
        this.Model.SetData(MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentDeco());
    }

    protected override void Update()
    {
        if (CurrentStick.unlockType == GameConfigUnlock.UNLOCKTYPE.AD && !MonoBehaviourSingleton<GameUser>.GetSingleton().IsUnlock(CurrentStick))
        {
            // The _try value is the trial expiry in Unix seconds, written by OnTry as now plus one
            // hour.
            int expireTime = PlayerPrefs.GetInt(CurrentStick.typeId + "_try", 0);
            if (expireTime > 0)
            {
                // Seconds left; for example, an expiry 90 seconds ahead gives 90, which is shown
                // through the time formatter.
                int delta = expireTime - (int)(DateTime.Now.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);
                if (delta > 0)
                {
                    SetText(Txt_Time, UIUtil.GetTimeStr(delta));
                }
                else
                {
                    SetText(Txt_Time, string.Empty);
                    PlayerPrefs.DeleteKey(CurrentStick.typeId + "_try");
                    // Expired trial: forget it, re-equip stick 0, save, and redraw the list.
                    MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.CurrentStick = 0;
                    MonoBehaviourSingleton<GameUser>.GetSingleton().SaveData();
                    CurrentStick = MonoBehaviourSingleton<GameUser>.GetSingleton().GetCurrentStick();
                    UpdateSticks();
                }
            }
        }
    }

    protected override bool TryUse(GameConfigUnlock itemConfig)
    {
        // Checks CurrentStick's trial key; OnClickItem assigns CurrentStick before calling this,
        // so both name the same entry.
        if (MonoBehaviourSingleton<GameUser>.GetSingleton().IsUnlock(itemConfig) || PlayerPrefs.GetInt(CurrentStick.typeId + "_try", 0) > 0)
        {
            MonoBehaviourSingleton<GameUser>.GetSingleton().UserInfo.CurrentStick = CurrentStick.typeId;
            MonoBehaviourSingleton<GameUser>.GetSingleton().SaveData();
            Sticks.ForEach((UIItemStick s) => s.UpdateStatus());
            if (PlayerPrefs.GetInt(CurrentStick.typeId + "_try", 0) > 0)
            {
                SetText(Txt_Require, "Unlock_Experience");
            }
            return true;
        }
        else
        {
            // Returning false makes OnClickItem show how to unlock the entry.
            return false;
        }
    }
}
