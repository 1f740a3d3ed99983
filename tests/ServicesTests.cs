/*
 * Checks the ad, store, score-service, share, alert and scene-switch paths by reading the tagged
 * lines the Player prints, such as [ad], [store], [scores] and [log]. PaidStore replaces the
 * KTInApp instance so a purchase reports success; without it the store refuses. Submitted pulls
 * one board's submitted score from the printed output and fails the test if there is none, and
 * ScoredRound plays a short scoring round and returns home so the round end submits scores. The
 * platform passed to Game decides which ad and score-service lines appear.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Test-only store that answers paid: the Player's store stand-in never does.
class PaidStore : KTInApp
{
	/// <summary>
	/// Swaps the static store instance, so it must run before the code that buys.
	/// </summary>
	public static void Install() { instance = new PaidStore(); }

	public override void Purchase(string productId)
	{
		Console.WriteLine("[store] purchase " + productId + " paid");
		// Prints the paid line, then reports success for the same product id.
		RaisePurchaseSuccessful(productId);
	}
}

public class ServicesTests
{
	/// <summary>
	/// Escaping makes brackets in the searched text literal; matches do not overlap.
	/// </summary>
	static int Count(string text, string part) { return Regex.Matches(text, Regex.Escape(part)).Count; }

	static int Submitted(string output, string board)
	{
		// Accepts either service's wording and captures the digits after the board name; only the
		// first such line is read.
		Match m = Regex.Match(output, @"\[scores\] (?:play games|game center) submit " + board + @" (\d+) ");
		Assert.True(m.Success, board + " not submitted");
		return int.Parse(m.Groups[1].Value);
	}

	static string ScoredRound(Game game)
	{
		// Waits out the intro, runs 3 s to score, then pauses and goes home so the round ends and
		// its scores are sent.
		return game.Run("load GamePlayScene1", "wait 8", "stick 0 1", "wait 3", "stick 0 0", "tap PauseButton", "tap HomeButton", "wait 1");
	}

	[Fact]
	public void AdsAtStartOnPauseAndAVideoOfferAfterTheRound()
	{
		using (var game = new Game())
		{
			// No ad by 0.4 s, one interstitial by 0.6 s.
			Assert.DoesNotContain("[ad]", game.Run("wait 0.4"));
			Assert.Contains("[ad] chartboost interstitial", game.Run("wait 0.2"));
			Assert.Contains("[ad] chartboost more apps", game.Run("wait 0.5", "tap MoreGamesButton"));
			game.Run("tap PlayButton", "tap MapsButton", "tap Scene1Button", "wait 8");
			Assert.Contains("[ad] chartboost interstitial", game.Run("tap PauseButton", "tap ResumeButton"));
			// Waiting 125 s runs the round out and brings up the video offer for an extra energy.
			string screen = game.Run("wait 125", "show");
			Assert.Contains("Window2(Clone)/Message: Would you like to\\n watch a video\\n to earn an extra energy?", screen);
			Assert.Equal(7, Controller.SharedController().GetEnergyCount());
			Assert.Contains("[ad] chartboost rewarded video", game.Run("tap InAppButton"));
			// After the rewarded video the energy window reports full, so the reward took the
			// count back to 8.
			Assert.Contains("Message: Energy is full.", game.Run("tap HomeButton", "wait 1", "tap EnergyButton1", "show"));
		}
		using (var game = new Game())
		{
			game.Run("wait 1", "load FirstScene", "wait 0.04");
			// Two spends take 8 to 6; calling ShowChartboostVideo directly gives one back, leaving
			// 7.
			for (int i = 0; i < 2; i++) Controller.SharedController().DecreaseEnergy();
			AdManager.SharedController().ShowChartboostVideo();
			Assert.Equal(7, Controller.SharedController().GetEnergyCount());
		}
	}

	[Fact]
	public void PurchaseEnergyIsRefusedAndTheFailurePrinted()
	{
		using (var game = new Game(RuntimePlatform.IPhonePlayer))
		{
			string output = game.Run("wait 1", "send Controller PurchaseEnergy");
			// On IPhonePlayer the product list is requested and the purchase fails with a logged
			// error.
			Assert.Contains("[store] products dino.energyrefill", output);
			Assert.Contains("[log] purchase failed with error not paid", output);
		}
		using (var game = new Game())
		{
			string output = game.Run("wait 1", "send Controller PurchaseEnergy");
			// On Android the refusal is printed by the store and nothing is logged.
			Assert.Contains("[store] purchase dino.energyrefill refused: not paid", output);
			Assert.DoesNotContain("[log] purchase", output);
			Controller.SharedController().DecreaseEnergy();
			// A success message sent by hand after one spend leaves the count at 7.
			game.Run("send Controller PurchaseSuccessful dino.energyrefill");
			Assert.Equal(7, Controller.SharedController().GetEnergyCount());
		}
	}

	[Fact]
	public void APaidEnergyPurchaseRefillsToEight()
	{
		using (var game = new Game(RuntimePlatform.IPhonePlayer))
		{
			PaidStore.Install();
			game.Run("wait 1.1");
			// Five spends leave 3; the paid purchase refills to 8 and the eighth bar shows.
			for (int i = 0; i < 5; i++) Controller.SharedController().DecreaseEnergy();
			string output = game.Run("send Controller PurchaseEnergy", "show");
			Assert.Contains("[log] purchase success of dino.energyrefill", output);
			Assert.Equal(8, Controller.SharedController().GetEnergyCount());
			Assert.Contains("Energy8: GreenBar", output);
		}
	}

	[Fact]
	public void InAppDemoButtonsPrintTheStoreResults()
	{
		using (var game = new Game(scene: "InAppDemoScene"))
		{
			// The three buy buttons each fail and Restore finds nothing.
			string output = game.Run("wait 1.1", "gui Remove Ads", "gui 1200 KT", "gui 550 KT", "gui Restore");
			Assert.Equal(3, Count(output, "[log] purchase failed with error not paid"));
			Assert.Contains("[log] restore failed with error nothing to restore", output);
		}
	}

	[Fact]
	public void RoundEndSubmitsScoresAndBoardButtonsSignInFirst()
	{
		using (var game = new Game())
		{
			string output = ScoredRound(game);
			// The high-score and total-score boards get the same round score, and a kills score is
			// also sent.
			Assert.True(Submitted(output, "board_high_score") > 0);
			Assert.Equal(Submitted(output, "board_high_score"), Submitted(output, "board_total_score"));
			Submitted(output, "board_total_kills");
			// The first board tap only signs in and sets rank 1; the second opens the boards.
			output = game.Run("tap LeaderboardButton", "show");
			Assert.Contains("[scores] play games signed in", output);
			Assert.DoesNotContain("play games leaderboards", output);
			Assert.Contains("WorldRankLabel: World Rank: 1", output);
			Assert.Contains("[scores] play games leaderboards", game.Run("tap LeaderboardButton"));
			Assert.Contains("[scores] play games achievements", game.Run("tap AchievementsButton"));
			// Setting total kills to 120 reports an achievement whose id ends in smash100.
			Assert.Matches(@"\[scores\] game center achievement \S+smash100 ", game.Run("send Controller SetTotalKills 120"));
		}
		using (var game = new Game(RuntimePlatform.IPhonePlayer))
		{
			string output = game.Run("wait 1", "show", "tap LeaderboardButton", "tap AchievementsButton");
			// On IPhonePlayer the rank is 0 until a round has been played.
			Assert.Contains("WorldRankLabel: World Rank: 0", output);
			output += ScoredRound(game);
			Assert.Contains("WorldRankLabel: World Rank: 1", game.Run("show"));
			string screen = game.Run("tap ProfileButton", "wait 1", "show");
			foreach (string board in new[] { "HighScore", "TotalKills", "TotalScore" }) Assert.Contains(board + "Rank: World Rank: 1", screen);
			Assert.Contains("[scores] game center signed in", output);
			Assert.Contains("[scores] game center leaderboards", output);
			Assert.Contains("[scores] game center achievements", output);
			Assert.True(Submitted(output, "dino.highscore") > 0);
			Assert.Equal(Submitted(output, "dino.highscore"), Submitted(output, "dino.totalscore"));
			Submitted(output, "dino.totalkills");
		}
	}

	[Fact]
	public void ShareSendsTheStoreAddressOrFailsNatively()
	{
		using (var game = new Game())
			Assert.Matches(@"\[share\] .* market://details\?id=com\.dinorampage\.free", game.Run("wait 1", "tap ShareButton"));
		using (var game = new Game(RuntimePlatform.IPhonePlayer))
			Assert.Contains("[error] EntryPointNotFoundException", game.Run("wait 1", "tap ShareButton"));
	}

	[Fact]
	public void AlertDemoLogsTheAnswer()
	{
		using (var game = new Game(scene: "AlertDemoScene"))
		{
			// The alert is printed at start; answering button 2 logs tag 10.
			Assert.Contains("[alert] Title CS | Message CS | 0:Cancel 1:Button1 2:Button2 3:Button3", game.Output);
			Assert.Contains("[log] CS Alertview tag= 10 clicked= 2", game.Run("wait 0.6", "alert 2"));
		}
	}

	[Fact]
	public void LeadboltForwardsOnlyOnIPhone()
	{
		using (new Game())
			LeadboltController.loadAd();
		using (new Game(RuntimePlatform.IPhonePlayer))
			Assert.Throws<EntryPointNotFoundException>(() => LeadboltController.loadAd());
	}

	[Fact]
	public void SceneSwitcherLoadsByBuildIndex()
	{
		using (var game = new Game(scene: "InAppDemoScene"))
		{
			Assert.Contains("gui box: Current Scene:\\nInAppDemoScene", game.Run("show"));
			// Next and Previous step by build index and wrap at the ends, as the third step shows.
			Assert.Contains("[scene] AlertDemoScene", game.Run("gui Next"));
			Assert.Contains("[scene] InAppDemoScene", game.Run("gui Previous"));
			Assert.Contains("[scene] WFXDemoScene", game.Run("gui Previous"));
			game.Run("gui Previous", "load InAppDemoScene");
			// Loading a scene by hand after the switching leaves no further scene load pending.
			Assert.DoesNotContain("[scene]", game.Run("wait 0.1"));
		}
	}

	// The CBVideo cycle: the video offer on every fifth check, an interstitial otherwise.
	[Fact]
	public void VideoOfferComesOnEveryFifthCheck()
	{
		using (var game = new Game())
		{
			game.Run("wait 1");
			string output = "";
			// Six checks with 0.6 s waits print four interstitials and leave two Window-tagged
			// objects open, showing the video offer.
			for (int i = 0; i < 6; i++) output += game.Run("send Controller CheckForChartboostVideo", "wait 0.6");
			Assert.Equal(4, Count(output, "[ad] chartboost interstitial"));
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("Window").Length);
			Assert.Equal("Would you like to\n watch a video\n to earn an extra energy?", GameObject.Find("Message").GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void NoVideoYetOpensTheNoAdWindow()
	{
		foreach (RuntimePlatform platform in new[] { RuntimePlatform.Android, RuntimePlatform.IPhonePlayer })
			using (var game = new Game(platform))
			{
				// At 0.12 s no video is ready on either platform, so the no-ad window opens.
				string screen = game.Run("wait 0.12", "send AdManager ShowChartboostVideo", "show");
				Assert.Contains("Window3(Clone)/Message: Unable to load Ad.\\nTry again Later.", screen);
			}
	}

	// AdManager's platform and pro branches.
	[Fact]
	public void IPhoneUsesHeyzapAndDesktopShowsNoAds()
	{
		using (var game = new Game(RuntimePlatform.IPhonePlayer))
		{
			// IPhonePlayer shows its interstitial at start, and after one spend the offered video
			// restores energy to 8.
			Assert.Contains("[ad] heyzap interstitial", game.Run("wait 1"));
			Controller.SharedController().DecreaseEnergy();
			Assert.Contains("[ad] heyzap incentivized video", game.Run("send Controller CheckForChartboostVideo", "wait 0.6", "tap InAppButton"));
			Assert.Equal(8, Controller.SharedController().GetEnergyCount());
		}
		using (var game = new Game(RuntimePlatform.OSXEditor))
			Assert.DoesNotContain("[ad]", game.Run("wait 1", "send Controller CheckForChartboostVideo", "wait 0.6", "send Controller CheckForChartboostVideo", "wait 0.6"));
	}

	[Fact]
	public void ProBuildShowsNoAds()
	{
		using (var game = new Game())
		{
			// Set before the first wait so start-up already sees the pro build; no window opens
			// either.
			Controller.SharedController().isProVersion = true;
			string output = game.Run("wait 1", "send AdManager ShowChartboostVideo", "send Controller CheckForChartboostVideo", "wait 0.6");
			Assert.DoesNotContain("[ad]", output);
			Assert.DoesNotContain("start heyzap", output);
			Assert.Null(GameObject.FindWithTag("Window"));
		}
	}

	// loadScoresSucceededEvent: each board's rank reaches the profile's labels.
	[Fact]
	public void LoadedRanksUpdateTheProfileLabels()
	{
		using (var game = new Game())
		{
			ScoredRound(game);
			string screen = game.Run("tap ProfileButton", "wait 1", "show");
			// The profile shows rank 0 until the board tap signs in and loads the ranks.
			Assert.Contains("TotalScoreRank: World Rank: 0", screen);
			screen = game.Run("tap LeaderboardButton", "show");
			Assert.Contains("HighScoreRank: World Rank: 1", screen);
			Assert.Contains("TotalKillsRank: World Rank: 1", screen);
			Assert.Contains("TotalScoreRank: World Rank: 1", screen);
		}
	}

	// shouldAdd: a round's numbers are added to the kills and total boards; a sign-in adds nothing.
	[Fact]
	public void RoundNumbersAreAddedToTheKillsAndTotalBoards()
	{
		using (var game = new Game())
		{
			int first = Submitted(ScoredRound(game), "board_total_score");
			// The second round's total is double the first, so each round adds to the total board;
			// a sign-in tap sends nothing.
			Assert.Equal(2 * first, Submitted(ScoredRound(game), "board_total_score"));
			Assert.DoesNotContain("submit", game.Run("tap LeaderboardButton"));
		}
	}
}
