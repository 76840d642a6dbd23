// Stand-in for the ironSource ads SDK: a network that fills every request at once.
using System;
using UnityEngine;

public class IronSource
{
    private static IronSource agent;

    internal bool InterstitialReady;
    internal bool RewardedAvailable;
    internal bool BannerLoaded;
    internal bool BannerVisible;
    internal int InterstitialsShown;
    internal int RewardedShown;

    public static IronSource Agent
    {
        get
        {
            if (agent == null)
            {
                agent = new IronSource();
            }
            return agent;
        }
    }

    public static string unityVersion()
    {
        return "6.8.0";
    }

    internal static void Reset()
    {
        agent = null;
        IronSourceEvents.Clear();
    }

    public string getAdvertiserId()
    {
        return "00000000-0000-0000-0000-000000000000";
    }

    public void validateIntegration()
    {
        Debug.Log("[ironSource] integration valid");
    }

    public void init(string appKey, params string[] adUnits)
    {
        Debug.Log("[ironSource] init " + appKey + ": " + string.Join(", ", adUnits));
        if (Array.IndexOf(adUnits, IronSourceAdUnits.INTERSTITIAL) >= 0)
        {
            loadInterstitial();
        }
        if (Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0 && !RewardedAvailable)
        {
            RewardedAvailable = true;
            Debug.Log("[ironSource] rewarded video available");
            IronSourceEvents.RewardedVideoAvailabilityChanged(true);
        }
    }

    public void setConsent(bool consent)
    {
        Debug.Log("[ironSource] consent " + consent);
    }

    public void onApplicationPause(bool isPaused)
    {
        Debug.Log("[ironSource] application pause " + isPaused);
    }

    /// <summary>
    /// The interstitial is marked ready and onInterstitialAdReadyEvent fires at once, inside the
    /// call. The ironSource SDK loads over the network and reports readiness later.
    /// </summary>
    public void loadInterstitial()
    {
        InterstitialReady = true;
        Debug.Log("[ironSource] interstitial ready");
        IronSourceEvents.InterstitialReady();
    }

    public bool isInterstitialReady()
    {
        return InterstitialReady;
    }

    /// <summary>
    /// On success, opened, show-succeeded and closed fire back to back before this returns, with
    /// nothing on screen. In the ironSource SDK, closed comes only when the user dismisses the ad.
    /// </summary>
    public void showInterstitial(string placementName)
    {
        if (!InterstitialReady)
        {
            Debug.Log("[ironSource] interstitial " + placementName + " not ready");
            IronSourceEvents.InterstitialShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }
        InterstitialReady = false;
        InterstitialsShown++;
        Debug.Log("[ironSource] interstitial shown: " + placementName);
        IronSourceEvents.InterstitialShown();
    }

    public void loadBanner(IronSourceBannerSize size, Enum position)
    {
        BannerLoaded = true;
        BannerVisible = true;
        Debug.Log("[ironSource] banner " + size + " loaded and shown at " + position);
        IronSourceEvents.BannerLoaded();
    }

    public void displayBanner()
    {
        BannerVisible = BannerLoaded;
        Debug.Log(BannerLoaded ? "[ironSource] banner shown" : "[ironSource] no banner loaded");
    }

    public void hideBanner()
    {
        BannerVisible = false;
        Debug.Log("[ironSource] banner hidden");
    }

    public bool isRewardedVideoAvailable()
    {
        return RewardedAvailable;
    }

    /// <summary>
    /// Opened, started, rewarded, ended and closed are raised in one synchronous pass. The
    /// ironSource SDK spreads these over playback and the user's dismissal.
    /// </summary>
    public void showRewardedVideo(string placementName)
    {
        if (!RewardedAvailable)
        {
            Debug.Log("[ironSource] rewarded video " + placementName + " not available");
            IronSourceEvents.RewardedVideoShowFailed(new IronSourceError(509, "No ads to show"));
            return;
        }
        RewardedShown++;
        Debug.Log("[ironSource] rewarded video shown: " + placementName);
        IronSourceEvents.RewardedVideoShown(new IronSourcePlacement(placementName, "Reward", 1));
    }
}

