/*
 * Declares the contract for an API result object, which exposes only its Status.
 */
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.OurUtils;
using GooglePlayGames.Native.PInvoke;
namespace Com.Google.Android.Gms.Common.Api {
    public interface Result {
        Status getStatus();
    }
}
