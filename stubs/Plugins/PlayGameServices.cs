// Stands in for Prime31's Play Game Services plug-in (PlayGameServices, GPGManager events,
// GPGScore, Prime31.Utils): one local player whose sign-in succeeds; submitted scores are kept in
// memory (best per board); loading a board returns the player's own score with rank 1.
using System;
using System.Collections;
using System.Collections.Generic;

public enum GPGLeaderboardTimeScope { GPG_LEADERBOARD_TIME_SPAN_ALL_TIME, AllTime = GPG_LEADERBOARD_TIME_SPAN_ALL_TIME }

public class GPGPlayerInfo
{
	public string playerId;
}

public class GPGScore
{
	public string playerId, leaderboardId;
	public long rank, value;

	public override string ToString()
	{
		return "GPGScore " + leaderboardId + " player " + playerId + " rank " + rank + " value " + value;
	}
}

public static class GPGManager
{
#pragma warning disable 67 // only sign-in, score submits and board loads happen here
	public static event Action licenseCheckFailedEvent, userSignedOutEvent;
	public static event Action<string> authenticationSucceededEvent, authenticationFailedEvent, profileImageLoadedAtPathEvent,
		finishedSharingEvent, reloadDataForKeyFailedEvent, reloadDataForKeySucceededEvent, loadCloudDataForKeyFailedEvent,
		updateCloudDataForKeyFailedEvent, clearCloudDataForKeyFailedEvent, clearCloudDataForKeySucceededEvent,
		deleteCloudDataForKeyFailedEvent, deleteCloudDataForKeySucceededEvent, revealAchievementSucceededEvent;
	public static event Action<int, string> loadCloudDataForKeySucceededEvent, updateCloudDataForKeySucceededEvent;
	public static event Action<string, string> unlockAchievementFailedEvent, incrementAchievementFailedEvent,
		revealAchievementFailedEvent, submitScoreFailedEvent, loadScoresFailedEvent;
	public static event Action<string, bool> unlockAchievementSucceededEvent, incrementAchievementSucceededEvent;
	public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event Action<List<GPGScore>> loadScoresSucceededEvent;
#pragma warning restore 67

	internal static void AuthenticationSucceeded(string playerId)
	{
		if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId);
	}

	internal static void SubmitScoreSucceeded(string leaderboardId, Dictionary<string, object> report)
	{
		if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(leaderboardId, report);
	}

	internal static void LoadScoresSucceeded(List<GPGScore> scores)
	{
		if (loadScoresSucceededEvent != null) loadScoresSucceededEvent(scores);
	}
}

public static class PlayGameServices
{
	const string PlayerId = "local-player";
	static bool signedIn;
	static readonly Dictionary<string, long> best = new Dictionary<string, long>();

	// Host hook: sign out and forget every score (each test starts fresh).
	public static void ResetForHost()
	{
		signedIn = false;
		best.Clear();
	}

	public static void authenticate()
	{
		signedIn = true;
		Console.WriteLine("[scores] play games signed in as " + PlayerId);
		// The success event fires before authenticate returns; the plug-in raises it later, from
		// the native side.
		GPGManager.AuthenticationSucceeded(PlayerId);
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return new GPGPlayerInfo { playerId = PlayerId };
	}

	public static void showLeaderboards()
	{
		Console.WriteLine("[scores] play games leaderboards" + Boards());
	}

	public static void showAchievements()
	{
		Console.WriteLine("[scores] play games achievements");
	}

	public static void submitScore(string leaderboardId, long score)
	{
		long old;
		if (!best.TryGetValue(leaderboardId, out old) || score > old)
			best[leaderboardId] = score;
		Console.WriteLine("[scores] play games submit " + leaderboardId + " " + score + " (best " + best[leaderboardId] + ")");
		// Reported before submitScore returns, where the plug-in reports it later, from the native
		// side.
		GPGManager.SubmitScoreSucceeded(leaderboardId, new Dictionary<string, object> {
			{ "leaderboardId", leaderboardId }, { "score", score }, { "best", best[leaderboardId] } });
	}

	/// <summary>
	/// The time scope and the social and personal-window flags are ignored; the list holds only the
	/// local player's best score, with rank 1, or is empty.
	/// </summary>
	public static void loadScoresForLeaderboard(string leaderboardId, GPGLeaderboardTimeScope timeScope, bool isSocial, bool personalWindow)
	{
		var scores = new List<GPGScore>();
		long value;
		if (best.TryGetValue(leaderboardId, out value))
			scores.Add(new GPGScore { playerId = PlayerId, leaderboardId = leaderboardId, rank = 1, value = value });
		Console.WriteLine("[scores] play games load " + leaderboardId + ": " + (scores.Count > 0 ? "rank 1, " + value : "no score"));
		GPGManager.LoadScoresSucceeded(scores);
	}

	static string Boards()
	{
		string s = "";
		foreach (var b in best)
			s += " " + b.Key + "=" + b.Value;
		return s;
	}
}

namespace Prime31
{
	public static class Utils
	{
		// Prints the object (lists and dictionaries item by item) as a [log] line.
		public static void logObject(object obj)
		{
			UnityEngine.Debug.Log(Describe(obj));
		}

		static string Describe(object obj)
		{
			if (obj == null || obj is string)
				return obj == null ? "null" : (string)obj;
			var parts = new List<string>();
			if (obj is IDictionary)
			{
				foreach (DictionaryEntry e in (IDictionary)obj)
					parts.Add(e.Key + ": " + Describe(e.Value));
				return "{" + string.Join(", ", parts.ToArray()) + "}";
			}
			if (obj is IEnumerable)
			{
				foreach (object o in (IEnumerable)obj)
					parts.Add(Describe(o));
				return "[" + string.Join(", ", parts.ToArray()) + "]";
			}
			return obj.ToString();
		}
	}
}
