using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;
using GooglePlayGames.Native;
using GooglePlayGames.Native.PInvoke;

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Result interface is implemented by results.
    /// </summary>
    public interface Result
    {
        Status getStatus();
    }

    /// <summary>
    /// The constraint guarantees that every result handed to onResult exposes getStatus.
    /// </summary>
    public interface ResultCallback<R> where R : Result
    {
        void onResult(R result);
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Stats interface with basic query capabilities.
    /// </summary>
    public interface Stats
    {
        /// <summary>
        /// The pending result carries the concrete result object type rather than the
        /// Stats_LoadPlayerStatsResult interface.
        /// </summary>
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient apiClient, bool forceReload);
    }

    public interface Stats_LoadPlayerStatsResult : Result
    {
        PlayerStats getPlayerStats();
    }
}