public static class IronSourceEvents
{
    public static event Action onBannerAdLoadedEvent;
    /// <summary>
    /// The events declared with empty accessors, such as banner failure, clicks and screen events,
    /// discard their subscribers and never fire here. The ironSource SDK raises them.
    /// </summary>
    public static event Action<IronSourceError> onBannerAdLoadFailedEvent { add { } remove { } }
    public static event Action onBannerAdClickedEvent { add { } remove { } }
    public static event Action onBannerAdScreenPresentedEvent { add { } remove { } }
    public static event Action onBannerAdScreenDismissedEvent { add { } remove { } }
    public static event Action onBannerAdLeftApplicationEvent { add { } remove { } }

    public static event Action onRewardedVideoAdOpenedEvent;
    public static event Action onRewardedVideoAdClosedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action onRewardedVideoAdStartedEvent;
    public static event Action onRewardedVideoAdEndedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdClickedEvent { add { } remove { } }

    public static event Action onInterstitialAdReadyEvent;
    public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent { add { } remove { } }
    public static event Action onInterstitialAdShowSucceededEvent;
    public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdClickedEvent { add { } remove { } }
    public static event Action onInterstitialAdOpenedEvent;
    public static event Action onInterstitialAdClosedEvent;
    public static event Action onInterstitialAdRewardedEvent { add { } remove { } }

    internal static void Clear()
    {
        onBannerAdLoadedEvent = onInterstitialAdReadyEvent = onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = null;
        onInterstitialAdOpenedEvent = onInterstitialAdShowSucceededEvent = onInterstitialAdClosedEvent = null;
        onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onInterstitialAdShowFailedEvent = onRewardedVideoAdShowFailedEvent = null;
    }

    internal static void BannerLoaded()
    {
        onBannerAdLoadedEvent?.Invoke();
    }

    internal static void InterstitialReady()
    {
        onInterstitialAdReadyEvent?.Invoke();
    }

    internal static void InterstitialShown()
    {
        onInterstitialAdOpenedEvent?.Invoke();
        onInterstitialAdShowSucceededEvent?.Invoke();
        onInterstitialAdClosedEvent?.Invoke();
    }

    internal static void InterstitialShowFailed(IronSourceError error)
    {
        onInterstitialAdShowFailedEvent?.Invoke(error);
    }

    internal static void RewardedVideoAvailabilityChanged(bool available)
    {
        onRewardedVideoAvailabilityChangedEvent?.Invoke(available);
    }

    internal static void RewardedVideoShown(IronSourcePlacement placement)
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(placement);
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void RewardedVideoShowFailed(IronSourceError error)
    {
        onRewardedVideoAdShowFailedEvent?.Invoke(error);
    }
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    public IronSourceError(int errorCode, string errorDescription)
    {
        code = errorCode;
        description = errorDescription;
    }

    public int getCode()
    {
        return code;
    }

    public string getDescription()
    {
        return description;
    }
}

public class IronSourcePlacement
{
    private readonly string rewardName;
    private readonly int rewardAmount;

    /// <summary>
    /// placementName is dropped here; the SDK's IronSourcePlacement keeps it and returns it from
    /// getPlacementName.
    /// </summary>
    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public int getRewardAmount()
    {
        return rewardAmount;
    }

    public string getRewardName()
    {
        return rewardName;
    }
}

public static class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string BANNER = "banner";
}

public class IronSourceBannerSize
{
    public static readonly IronSourceBannerSize BANNER = new IronSourceBannerSize("BANNER");

    private readonly string description;

    private IronSourceBannerSize(string description)
    {
        this.description = description;
    }

    public override string ToString()
    {
        return description;
    }
}
