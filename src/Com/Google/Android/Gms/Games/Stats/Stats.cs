/*
 * Player stats interfaces: loadPlayerStats takes an API client and a flag and returns a pending
 * Stats_LoadPlayerStatsResultObject; Stats_LoadPlayerStatsResult is a Result that adds
 * getPlayerStats.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
    public interface Stats
	{
		global::Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats (global::Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}

    public interface Stats_LoadPlayerStatsResult : global::Com.Google.Android.Gms.Common.Api.Result
	{
		PlayerStats getPlayerStats ();
	}
}
