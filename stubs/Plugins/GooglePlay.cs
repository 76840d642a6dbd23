// Stand-in for Google Play Games and its Android binding: the types the game's declarations name.
namespace Com.Google.Android.Gms.Common.Api
{
    public interface PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }

    public class Status
    {
    }
}

namespace Com.Google.Android.Gms.Common.Apis
{
    internal class Placeholder
    {
    }
}

namespace Com.Google.Android.Gms.Games.LeaderBoard
{
    internal class Placeholder
    {
    }
}

namespace Com.Google.Android.Gms.Games.Snapshot
{
    internal class Placeholder
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// This enum declares no members, unlike the plugin's ResponseStatus, which lists request
    /// outcomes.
    /// </summary>
    public enum ResponseStatus
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}

namespace Tencent
{
    internal class Placeholder
    {
    }
}

namespace HighlightingSystem
{
    internal class Placeholder
    {
    }
}
