/*
 * Plays rounds of the game scenes and checks the HUD, the player's movement, scoring, missions,
 * bombs, pause and the end windows. Round boots a fresh Game, sets the mode fields on Controller
 * as the menus would and loads the map scene, so tests skip the menu taps; TakeTime shortens the
 * round clock and Hit scores a made-up object through GoatController.Hit without walking into it.
 * On Android most tests wait about 7.5 s before steering, because stick and button input is
 * ignored during the intro; on OSXEditor the loading tip never shows. The player starts at (50, 0,
 * 50), which several position checks rely on.
 */
using UnityEngine;
using Xunit;

public class RoundTests
{
	static Controller C { get { return Controller.SharedController(); } }
	static GameController GC { get { return GameController.SharedController(); } }
	static GoatController Goat { get { return GoatController.SharedController(); } }
	/// <summary>
	/// Read fresh on each use from the object named Player.
	/// </summary>
	static Vector3 PlayerAt { get { return GameObject.Find("Player").transform.position; } }
	static bool Active(string path) { return GameObject.Find(path); }

	/// <summary>Boots, sets the mode as the menus would, and opens map N's round.</summary>
	static Game Round(int map = 1, int mission = 0, RuntimePlatform platform = RuntimePlatform.Android, int totalScore = 0, int dino = 1)
	{
		var game = new Game(platform);
		// The menu scene starts first, so the fields set below are not overwritten by its start-up
		// before the round loads.
		game.Run("wait 1");
		// Zero keeps the fresh profile's total, which is level 1.
		if (totalScore > 0) C.SetTotalScore(totalScore);
		C.envNumber = map;
		C.missionNumber = mission;
		// Mission 0 means free play; any other number turns mission mode on.
		C.isMissions = mission > 0;
		C.dinoNumber = dino;
		// The short wait lets the round scene run its start-up before the test acts.
		game.Run("load GamePlayScene" + map, "wait 0.1");
		return game;
	}

	/// <summary>Takes seconds off the round clock (GameController.DecreaseTime, 10 s a call) to keep tests short.</summary>
	static void TakeTime(int seconds)
	{
		// Integer division drops the remainder: TakeTime(125) makes 12 calls, and anything under
		// 10 makes none.
		for (int i = 0; i < seconds / 10; i++) GC.DecreaseTime();
	}

	/// <summary>Hits a new object of that name as a touch would; returns the screen.</summary>
	static string Hit(Game game, string name, bool hide = false)
	{
		// Only the text printed after this point is returned, so earlier screens cannot satisfy
		// the caller's checks.
		int start = game.Output.Length;
		// With hide set the score still counts but no bonus label appears, as the Tree hit in
		// HitScoresByName shows.
		Goat.Hit(new GameObject(name), hide);
		game.Run("show");
		return game.Output.Substring(start);
	}

	[Fact]
	public void RoundStartShowsTheHudThenHidesTheTipOnPhones()
	{
		using (var game = new Game())
		{
			// The full menu path is used here so the energy spent by the Play start can be
			// checked.
			string screen = game.Run("wait 1", "tap PlayButton", "wait 0.5", "tap MapsButton", "wait 0.5", "tap Scene1Button", "wait 1", "show");
			Assert.Equal(7, C.GetEnergyCount());
			Assert.Contains("LoadingLabel: The more you PLAY,\\nthe more you will GROW!", screen);
			Assert.Contains("LevelLabel: Level 1", screen);
			Assert.Contains("TimeBar: 1", screen);
			Assert.Contains("Dino_1(Clone) at", game.Run("where Dino_1(Clone)"));
			// Level 1 player scale.
			Assert.Equal(0.35f, Goat.transform.localScale.x, 3);
			Assert.True(Camera.main.GetComponent<CameraScript>().startingRotation);
			// After 6.5 more seconds the loading tip is gone and the camera's starting rotation
			// has ended.
			screen = game.Run("wait 6.5", "show");
			Assert.DoesNotContain("LoadingLabel", screen);
			Assert.False(Camera.main.GetComponent<CameraScript>().startingRotation);
		}
		using (var game = Round(dino: 3)) Assert.Equal("Dino_3(Clone)", Goat.model.name);
		using (var game = Round())
		{
			// Putting the camera at this angle ends the starting rotation within 4 s, sooner than
			// the usual intro.
			Camera.main.transform.localEulerAngles = new Vector3(20, 1.7f, 0);
			game.Run("wait 4");
			Assert.False(Camera.main.GetComponent<CameraScript>().startingRotation);
		}
	}

