/*
 * Checks the stored user record and the unlock, purchase, trial and experience rules on the
 * GameUser singleton. User and Item are shortcuts to the singletons. Relaunch resets the host and
 * the ad mocks, then launches again, so saved data must come back from user.bin. Results are read
 * back both from memory and by deserializing user.bin directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using jalvotia;
using renrivel;
using UnityEngine;
using Xunit;

public class UserTests
{
    private static GameUser User
    {
        get { return GameUser.GetSingleton(); }
    }

    private static GameConfigUnlock Item(int typeId)
    {
        return GameConfig.GetSingleton().GetStick(typeId);
    }

    private static void Relaunch()
    {
        Host.Reset();
        IronSource.Reset();
        MintegralManager.Reset();
        Game.Launch();
    }

    /// <summary>
    /// Seconds since 1970-01-01 from the local clock, cast to int; the trial expiry values in
    /// player prefs are compared in these units.
    /// </summary>
    private static int Now()
    {
        return (int)DateTime.Now.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
    }

    [Fact]
    public void NewUserGetsDefaultsAndASavedUserIsReloaded()
    {
        Game.Start();
        var info = User.UserInfo;
        // A new user owns ids 0, 1000 and 2000, has no experience or lives, and uses stick 0. The
        // record is already written to user.bin.
        Assert.Equal(new[] { 0, 1000, 2000 }, info.UnlockedSticks.OrderBy(i => i));
        Assert.Equal(0u, info.Exp);
        Assert.Equal(0, info.Lives);
        Assert.Equal(0, info.CurrentStick);
        string path = Path.Combine(Game.DataPath, "user.bin");
        Assert.Contains(0, ProtobufHelper.DeSerializeProto<UserInfo>(path).UnlockedSticks);

        info.Exp = 9;
        info.Score = 150;
        info.Lives = 4;
        info.UnlockedSticks.Add(3);
        User.SaveData();
        Relaunch();
        info = User.UserInfo;
        Assert.Equal(9u, info.Exp);
        Assert.Equal(150, info.Score);
        Assert.Equal(4, info.Lives);
        Assert.Contains(3, info.UnlockedSticks);
    }

    [Fact]
    public void CheckSticksUnlocksByLevelAndScoreOneAtATime()
    {
        Game.Start();
        var info = User.UserInfo;
        Assert.Equal(-1, User.CheckSticks());
        info.Exp = 5;
        // Experience 5 unlocks stick 1 and sets newStick1, but hasNewSkin stays unset for a stick.
        Assert.Equal(1, User.CheckSticks());
        Assert.Equal(1, PlayerPrefs.GetInt("newStick1"));
        Assert.False(PlayerPrefs.HasKey("hasNewSkin"));
        // Each call returns at most one new id, and -1 when nothing new is due.
        Assert.Equal(-1, User.CheckSticks());
        info.Score = 100;
        Assert.Equal(3, User.CheckSticks());
        Assert.Equal(-1, User.CheckSticks());
        info.Exp = 9;
        info.Score = 300;
        // With experience 9 and score 300 two items are due, 1002 and then 1004, one per call.
        // hasNewSkin is set for them.
        Assert.Equal(1002, User.CheckSticks());
        Assert.Equal(1, PlayerPrefs.GetInt("hasNewSkin"));
        Assert.Equal(1004, User.CheckSticks());
        Assert.Equal(-1, User.CheckSticks());
    }

    [Fact]
    public void AllSticksPurchaseUnlocksSticksOnly()
    {
        Game.Start();
        Assert.False(User.IsUnlock(Item(5)));
        Assert.False(User.HasBought("allpendulum"));
        // Adding the all-sticks product marks only "allpendulum" as bought, unlocking stick 5 but
        // not skin 1001. 1000 was unlocked from the start.
        User.UserInfo.PurchasedItems.Add(GameUser.IAP_ALL_PENDULUM);
        Assert.True(User.HasBought("allpendulum"));
        Assert.False(User.HasBought("allskin"));
        Assert.True(User.IsUnlock(Item(5)));
        Assert.False(User.IsUnlock(Item(1001)));
        Assert.True(User.IsUnlock(Item(1000)));
    }

    /// <summary>
    /// addlives carries -1 as a sub type that matches no unlock record.
    /// </summary>
    [Theory]
    [InlineData("allskin", (int)GameConfigUnlock.SUBTYPE.SKIN)]
    [InlineData("alldeco", (int)GameConfigUnlock.SUBTYPE.DECORATION)]
    [InlineData("allpendulum", (int)GameConfigUnlock.SUBTYPE.STICK)]
    [InlineData("addlives", -1)]
    public void PurchaseItemGrantsTheSkuAndTellsTheScreens(string sku, int subType)
    {
        Game.Start();
        var events = new List<IEvent>();
        EventCallback listen = e => { events.Add(e); return true; };
        var engine = ScriptableSingleton<GameEngine>.GetSingleton();
        // The listener is removed in finally so it does not stay subscribed after a failing
        // purchase.
        engine.Subscribe(-52003, listen);
        try
        {
            var iap = GameConfig.GetSingleton().ConfigAll.iaps.Find(i => i.sku == sku);
            User.PurchaseItem(iap);
        }
        finally
        {
            engine.Unsubscribe(-52003, listen);
        }
        var saved = ProtobufHelper.DeSerializeProto<UserInfo>(Path.Combine(Game.DataPath, "user.bin"));
        var unlocks = GameConfig.GetSingleton().ConfigAll.unlocks;
        Assert.Single(events);
        if (subType < 0)
        {
            // Buying lives sets the saved lives to 10 and records no purchase. The event has no
            // arguments, and only the three starting ids stay unlocked.
            Assert.Equal(10, saved.Lives);
            Assert.Empty(saved.PurchasedItems);
            Assert.Null(events[0].Args);
            Assert.Equal(3, saved.UnlockedSticks.Count);
            return;
        }
        Assert.Equal(sku, ((CmdEvent.PurchaseArgs)events[0].Args).ProductName);
        Assert.True(User.HasBought(sku));
        Assert.Equal(0, saved.Lives);
        foreach (var u in unlocks)
        {
            // After a bundle purchase, an id is saved as unlocked exactly when its sub type
            // matches or it is one of the starting ids 0, 1000 and 2000.
            Assert.Equal((int)u.subType == subType || u.typeId == 0 || u.typeId == 1000 || u.typeId == 2000, saved.UnlockedSticks.Contains(u.typeId));
        }
    }

    [Fact]
    public void AnExpiredTrialStickFallsBackToTheFirst()
    {
        Game.Start();
        User.UserInfo.CurrentStick = 2;
        // The "<id>_try" key holds the trial's expiry in Now() seconds, here ten minutes ahead.
        PlayerPrefs.SetInt("2_try", Now() + 600);
        User.UpdateStick();
        Assert.Equal(2, User.UserInfo.CurrentStick);
        // One second past expiry, UpdateStick falls back to stick 0, deletes the key and saves the
        // record.
        PlayerPrefs.SetInt("2_try", Now() - 1);
        User.UpdateStick();
        Assert.Equal(0, User.UserInfo.CurrentStick);
        Assert.False(PlayerPrefs.HasKey("2_try"));
        Assert.Equal(0, ProtobufHelper.DeSerializeProto<UserInfo>(Path.Combine(Game.DataPath, "user.bin")).CurrentStick);
    }

    [Fact]
    public void ExpMakesLevelsOfFourStages()
    {
        Game.Start();
        // Worked values: experience 0 is level 0, 1 to 4 are level 1, and 5 starts level 2.
        Assert.Equal(0, User.GetLevelByExp(0));
        Assert.Equal(1, User.GetLevelByExp(1));
        Assert.Equal(1, User.GetLevelByExp(4));
        Assert.Equal(2, User.GetLevelByExp(5));
        Assert.Equal(3, User.GetLastExp(7));
        Assert.Equal(0, User.GetLastExp(8));
        // UpdateExp keeps 3 and 0, but lowers 7 and 8 to 5.
        User.UserInfo.Exp = 3;
        User.UpdateExp();
        Assert.Equal(3u, User.UserInfo.Exp);
        User.UserInfo.Exp = 7;
        User.UpdateExp();
        Assert.Equal(5u, User.UserInfo.Exp);
        User.UserInfo.Exp = 8;
        User.UpdateExp();
        Assert.Equal(5u, User.UserInfo.Exp);
        User.UserInfo.Exp = 0;
        User.UpdateExp();
        Assert.Equal(0u, User.UserInfo.Exp);
    }

    [Fact]
    public void RecommendedSticksAreLockedUntriedAdSticksThatHelp()
    {
        Game.Start();
        // With true the list is 2 then 5, and with false it is 4.
        Assert.Equal(new[] { 2, 5 }, User.GetRecommandSticks(true).Select(u => u.typeId));
        Assert.Equal(new[] { 4 }, User.GetRecommandSticks(false).Select(u => u.typeId));
        // An unexpired trial of 5 and an unlocked 2 empty the list.
        PlayerPrefs.SetInt("5_try", Now() + 600);
        User.UserInfo.UnlockedSticks.Add(2);
        Assert.Empty(User.GetRecommandSticks(true));
    }
}
