/*
 * xUnit tests that drive the UPSDKMgr ad singleton through the stubbed IronSource, Mintegral,
 * Adjust and Obdetec SDKs, advancing simulated time with Host.Run. Rewarded videos and
 * interstitials are checked through the stub agent's counters. Native ads are fed by a campaign
 * JSON file that Campaigns writes and whose path goes into the MINTEGRAL_CAMPAIGNS environment
 * variable. The PANEL_SHOW_AD events that the manager raises once a native ad's images have loaded
 * are collected by Shown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AdsTests
{
    private static UPSDKMgr Ads
    {
        get { return UPSDKMgr.GetSingleton(); }
    }

    /// <summary>
    /// Resets the host first, then the SDK stubs' counters and state, and then launches the game
    /// again. This lets a test check what carries over from one launch to the next.
    /// </summary>
    private static void Relaunch()
    {
        Host.Reset();
        IronSource.Reset();
        MintegralManager.Reset();
        Game.Launch();
    }

    private static string Campaigns(string adId, string icon = null)
    {
        string image = "file://" + Path.Combine(Assets.Root, "ui", "bg_01.png");
        string path = Path.Combine(Game.DataPath, adId + ".json");
        File.WriteAllText(path, "{\"objects\":[{\"adId\":\"" + adId + "\",\"appName\":\"App " + adId + "\",\"appDesc\":\"d\",\"adCall\":\"Install\",\"iconUrl\":\"" + (icon ?? image) + "\",\"imageUrl\":\"" + image + "\",\"index\":0}]}");
        return path;
    }

    /// <summary>
    /// Collects the args of every PANEL_SHOW_AD event raised while act runs. The finally block
    /// unsubscribes even when an assertion inside act throws, so the listener does not leak into
    /// later tests.
    /// </summary>
    private static List<CmdEvent.MtgNativeLoadedArgs> Shown(Action act)
    {
        var shown = new List<CmdEvent.MtgNativeLoadedArgs>();
        EventCallback listen = e => { shown.Add((CmdEvent.MtgNativeLoadedArgs)e.Args); return false; };
        ScriptableSingleton<GameEngine>.GetSingleton().Subscribe(EventID.PANEL_SHOW_AD, listen);
        try
        {
            act();
        }
        finally
        {
            ScriptableSingleton<GameEngine>.GetSingleton().Unsubscribe(EventID.PANEL_SHOW_AD, listen);
        }
        return shown;
    }

    [Fact]
    public void AnUnknownAdKeyShowsNothingAndNeverCallsBack()
    {
        Game.Start();
        int called = 0;
        Ads.showRewardAd("NoSuchAd", "", () => called++);
        Ads.ShowInterstitialAd("NoSuchAd", "", "", () => called++);
        // Running the simulated clock forward makes sure the key is still ignored after time
        // passes and not only at start-up.
        Host.Run(31);
        Ads.ShowInterstitialAd("NoSuchAd", "", "", () => called++);
        Assert.Equal(0, called);
        Assert.Equal(0, IronSource.Agent.RewardedShown);
        Assert.Equal(0, IronSource.Agent.InterstitialsShown);
    }

    [Fact]
    public void TheRewardIsPaidOnlyAfterTheRewardEvent()
    {
        Game.Start();
        int paid = 0;
        Ads.showRewardAd("Relive", "Relive_Click", () => paid++);
        Assert.Equal(1, paid);
        // CreateDelegate builds a delegate with the same target and method as the manager's own
        // handler. Delegate equality therefore lets -= remove that handler, so the next show gets
        // no reward event.
        var rewarded = (Action<IronSourcePlacement>)Delegate.CreateDelegate(typeof(Action<IronSourcePlacement>), Ads, "RewardedVideoAdRewardedEvent");
        IronSourceEvents.onRewardedVideoAdRewardedEvent -= rewarded;
        Ads.showRewardAd("Relive", "Relive_Click", () => paid++);
        IronSourceEvents.onRewardedVideoAdRewardedEvent += rewarded;
        Assert.Equal(2, IronSource.Agent.RewardedShown);
        // The ad was shown (count 2) but nothing was paid, because the reward event never reached
        // the manager.
        Assert.Equal(1, paid);
        IronSource.Agent.RewardedAvailable = false;
        // With no rewarded video available, the callback still runs (paid becomes 2) and no ad is
        // shown.
        Ads.showRewardAd("Relive", "Relive_Click", () => paid++);
        Assert.Equal(2, paid);
        Assert.Equal(2, IronSource.Agent.RewardedShown);
    }

    [Fact]
    public void InterstitialsWaitForTheFirstLaunchDelayAndThePacing()
    {
        Game.Start();
        var config = GameConfig.GetSingleton().ConfigAll.constants;
        int done = 0;
        Ads.ShowInterstitialAd("Continue", "", "", () => done++);
        Assert.Equal(1, done);
        Assert.Equal(0, IronSource.Agent.InterstitialsShown);
        Host.Run(config.INTER_MIN_TIME);
        Ads.ShowInterstitialAd("Continue", "", "", () => done++);
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
        Assert.Equal(2, done);
        // Inside the pacing interval the interstitial is skipped, but the callback still runs
        // (done 3). The 1.1 seconds that follow move past the interval, and the next call shows an
        // ad.
        Host.Run(config.INTER_INTERVALS - 1);
        Ads.ShowInterstitialAd("Continue", "", "", () => done++);
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
        Assert.Equal(3, done);
        Host.Run(1.1f);
        Ads.ShowInterstitialAd("Continue", "", "", () => done++);
        Assert.Equal(2, IronSource.Agent.InterstitialsShown);
        Assert.Equal(4, done);

        // After a relaunch the first interstitial shows at once, so the first-launch delay is not
        // applied a second time.
        Relaunch();
        Ads.ShowInterstitialAd("Continue", "", "", () => done++);
        Assert.Equal(1, IronSource.Agent.InterstitialsShown);
    }

    [Fact]
    public void NoAdsStopsTheBannerAndInterstitials()
    {
        Game.Start();
        Assert.True(IronSource.Agent.BannerLoaded);
        Assert.False(IronSource.Agent.BannerVisible);
        Ads.ShowBannerAd();
        Assert.True(IronSource.Agent.BannerVisible);
        Ads.HideBannerAd();

        // Marking the non-consumable purchase as owned in PlayerPrefs is what turns ads off. After
        // that the banner stays hidden, no Obdetec events are sent, and interstitials only run the
        // callback.
        PlayerPrefs.SetInt(IAPObserver.kProductIDNonConsumable, 1);
        ObdetecSDK.Sent.Clear();
        Ads.ShowBannerAd();
        Assert.False(IronSource.Agent.BannerVisible);
        Assert.Empty(ObdetecSDK.Sent);
        Host.Run(GameConfig.GetSingleton().ConfigAll.constants.INTER_MIN_TIME + 1);
        int done = 0;
        Ads.ShowInterstitialAd("Continue", "", "", () => done++);
        Assert.Equal(1, done);
        Assert.Equal(0, IronSource.Agent.InterstitialsShown);
    }

    [Fact]
    public void ANativeAdIsRetriedThreeTimesAfterTheFirstFailure()
    {
        Game.Start();
        int requests = 0;
        Action<string> count = m => requests++;
        MintegralManager.onNativeFailedEvent += count;
        // With no campaign file set, every request fails: the first request and three retries give
        // 4 failure events, and the retry counter is left at 3.
        Ads.LoadNativeAd(1);
        MintegralManager.onNativeFailedEvent -= count;
        Assert.Equal(4, requests);
        Assert.Equal(3, Ads.NativeRetryCnt);

        Environment.SetEnvironmentVariable("MINTEGRAL_CAMPAIGNS", Campaigns("A"));
        var shown = Shown(() =>
        {
            Ads.LoadNativeAd(1);
            Host.Run(0.1f);
        });
        // A successful load resets the retry counter and raises exactly one show event for panel
        // 1, with both images set.
        Assert.Equal(0, Ads.NativeRetryCnt);
        Assert.Equal("A", Assert.Single(shown).Campaign.adId);
        Assert.Equal(1, shown[0].PanelId);
        Assert.NotNull(shown[0].IconImage);
        Assert.NotNull(shown[0].CoverImage);
    }

    [Fact]
    public void ImagesThatFailOrBelongToAReplacedCampaignAreDropped()
    {
        Game.Start();
        var shown = Shown(() =>
        {
            Environment.SetEnvironmentVariable("MINTEGRAL_CAMPAIGNS", Campaigns("A"));
            Ads.LoadNativeAd(1);
            Environment.SetEnvironmentVariable("MINTEGRAL_CAMPAIGNS", Campaigns("B"));
            // Loading B replaces A. The counter of 2 is B's icon and cover. The late icon load run
            // for A afterwards neither raises the count nor raises a show event.
            Ads.LoadNativeAd(1);
            Host.Run(0.1f);
            Assert.Equal(2, Ads.NativeAdResLoadedCnt);
            var url = Ads.NativeAdIconUrl;
            Ads.StartCoroutine(Ads.LoadIconImage(url, "A", 1));
            Host.Run(0.1f);
        });
        Assert.Equal(2, Ads.NativeAdResLoadedCnt);
        Assert.Equal("B", Assert.Single(shown).Campaign.adId);

        Environment.SetEnvironmentVariable("MINTEGRAL_CAMPAIGNS", Campaigns("C", "file://" + Path.Combine(Game.DataPath, "missing.png")));
        shown = Shown(() =>
        {
            Ads.LoadNativeAd(1);
            Host.Run(0.1f);
        });
        Assert.Empty(shown);
        // C's icon file does not exist, so only the cover loads (count 1) and no show event is
        // raised.
        Assert.Equal(1, Ads.NativeAdResLoadedCnt);
    }

    [Fact]
    public void ClearNativeAdStateReleasesTheViewAndDropsLoadsInFlight()
    {
        Game.Start();
        Environment.SetEnvironmentVariable("MINTEGRAL_CAMPAIGNS", Campaigns("A"));
        Ads.LoadNativeAd(1);
        Host.Run(0.1f);
        var rect = new Rect(10, 20, 300, 200);
        // The loaded ad belongs to panel 1, so registering a view for panel 2 registers nothing.
        // Registering for panel 1 registers one view and sends an Adjust event.
        Ads.RegisterUIView(rect, 2);
        Assert.Empty(Mintegral.Registered);
        Ads.RegisterUIView(rect, 1);
        Assert.Single(Mintegral.Registered);
        Assert.Contains("pgh5si", com.adjust.sdk.Adjust.Sent);

        // Clearing unregisters the view, drops the campaign and resets the panel id to 0. After
        // that, registering a view does nothing until a new ad loads.
        Ads.ClearNativeAdState();
        Assert.Empty(Mintegral.Registered);
        Assert.Null(Ads.campaignForCurrentAdView);
        Assert.Equal(0, Ads.NowNativePanelId);
        Ads.RegisterUIView(rect, 1);
        Assert.Empty(Mintegral.Registered);

        var shown = Shown(() =>
        {
            Ads.LoadNativeAd(1);
            // Clearing right after a load starts drops that load, so nothing is shown and no
            // images are counted.
            Ads.ClearNativeAdState();
            Host.Run(0.1f);
        });
        Assert.Empty(shown);
        Assert.Equal(0, Ads.NativeAdResLoadedCnt);
    }
}