	[Fact]
	public void JoystickRunsAndWalksJumpLandsAttackPlays()
	{
		using (var game = Round())
		{
			// Full stick forward runs; from the start at z 50 the player has passed 50.5 after one
			// second.
			game.Run("wait 7.5", "stick 0 1", "wait 1");
			Assert.Equal(GoatController.GoatState.kGoatStateRunning, Goat.State);
			Assert.True(PlayerAt.z > 50.5f);
			game.Run("stick 0 0");
			Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
			game.Run("stick 0 0.4", "wait 0.2");
			Assert.Equal(GoatController.GoatState.kGoatStateWalking, Goat.State);
			// A jump lifts the player above 0.5 after 0.6 s and lands at y 0 (to two places)
			// within 2 more seconds, back in idle.
			game.Run("stick 0 0", "wait 1", "button JumpButton", "wait 0.6");
			Assert.True(PlayerAt.y > 0.5f);
			game.Run("wait 2");
			Assert.Equal(0f, PlayerAt.y, 2);
			Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
			game.Run("button AttackButton");
			Assert.True(Goat.model.animation.IsPlaying("attack"));
			// A position far out on the map is pulled back to (470, 0, -313) within one frame's
			// wait.
			Goat.transform.position = new Vector3(600, 0, -400);
			game.Run("wait 0.1");
			Assert.Equal(new Vector3(470, 0, -313), PlayerAt);
		}
	}

	[Fact]
	public void WalkingIntoThingsScoresWithLabelSoundAndEffect()
	{
		using (var game = Round())
		{
			// Running 1.6 s reaches a tree worth 10; five more seconds add a car and a person,
			// bringing the score to 35 and removing Male.
			string output = game.Run("wait 7.5", "stick 0 1", "wait 1.6", "show");
			Assert.Contains("BonusLabel: Tree + 10", output);
			Assert.Contains("ScoreLabel: 10", output);
			Assert.Contains("[audio] TreeCrash", output);
			Assert.True(Active("Player/Leaves"));
			output = game.Run("wait 5", "show");
			Assert.Contains("[audio] CarCrash", output);
			Assert.Contains("[audio] Eating", output);
			Assert.Contains("ScoreLabel: 35", output);
			Assert.False(Active("Male"));
		}
	}

	[Fact]
	public void TimeOutEndsTheRoundAndSavesScores()
	{
		using (var game = Round())
		{
			game.Run("wait 7.5", "stick 0 1", "wait 1.6", "stick 0 0");
			// Eighty seconds off the clock plus a 10.5 s wait reaches the 30-seconds warning; 30
			// more ends the round.
			TakeTime(80);
			string output = game.Run("wait 10.5");
			Assert.Contains("[audio] Seconds30", output);
			TakeTime(30);
			output = game.Run("wait 1", "show");
			Assert.Contains("[audio] TimesUp", output);
			Assert.Contains("[audio] Cheer", output);
			Assert.Contains("GameOverBox/Title", output);
			Assert.Contains("Window2(Clone)/Message: Would you like to\\n watch a video", output);
			Assert.True(Goat.hasDied);
			Assert.True(Goat.model.animation.IsPlaying("death"));
			// The round's 10 points are saved as both the high score and the total.
			Assert.Equal(10, C.GetHighScore());
			Assert.Equal(10, C.GetTotalScore());
		}
	}

