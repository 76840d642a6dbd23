/*
 * Enumerates four ad kinds, with REWARD numbered zero as the default.
 */
using UnityEngine;
using GameAnalyticsSDK;

public enum ADVType {
    REWARD,
    INTERSTITIAL,
    BANNER,
    NATIVE
}
