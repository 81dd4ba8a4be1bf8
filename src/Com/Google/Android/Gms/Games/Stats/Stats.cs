/*
 * Declares a statistics loader taking an API client and force-reload flag, returning a pending
 * result.
 */
using Com.Google.Android.Gms.Common.Api;
namespace Com.Google.Android.Gms.Games.Stats {
    public interface Stats {
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient apiClient,
            bool forceReload);
    }
}