	[Fact]
	public void PauseStopsTheClockAndHomeSavesTheScore()
	{
		using (var game = Round())
		{
			// Pause is ignored during the intro, so no pause panel opens.
			game.Run("tap PauseButton");
			Assert.False(Active("PausePanel"));
			game.Run("wait 7.5", "stick 0 1", "wait 1.6", "stick 0 0");
			// Pausing shows an interstitial ad and sets timeScale to 0.
			string output = game.Run("tap PauseButton");
			Assert.Contains("[ad] chartboost interstitial", output);
			Assert.Equal(0f, Time.timeScale);
			float bar = GC.timeBar.value;
			// While paused the stick moves nothing and the time bar stays where it was.
			game.Run("stick 0 1", "wait 5", "stick 0 0");
			Assert.Equal(bar, GC.timeBar.value);
			Assert.Equal(GoatController.GoatState.kGoatStateIdle, Goat.State);
			game.Run("tap ResumeButton", "wait 1");
			Assert.False(Active("PausePanel"));
			Assert.True(GC.timeBar.value < bar);
			// Leaving through Home restores timeScale to 1 and adds the round's 10 points to the
			// total.
			game.Run("tap PauseButton", "tap HomeButton");
			Assert.Equal("MainMenuScene", Application.loadedLevelName);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(10, C.GetTotalScore());
		}
	}

	[Fact]
	public void RestartSpendsEnergyAndReloads()
	{
		using (var game = Round())
		{
			// 120 s off the clock ends the round after the intro; CancelButton closes the video
			// offer so Restart can be reached.
			TakeTime(120);
			game.Run("wait 7.5", "tap CancelButton");
			string output = game.Run("tap RestartButton");
			Assert.Contains("[scene] GamePlayScene1", output);
			// Round loaded the scene without spending, so this 7 is the restart's own cost from 8.
			Assert.Equal(7, C.GetEnergyCount());
			// With energy drained to 0 a restart shows the Energy window and the game-over box
			// stays.
			for (int i = 0; i < 7; i++) C.DecreaseEnergy();
			game.Run("wait 0.1");
			TakeTime(120);
			game.Run("wait 7.5", "tap RestartButton");
			Assert.Contains("Title: Energy", game.Run("show"));
			Assert.True(Active("GameOverBox"));
		}
	}

	[Fact]
	public void BombCountsDownExplodesAndScoresWhatIsNear()
	{
		using (var game = Round())
		{
			string output = game.Run("wait 7.5", "button BombButton", "show");
			// The bomb counts down from 2, explodes about 3 s after the press and scores what is
			// near it without any bonus label.
			Assert.Contains("CountingLabel: 2", output);
			Assert.True(Active("GoatBomb(Clone)"));
			Assert.Contains("CountingLabel: 1", game.Run("wait 1", "show"));
			output = game.Run("wait 2", "show");
			Assert.Contains("[audio] Explosion", output);
			Assert.Contains("[audio] TreeCrash", output);
			Assert.DoesNotContain("BonusLabel", output);
			Assert.True(int.Parse(GC.scoreLabel.text) >= 35);
			game.Run("wait 0.5");
			// The bomb object is gone by then while its effect lasts one more second.
			Assert.False(Active("GoatBomb(Clone)"));
			Assert.True(Active("Effect(Clone)"));
			game.Run("wait 1");
			Assert.False(Active("Effect(Clone)"));
		}
	}

	[Fact]
	public void ExplosiveBlowsThePlayerUpAndGasTankDamagesAround()
	{
		using (var game = Round())
		{
			// A 21.2 s run brings the player to the explosive barrel; the explosion sits near z 71
			// and throws the player above 0.2.
			game.Run("wait 7.5", "stick 0 1", "wait 21.2");
			Assert.True(GC.explosionEffect.activeSelf);
			Assert.Equal(71f, GC.explosionEffect.transform.position.z, 1);
			Assert.True(PlayerAt.y > 0.2f);
			game.Run("wait 2");
			Assert.False(Active("Explosive Barrel"));
			int before = int.Parse(GC.scoreLabel.text);
			// Within 7 s a further explosion from the gas tank adds at least 12 points while
			// Gas_Tank2 itself stays.
			Assert.Contains("[audio] Explosion", game.Run("wait 7"));
			Assert.True(Active("Gas_Tank2"));
			Assert.True(int.Parse(GC.scoreLabel.text) >= before + 12);
		}
	}

