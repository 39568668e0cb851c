// Stand-in for sign-in and the leaderboards (Unity's Social API over Google Play Games): a local
// player signs in, ReportScore keeps the best score of each board, and ShowLeaderboardUI prints
// the boards.
using System;
using System.Collections.Generic;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static void Activate()
		{
			UnityEngine.Debug.Log("Play Games: activate");
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public class LocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social: local player signed in");
				callback(true);
			}
		}

		public static readonly LocalUser localUser = new LocalUser();

		private static readonly List<string> boards = new List<string>();
		private static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			if (!bestScores.TryGetValue(board, out best))
			{
				boards.Add(board);
				bestScores[board] = score;
			}
			else if (score > best)
			{
				bestScores[board] = score;
			}
			Debug.Log("Social: report " + score + " to " + board + " (best " + bestScores[board] + ")");
			callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			if (boards.Count == 0)
			{
				Debug.Log("Social: leaderboards (no scores)");
				return;
			}
			Debug.Log("Social: leaderboards");
			foreach (string board in boards)
			{
				Debug.Log("Social: " + board + " best " + bestScores[board]);
			}
		}
	}
}
