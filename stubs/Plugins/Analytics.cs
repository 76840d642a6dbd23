// Stand-in for the analytics SDKs (Facebook, Adjust, ObdetecSDK): they log what is sent.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        internal static readonly List<string> Sent = new List<string>();

        /// <summary>
        /// This stub only logs. The Facebook SDK's FB.Init initializes the SDK and accepts
        /// completion and hide callbacks, which this stub does not take.
        /// </summary>
        public static void Init()
        {
            Debug.Log("[Facebook] init");
        }

        /// <summary>
        /// The event is only recorded in Sent and logged. The Facebook SDK sends it to Facebook and
        /// also accepts a value and parameters.
        /// </summary>
        public static void LogAppEvent(string logEvent)
        {
            Sent.Add(logEvent);
            Debug.Log("[Facebook] event " + logEvent);
        }
    }
}

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        internal readonly string eventToken;
        internal readonly Dictionary<string, string> callbackParameters = new Dictionary<string, string>();

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void addCallbackParameter(string key, string value)
        {
            callbackParameters[key] = value;
        }
    }

    public static class Adjust
    {
        internal static readonly List<string> Sent = new List<string>();

        /// <summary>
        /// The event is only recorded and logged with its callback parameters, whereas Adjust's SDK
        /// sends it to Adjust's servers.
        /// </summary>
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            Sent.Add(adjustEvent.eventToken);
            string parameters = "";
            foreach (KeyValuePair<string, string> kv in adjustEvent.callbackParameters)
            {
                parameters += " " + kv.Key + "=" + kv.Value;
            }
            Debug.Log("[Adjust] event " + adjustEvent.eventToken + parameters);
        }
    }
}

public static class ObdetecSDK
{
    internal static readonly List<string> Sent = new List<string>();

    public static bool IsEurope()
    {
        return false;
    }

    public static bool IsPersonalizedAdAgree()
    {
        return false;
    }

    public static void LogMainPageShow()
    {
        Send("");
    }

    public static void LogCustomEvent(string eventName, string json)
    {
        Send(eventName + " " + json);
    }

    public static void OnBannerRequest(string place, bool filled)
    {
        Send(place + " " + filled);
    }

    public static void OnBannerShow(string place)
    {
        Send(place);
    }

    public static void OnBannerClick(string place)
    {
        Send(place);
    }

    public static void OnInterstitialRequest(string place, bool filled)
    {
        Send(place + " " + filled);
    }

    public static void OnInterstitialShow(string place)
    {
        Send(place);
    }

    public static void OnInterstitialClick(string place)
    {
        Send(place);
    }

    public static void OnInterstitialClose(string place)
    {
        Send(place);
    }

    public static void OnRewardRequest(string place, bool filled)
    {
        Send(place + " " + filled);
    }

    public static void OnRewardOpen(string place)
    {
        Send(place);
    }

    public static void OnRewardShow(string place)
    {
        Send(place);
    }

    public static void OnRewardFinish(string place)
    {
        Send(place);
    }

    public static void OnRewardClick(string place)
    {
        Send(place);
    }

    public static void OnRewardClose(string place)
    {
        Send(place);
    }

    private static void Send(string args, [CallerMemberName] string name = null)
    {
        string entry = args.Length > 0 ? name + " " + args : name;
        Sent.Add(entry);
        Debug.Log("[ObdetecSDK] " + entry);
    }
}