	[Fact]
	public void MissionOneCompletesWithThreeStars()
	{
		using (var game = new Game())
		{
			string screen = game.Run("wait 1", "tap PlayButton", "wait 0.5", "tap MissionsButton", "wait 0.5", "tap Scene1Button",
				"wait 0.5", "tap MissionButton1", "wait 1", "show");
			Assert.Contains("MissionStartWindow/Title: Mission: 1", screen);
			Assert.Contains("MissionStartWindow/Message: On Your Knees\\nSmash 4 Praying Mantis", screen);
			float bar = GC.timeBar.value;
			// Before StartButton the stick moves nothing and the time bar does not run.
			game.Run("stick 0 1", "wait 2", "stick 0 0");
			Assert.Equal(50f, PlayerAt.z, 1);
			Assert.Equal(bar, GC.timeBar.value);
			// After the start 14 s of running has smashed 2 of the 4 mantises.
			screen = game.Run("tap StartButton", "wait 3", "stick 0 1", "wait 14", "show");
			Assert.Contains("ProgressLabel: 2/4", screen);
			Assert.Contains("CoinLabel: 2/4", screen);
			// Four more seconds complete the mission; CancelButton closes the window over it, and
			// the result shows 1 person, 77 total and three stars, unlocking mission 2.
			screen = game.Run("wait 4", "tap CancelButton", "show");
			Assert.Contains("MissionEnd/Title: Mission\\nCompleted", screen);
			Assert.Contains("MissionEnd/Killed: People: 1", screen);
			Assert.Contains("MissionEnd/Score: Total Score: 77", screen);
			Assert.Contains("MiddleStar: Star", screen);
			Assert.True(C.IsMissionUnlocked(2));
			Assert.Equal(3, C.GetStars(1));
		}
	}

	[Fact]
	public void MissionEndButtonsAndTheLowEnergyWindowOverTheStars()
	{
		using (var game = Round(1, 1))
		{
			// With the end window only switched on by hand, Next leaves energy at 8.
			GC.missionEndWindow.gameObject.SetActive(true);
			game.Run("tap StartButton", "tap NextButton");
			Assert.Equal(8, C.GetEnergyCount());
			GC.EndMissions(false);
			// After a real mission end, Next moves on to mission 2 and spends one energy.
			game.Run("wait 1", "tap CancelButton", "tap NextButton", "wait 0.1");
			Assert.Equal(2, C.missionNumber);
			Assert.Equal(7, C.GetEnergyCount());
			Assert.Contains("Title: Mission: 2", game.Run("show"));
			GC.EndMissions(false);
			// Restart spends one more energy and keeps mission 2.
			game.Run("wait 1", "tap CancelButton", "tap RestartButton", "wait 0.1");
			Assert.Equal(6, C.GetEnergyCount());
			Assert.Equal(2, C.missionNumber);
			for (int i = 0; i < 6; i++) C.DecreaseEnergy();
			GC.EndMissions(false);
			// At zero energy Restart opens the Energy window over the stars, and Cancel brings
			// them back.
			game.Run("wait 1", "tap RestartButton");
			Assert.Contains("Title: Energy", game.Run("show"));
			Assert.False(Active("MiddleStar"));
			game.Run("tap CancelButton");
			Assert.True(Active("MiddleStar"));
			game.Run("tap MenuButton");
			Assert.Equal("MainMenuScene", Application.loadedLevelName);
		}
	}

