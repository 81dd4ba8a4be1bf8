// Stand-in for the Google Play Games plugin (GooglePlayGames): the sign-in and leaderboard service.
// Signing in always succeeds; each leaderboard keeps its best score and prints it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;

		private readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
		private readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		public ILocalUser localUser => user;

		// Makes a new platform Social's active one.
		public static PlayGamesPlatform Activate()
		{
			// This stub makes a new platform with no scores on each call; the plugin returns its
			// one shared instance.
			PlayGamesPlatform platform = new PlayGamesPlatform();
			Social.Active = platform;
			return platform;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!bestScores.TryGetValue(board, out long best) || score > best) {
				bestScores[board] = score;
			}
			Console.WriteLine("Leaderboard " + board + " best " + bestScores[board]);
			callback(true);
		}

		public void ShowLeaderboardUI()
		{
			Console.WriteLine("Leaderboards shown");
			foreach (KeyValuePair<string, long> entry in bestScores) {
				Console.WriteLine("  " + entry.Key + ": " + entry.Value);
			}
		}

		private class PlayGamesLocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				// Sign-in always succeeds at once here; the plugin's sign-in can fail or finish
				// later.
				authenticated = true;
				Console.WriteLine("Signed in");
				callback(true);
			}
		}
	}
}

namespace GooglePlayGames.BasicApi
{
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
}

namespace GooglePlayGames.OurUtils
{
}

namespace GooglePlayGames.Native.PInvoke
{
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status
	{
	}

	public class PendingResult<R>
	{
	}

	public class GoogleApiClient
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
