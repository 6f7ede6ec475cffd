// Stand-in for the Google Play Games plugin: the platform signs in and keeps the best score sent per board; the other types are empty declarations that the plugin fragments in src name.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform _instance;
		private bool _authenticated;
		private SortedDictionary<string, long> _bestScores = new SortedDictionary<string, long>();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (_instance == null)
					_instance = new PlayGamesPlatform();
				return _instance;
			}
		}

		public void Authenticate(Action<bool> callback)
		{
			_authenticated = true;
			Console.WriteLine("Play Games: signed in");
			if (callback != null)
				callback(true);
		}

		public bool IsAuthenticated()
		{
			return _authenticated;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (_authenticated)
			{
				long best;
				if (!_bestScores.TryGetValue(board, out best) || score > best)
					_bestScores[board] = score;
				Console.WriteLine("Play Games: score " + score + " reported to " + board);
			}
			if (callback != null)
				callback(_authenticated);
		}

		public void ShowLeaderboardUI()
		{
			if (!_authenticated)
				return;
			if (_bestScores.Count == 0)
				Console.WriteLine("Play Games: no scores");
			foreach (KeyValuePair<string, long> board in _bestScores)
				Console.WriteLine("Play Games board " + board.Key + ": " + board.Value);
		}
	}

	public class PlayGamesLocalUser
	{
		public class PlayerStats
		{
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
	}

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

namespace GooglePlayGames.BasicApi.Nearby
{
	public struct EndpointDetails
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class GoogleApiClient
	{
	}

	/// <summary>The plugin constrains R to its Result interface, which lives in src, so here R is unconstrained.</summary>
	public class PendingResult<R>
	{
	}

	public class Status
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface PlayerStats
	{
	}

	public class Stats_LoadPlayerStatsResultObject
	{
	}
}