	[Fact]
	public void DragTurnsTheCameraWhichEasesBack()
	{
		using (var game = Round())
		{
			game.Run("wait 7.5");
			Vector3 rest = Camera.main.transform.position;
			// A 40-unit drag moves the camera more than 0.2; within 3 s it returns within 0.05 of
			// where it rested.
			game.Run("drag 40");
			Assert.True(Vector3.Distance(rest, Camera.main.transform.position) > 0.2f);
			game.Run("wait 3");
			Assert.True(Vector3.Distance(rest, Camera.main.transform.position) < 0.05f);
		}
		using (var game = Round(1, 0, RuntimePlatform.OSXEditor))
		{
			// OSXEditor takes the drag after a 3.5 s wait, sooner than the 7.5 s used on Android.
			game.Run("wait 3.5");
			Vector3 rest = Camera.main.transform.position;
			game.Run("drag 40");
			Assert.True(Vector3.Distance(rest, Camera.main.transform.position) > 0.2f);
		}
	}

	[Fact]
	public void MusicChangesEachRoundAndTheGoatCallsEvery20Seconds()
	{
		using (var game = Round())
		{
			Assert.Contains("[audio] Music1", game.Output);
			// The goat call is heard by 20.5 s into the round.
			Assert.Contains("[audio] Call2", game.Run("wait 20.5"));
			// Each reload of the same scene moves to the next of three tracks and wraps back to
			// the first.
			Assert.Contains("[audio] Music2", game.Run("load GamePlayScene1"));
			Assert.Contains("[audio] Music3", game.Run("load GamePlayScene1"));
			Assert.Contains("[audio] Music1", game.Run("load GamePlayScene1"));
		}
	}

	[Fact]
	public void HitScoresByNameAndIgnoresUnknownNames()
	{
		using (var game = Round())
		{
			// Male is labelled Man and Gas_Tank2 Gas Tank; the points add up as 10 + 15 + 3 + 10 +
			// 5 = 43.
			Assert.Contains("BonusLabel: Car + 10", Hit(game, "Car"));
			Assert.Contains("BonusLabel: Man + 15", Hit(game, "Male"));
			Assert.Contains("BonusLabel: Streetlight + 3", Hit(game, "Streetlight"));
			Assert.Contains("BonusLabel: Praying Mantis + 10", Hit(game, "Praying Mantis"));
			string screen = Hit(game, "Gas_Tank2");
			Assert.Contains("BonusLabel: Gas Tank + 5", screen);
			Assert.Contains("ScoreLabel: 43", screen);
			// After a 1.1 s wait, a hidden Tree hit adds its 10 (43 to 53) with no label.
			game.Run("wait 1.1");
			screen = Hit(game, "Tree", true);
			Assert.Contains("ScoreLabel: 53", screen);
			Assert.DoesNotContain("BonusLabel", screen);
			// An unknown name scores nothing and shows no label.
			screen = Hit(game, "Pebble");
			Assert.Contains("ScoreLabel: 53", screen);
			Assert.DoesNotContain("BonusLabel", screen);
			// Shrooms scores no points but extends the round time.
			Assert.Contains("MsgLabel: Time Extended", Hit(game, "Shrooms"));
		}
	}

	[Fact]
	public void LevelUpGrowsThePlayerWithTheEffect()
	{
		// At 1995 total the scale is 0.4; one tree hit levels up to 3 and sets it to 0.45.
		using (var game = Round(1, 0, RuntimePlatform.Android, 1995))
		{
			Assert.Equal(0.4f, Goat.transform.localScale.x, 3);
			string screen = Hit(game, "Tree");
			Assert.Contains("[audio] LevelUp", screen);
			Assert.Contains("LevelLabel: Level 3", screen);
			Assert.Equal(0.45f, Goat.transform.localScale.x, 3);
			Assert.True(Active("Player/Tornado"));
			// The tornado effect is gone a little over 2 s after the level-up.
			game.Run("wait 2.1");
			Assert.False(Active("Player/Tornado"));
		}
	}

