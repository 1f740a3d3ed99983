// Stands in for the KT Game Center plug-in (iOS leaderboards and achievements), a component of the
// boot scene: one local player whose sign-in succeeds; submitted scores are kept in memory, the
// best per board, and the local player's rank on the boards behind the three rank fields is worked
// out from them; each call prints a [scores] line.
using System;
using System.Collections.Generic;
using UnityEngine;

public class KTGameCenter : MonoBehaviour
{
	static KTGameCenter instance;

	public int totalScoreRank, killingsRank, highScoreRank;
	/// <summary>The ids of the boards behind the rank fields, as the boot scene gives them.</summary>
	public string highScoreBoard, totalScoreBoard, totalKillsBoard;

	readonly Dictionary<string, int> best = new Dictionary<string, int>();

	public static KTGameCenter SharedCenter()
	{
		return instance;
	}

	void Awake()
	{
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Authenticate()
	{
		Console.WriteLine("[scores] game center signed in");
	}

	public void SubmitScore(int score, string leaderboardId)
	{
		Submit(score, leaderboardId);
	}

	public void SubmitKillsScore(int score, string leaderboardId)
	{
		Submit(score, leaderboardId);
	}

	void Submit(int score, string leaderboardId)
	{
		int old;
		if (!best.TryGetValue(leaderboardId ?? "", out old) || score > old)
			best[leaderboardId ?? ""] = score;
		Console.WriteLine("[scores] game center submit " + leaderboardId + " " + score + " (best " + best[leaderboardId ?? ""] + ")");
		highScoreRank = Rank(highScoreBoard);
		totalScoreRank = Rank(totalScoreBoard);
		killingsRank = Rank(totalKillsBoard);
	}

	/// <summary>The local player's rank on a board: 1, the only player, once it has a score; 0 before.</summary>
	int Rank(string leaderboardId)
	{
		return best.ContainsKey(leaderboardId ?? "") ? 1 : 0;
	}

	public void SubmitAchievement(int percent, string achievementId, bool showBanner)
	{
		Console.WriteLine("[scores] game center achievement " + achievementId + " " + percent + "%");
	}

	public void ShowLeaderboard(string leaderboardId)
	{
		string boards = "";
		foreach (var b in best)
			boards += " " + b.Key + "=" + b.Value;
		Console.WriteLine("[scores] game center leaderboards" + boards);
	}

	public void ShowAchievements()
	{
		Console.WriteLine("[scores] game center achievements");
	}
}
