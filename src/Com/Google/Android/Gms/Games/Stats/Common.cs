/*
 * Declares shared enums and callback signatures and holds no executable logic. The global enums
 * cover error codes, scene flags, operation status, engine event categories and quest kinds. The
 * bool-returning delegates give the signatures for handlers of events, asset bundle files, HTTP
 * responses and HTTP work progress. Interfaces and enums under Google Play Games and GameAnalytics
 * namespaces give those names the shapes shown here, such as a Result that exposes getStatus and a
 * generic ResultCallback limited to Result types.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
public enum TNErrorCode
{
	NOT_USE,
	TIMEOUT,
	DISCONNECT,
	EMPTY,
}

public enum SceneFlag
{
	/// <summary>
	/// Numbering starts at 1, so default(SceneFlag), which is 0, matches no named member.
	/// </summary>
	SCENE_LOGIN=1,
	SCENE_CHARACTER=2,
	SCENE_PLAGING=3,
		
}

public enum CoreOpeStatus
{
	BEGIN,//操作开始
	COMPLETED,//成功
	FAILED,//失败
}

public enum EngineEventType
{
	EVENT_NET,//网络事件
	EVENT_UI, //UI事件
	EVENT_USER,//玩家交互行为
	EVENT_AI, //人工智能部分
	EVENT_PLOT,//玩家剧情部分
	EVENT_GLOBAL, //全局事件
	EVENT_SQL,//数据库事件
}

public enum QuestType
{
	NEW,
	MAIN,
	SUB
}


public delegate bool EventCallback(IEvent evt);
public delegate bool AssetbundleFileCallback(string szAssetName,AssetBundleResource abResource);

/// <summary>
/// The args object reaches the handler alongside the state and text, so a caller can carry its own
/// context through the request.
/// </summary>
public delegate bool HttpResponseResult(HttpReqState hrs,string text,System.Object args);
/// <summary>
/// A single call carries the work state with url, path, position, read speed, file length and
/// version.
/// </summary>
public delegate bool HttpWorkEvent(WorkState curState, string szUrl, string szPath, int nPosition, int nReadSpeed, int nFilength, string szVersion);
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats
	{
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
		PlayerStats getPlayerStats();
	}
}
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();
		
	}

	/// <summary>
	/// The where clause lets onResult rely on getStatus existing on whatever R is.
	/// </summary>
	public interface ResultCallback<R>where R: Result
	{
		void onResult(R arg_Result_1);
	}
}
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered = 2
	}

	public enum Gravity
	{
		TOP = 48, 
		BOTTOM = 80, 
		LEFT = 3, 
		RIGHT = 5, 
		CENTER_HORIZONTAL = 1
	}

	public enum VideoCaptureMode
	{
		/// <summary>
		/// With Unknown at -1, File becomes 0 and Stream becomes 1.
		/// </summary>
		Unknown = -1, 
		File, 
		Stream
	}

	public enum VideoQualityLevel
	{
		Unknown = -1, 
		SD, 
		HD, 
		XHD, 
		FullHD
	}

	public enum VideoCaptureOverlayState
	{
		Unknown = -1, 
		/// <summary>
		/// Started, Stopped and Dismissed follow Shown as 2, 3 and 4, so value 0 has no name.
		/// </summary>
		Shown = 1, 
		Started, 
		Stopped, 
		Dismissed
	}
	
	public enum DataSource
	{
		ReadCacheOrNetwork,
		ReadNetworkOnly
	}

	public enum LeaderboardTimeSpan
	{
		/// <summary>
		/// Weekly and AllTime continue the count as 2 and 3.
		/// </summary>
		Daily = 1, 
		Weekly, 
		AllTime
	}

	public enum LeaderboardCollection
	{
		Public = 1, 
		Social
	}
	
	public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi.Events
{
	public enum EventVisibility
	{
		Hidden = 1, // not currently shown to the user
		Revealed  // shown to the user (default)
	}

	public interface IEventsClient
	{
		void FetchAllEvents(GooglePlayGames.BasicApi.DataSource source,System.Action<ResponseStatus,System.Collections.Generic.List<IEvent>> callback);

		void FetchEvent(DataSource source, string eventId,System.Action<ResponseStatus,IEvent> callback);

		void IncrementEvent(string eventId, uint stepsToIncrement);
	}
}
namespace GooglePlayGames
{
	internal delegate void ReportProgress(string id, double progress, System.Action<bool> callback);
}
namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{
		Undefined,
		Debug,
		Info,
		Warning,
		Error,
		Critical
	}
	
	public enum GAGender
	{
		Undefined,
		male,
		female
	}
	
	public enum GAResourceFlowType
	{
		Undefined,
		Source,
		Sink
	}
	
	public enum GAProgressionStatus
	{
		Undefined,
		Start,
		Complete,
		Fail
	}
}
