// Stand-in for the Mintegral native ads SDK: campaigns come from the JSON file named by MINTEGRAL_CAMPAIGNS.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Mintegral
{
    internal static readonly List<string> Registered = new List<string>();

    public static void initMTGSDK(string appId, string apiKey)
    {
        Debug.Log("[Mintegral] init " + appId);
    }

    public static void loadNativePluginsForAdUnits<T>(T[] infos)
    {
        Debug.Log("[Mintegral] native units: " + infos.Length);
    }

    public static void setUserPrivateInfoType(string key, string value)
    {
        Debug.Log("[Mintegral] " + key + " = " + value);
    }

    /// <summary>
    /// Campaigns are read from a local file, and load or failure is reported synchronously inside
    /// the call. The Mintegral SDK requests ads over the network and reports later.
    /// </summary>
    public static void requestNativeAd(string unitId)
    {
        string path = Environment.GetEnvironmentVariable("MINTEGRAL_CAMPAIGNS");
        if (string.IsNullOrEmpty(path) || !File.Exists(path))
        {
            Debug.Log("[Mintegral] native ad " + unitId + ": no fill");
            MintegralManager.NativeFailed("no fill");
            return;
        }
        Debug.Log("[Mintegral] native ad " + unitId + " loaded from " + path);
        MintegralManager.NativeLoaded(File.ReadAllText(path));
    }

    public static void registerViewNativeAd(string unitId, int left, int top, int width, int height, int index)
    {
        Registered.Add(unitId + "#" + index);
        Debug.Log("[Mintegral] view registered " + unitId + "#" + index + " at " + left + "," + top + " " + width + "x" + height);
        MintegralManager.Impression(unitId);
    }

    public static void unRegisterViewNativeAd(string unitId, int index)
    {
        Registered.Remove(unitId + "#" + index);
        Debug.Log("[Mintegral] view unregistered " + unitId + "#" + index);
    }
}

public static class MintegralManager
{
    public static event Action<string> onNativeLoadedEvent;
    public static event Action<string> onNativeFailedEvent;
    /// <summary>
    /// The click and redirection events ignore subscribers and never fire here, while the Mintegral
    /// SDK raises them when the user taps an ad.
    /// </summary>
    public static event Action<string> onNativeDidClickEvent { add { } remove { } }
    public static event Action<string> onNativeLoggingImpressionEvent;
    public static event Action<string> onNativeRedirectionStartEvent { add { } remove { } }
    public static event Action<string> onNativeRedirectionFinishedEvent { add { } remove { } }

    internal static void Reset()
    {
        onNativeLoadedEvent = onNativeFailedEvent = onNativeLoggingImpressionEvent = null;
        Mintegral.Registered.Clear();
    }

    internal static void NativeLoaded(string json)
    {
        onNativeLoadedEvent?.Invoke(json);
    }

    internal static void NativeFailed(string message)
    {
        onNativeFailedEvent?.Invoke(message);
    }

    internal static void Impression(string adSource)
    {
        onNativeLoggingImpressionEvent?.Invoke(adSource);
    }
}

[Serializable]
public class MTGCampaign
{
    public string adId;
    public string appName;
    public string appDesc;
    public string adCall;
    public string iconUrl;
    public string imageUrl;
    public int index;
}

[Serializable]
public class MTGCampaignArrayWrapper
{
    public MTGCampaign[] objects;
}

namespace MTGCoverView
{
    public class MTGButton
    {
        public Action<string> Touched;

        public void DrawMVButton(Transform parent, Vector3 position, Vector2 size, Color color)
        {
            Debug.Log("[Mintegral] cover button on " + parent.name + " at " + position + " size " + size);
        }
    }
}
