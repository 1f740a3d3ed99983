// Stands in for the KT Game Center plug-in (iOS leaderboards and achievements), a component of the
// boot scene: one local player whose sign-in succeeds; submitted scores are kept in memory, the
// best per board; each call prints a [scores] line.
using System;
using System.Collections.Generic;
using UnityEngine;

public class KTGameCenter : MonoBehaviour
{
	static KTGameCenter instance;

	public int totalScoreRank, killingsRank, highScoreRank;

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
