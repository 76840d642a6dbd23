/*
 * Holds a single compile-time string constant for a leaderboard identifier, read through the
 * static class GPGSIds without creating any instance.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

using Com.Google.Android.Gms.Common.Apis;
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games;
using Com.Google.Android.Gms.Games.LeaderBoard;
using Com.Google.Android.Gms.Games.Snapshot;
using Com.Google.Android.Gms.Games.Stats;

using UnityEngine;

public static class GPGSIds
{
    public const string leaderboard_score = "YOUR_LEADERBOARD_ID";
}
