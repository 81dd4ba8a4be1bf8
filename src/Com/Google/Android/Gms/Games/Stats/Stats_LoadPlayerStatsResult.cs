/*
 * Extends the result contract so a completed statistics load also hands back the loaded
 * PlayerStats.
 */
using Com.Google.Android.Gms.Common.Api;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Native.PInvoke;

namespace Com.Google.Android.Gms.Games.Stats {
    public interface Stats_LoadPlayerStatsResult : Result {
        PlayerStats getPlayerStats();
    }
}