	[Fact]
	public void MissionsCountMatchingThingsOnceAndPointsEachTime()
	{
		using (var game = Round(1, 1))
		{
			var mantis = new GameObject("Praying Mantis");
			// The same mantis hit twice counts once toward the mission, so the later tree leaves
			// the progress at 1/4.
			Goat.Hit(mantis);
			Goat.Hit(mantis);
			Assert.Contains("ProgressLabel: 1/4", Hit(game, "Tree"));
		}
		using (var game = Round(1, 4))
		{
			var tree = new GameObject("Tree");
			// bombsLabel reads count/1000 in mission 4; two hits of one tree add 10 each, counting
			// points on every hit.
			int before = int.Parse(GC.bombsLabel.text.Split('/')[0]);
			Goat.Hit(tree);
			Goat.Hit(tree);
			Assert.Equal((before + 20) + "/1000", GC.bombsLabel.text);
		}
		// Map 3's mission 3 counts streetlights toward 30.
		using (var game = Round(3, 3))
			Assert.Contains("ProgressLabel: 1/30", Hit(game, "Streetlight"));
	}

	[Fact]
	public void Map2IsDarkWithRainAndItsTackleMissionCountsTackles()
	{
		using (var game = Round(2, 3))
		{
			// Map 2 is lit at 0.3 intensity.
			Assert.Equal(0.3f, GameObject.Find("Directional light").light.intensity);
			// Two tackles 2 s apart finish the mission; the end window follows a second later, not
			// at once.
			game.Run("tap StartButton", "wait 3", "button JumpButton2", "wait 2", "button JumpButton2", "wait 0.5");
			Assert.False(GC.missionEndWindow.gameObject.activeSelf);
			Assert.Contains("Title: Mission\\nCompleted", game.Run("wait 1", "show"));
			Assert.False(Goat.rainEffect.activeSelf);
			// Rain is off at the end window and turns on after 54 s more.
			game.Run("wait 54");
			Assert.True(Goat.rainEffect.activeSelf);
		}
	}

	[Fact]
	public void OneBombAtATimeAndFourARound()
	{
		using (var game = Round())
		{
			game.Run("wait 7.5", "button BombButton", "button BombButton");
			// A second press while a bomb is live adds no bomb.
			Assert.Single(Engine.AllObjects, g => g.name == "GoatBomb(Clone)");
			// Three more bombs make four; the fifth press shows the refusal and drops no bomb.
			for (int i = 0; i < 3; i++) game.Run("wait 4", "button BombButton");
			string screen = game.Run("wait 4", "button BombButton", "show");
			Assert.Contains("CountingLabel: Sorry, you only get\\n 4 per round", screen);
			Assert.False(Active("GoatBomb(Clone)"));
		}
	}

	[Fact]
	public void InputIsIgnoredDuringTheIntroAndWhilePaused()
	{
		using (var game = Round(1, 0, RuntimePlatform.OSXEditor))
		{
			Assert.DoesNotContain("LoadingLabel", game.Run("show"));
			// Stick and jump in the first second on OSXEditor leave the player at its start.
			game.Run("stick 0 1", "button JumpButton", "wait 1", "stick 0 0");
			Assert.Equal(new Vector3(50, 0, 50), PlayerAt);
			game.Run("wait 2", "tap PauseButton", "stick 0 1", "button JumpButton", "wait 1", "stick 0 0", "tap ResumeButton", "wait 1");
			Assert.Equal(new Vector3(50, 0, 50), PlayerAt);
			// After resume the arrow key jumps, so keyboard input works once the pause is over.
			game.Run("key UpArrow", "wait 0.5");
			Assert.True(PlayerAt.y > 0.5f);
		}
	}

	[Fact]
	public void MissionTimeOutFailsWithoutStars()
	{
		using (var game = Round(1, 1))
		{
			// The clock is run out before the mission is started; the end window only appears
			// after StartButton.
			TakeTime(120);
			game.Run("wait 8");
			Assert.False(Active("MissionEnd"));
			string screen = game.Run("tap StartButton", "wait 1", "show");
			Assert.Contains("[audio] MissionFail", screen);
			Assert.Contains("MissionEnd/Title: Mission\\nFailed", screen);
			// A failed mission shows no stars, no game-over box, saves 0 stars and keeps mission 2
			// locked.
			Assert.DoesNotContain("Star:", screen);
			Assert.False(Active("GameOverBox"));
			Assert.Equal(0, C.GetStars(1));
			Assert.False(C.IsMissionUnlocked(2));
		}
	}
}
