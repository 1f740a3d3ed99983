/*
 * Drives the menu scenes through the Game helper's typed commands (tap, wait, load, show) and
 * checks the loaded scene, which objects are active, the printed window texts and the values the
 * shared Controller keeps. Each test builds a fresh Game, which deletes the saved prefs unless
 * keepPrefs is set, so saved state only carries from one Game block to the next when the second
 * asks for it. Most tests first wait half a second so the first scene has started before any tap.
 * Level gates, energy and mission unlocks are read straight from Controller between commands, and
 * TimePasses rewinds the saved energy clock so refills can be checked without waiting.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Looked up on each use, so it always reads the Controller of the Game that is currently
	/// running.
	/// </summary>
	static Controller C { get { return Controller.SharedController(); } }
	static string Scene { get { return Application.loadedLevelName; } }
	/// <summary>
	/// GameObject.Find only returns active objects, and the object-to-bool conversion makes a
	/// missing or inactive object false.
	/// </summary>
	static bool Active(string path) { return GameObject.Find(path); }

	/// <summary>Moves the saved energy clock back, as if that many real seconds had passed.</summary>
	static void TimePasses(int seconds)
	{
		BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance;
		// The field holds the name of the prefs key, not the time; it is read from the live
		// Controller so the test uses the same key the game does.
		string key = (string)typeof(Controller).GetField("lastTimeKey", flags).GetValue(C);
		// Current Unix time in whole seconds; the value saved below is that minus the given
		// seconds, so TimePasses(100) stores a stamp 100 s in the past and the next energy update
		// counts that gap.
		int now = (int)DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
		typeof(Controller).GetMethod("SaveValue", flags).Invoke(C, new object[] { key, now - seconds });
	}

	[Fact]
	public void NavigationFollowsTapHandler()
	{
		using (var game = new Game())
		{
			game.Run("wait 0.5");
			// Pairs of button to tap and scene expected after it, walked two at a time.
			// MapSelectScene's Scene1Button leads to MissionSelectScene here because it was
			// entered through MissionsButton; entered through MapsButton it starts GamePlayScene1
			// instead.
			string[] steps = { "PlayButton", "SelectModeScene", "MapsButton", "MapSelectScene", "BackButton", "SelectModeScene",
				"MissionsButton", "MapSelectScene", "Scene1Button", "MissionSelectScene", "BackButton", "MapSelectScene",
				"BackButton", "SelectModeScene", "BackButton", "MainMenuScene", "ProfileButton", "ProfileScene", "BackButton", "MainMenuScene" };
			for (int i = 0; i < steps.Length; i += 2)
			{
				game.Run("tap " + steps[i]);
				Assert.Equal(steps[i + 1], Scene);
			}
		}
	}

	[Fact]
	public void MapsSceneHidesLockButtonsOnAndroidAndTreesStartsMissionOne()
	{
		using (var game = new Game())
		{
			game.Run("wait 0.5", "load MapsScene", "wait 0.1");
			// Android hides the lock buttons; the IPhonePlayer run below shows them.
			Assert.False(Active("LockButtons"));
			// BackButton2 leaves the player on MapsScene, while TreesButton opens the third game
			// scene as mission 1.
			game.Run("tap BackButton2");
			Assert.Equal("MapsScene", Scene);
			game.Run("tap TreesButton");
			Assert.Equal("GamePlayScene3", Scene);
			Assert.Equal(1, C.missionNumber);
		}
		using (var game = new Game(RuntimePlatform.IPhonePlayer))
		{
			game.Run("wait 0.5", "load MapsScene", "wait 0.1");
			Assert.True(Active("LockButtons"));
		}
	}

	[Fact]
	public void TapsAreIgnoredWhileALoadingGroupOrWindowIsUp()
	{
		using (var game = new Game())
		{
			game.Run("wait 0.5");
			// OnClick is sent directly instead of through tap, so the second click arrives while
			// the loading group, parented under CenterAnchor, is still up.
			GameObject.Find("ProfileButton").SendMessage("OnClick");
			Assert.Equal("CenterAnchor", GameObject.FindWithTag("LoadingGroup").transform.parent.name);
			GameObject.Find("PlayButton").SendMessage("OnClick");
			// The Play click made while loading was ignored, so after the short wait the Profile
			// load has won.
			game.Run("wait 0.02");
			Assert.Equal("ProfileScene", Scene);
			// EnergyButton1 opens a window; PlayButton tapped while it is open must not leave the
			// main menu.
			game.Run("tap BackButton", "tap EnergyButton1", "tap PlayButton");
			Assert.Equal("MainMenuScene", Scene);
		}
	}

	[Fact]
	public void DinoChoiceBelowLevelShowsTheDinoWindow()
	{
		using (var game = new Game())
		{
			game.Run("wait 0.5", "load SelectCharacterScene");
			// A fresh profile is level 1, below Raptor's level 50. The show output prints line
			// breaks as a backslash and n, hence the doubled backslashes.
			string screen = game.Run("tap Dino2Button", "show");
			Assert.Contains("Title: Dino", screen);
			Assert.Contains("Message: You need to reach level 50 or \\npurchase pro version to unlock\\nRaptor", screen);
			// Dino 1 has no gate: picking it moves on to SelectModeScene and stores dinoNumber 1.
			game.Run("tap CancelButton", "tap Dino1Button");
			Assert.Equal("SelectModeScene", Scene);
			Assert.Equal(1, C.dinoNumber);
			game.Run("load SelectCharacterScene", "tap BackButton");
			Assert.Equal("MainMenuScene", Scene);
		}
	}

	[Fact]
	public void DinoLocksOpenAtTheirLevels()
	{
		using (var game = new Game())
		{
			game.Run("wait 0.5", "load SelectCharacterScene");
			// 49000 total score passes Dino 2's level 50 gate but not Dino 3's level 100 gate, as
			// the assertions below check.
			C.SetTotalScore(49000);
			string screen = game.Run("tap Dino3Button", "show");
			Assert.Contains("You need to reach level 100 or \\npurchase pro version to unlock\\nDilophosaurus", screen);
			game.Run("tap CancelButton", "tap Dino2Button");
			Assert.Equal("SelectModeScene", Scene);
			Assert.Equal(2, C.dinoNumber);
			// A locked pick leaves the earlier choice of 2 in place.
			game.Run("load SelectCharacterScene", "tap Dino3Button");
			Assert.Equal(2, C.dinoNumber);
		}
	}

	[Fact]
	public void MapSelectLocksMapsAboveTheLevelAndSpendsEnergyOnPlay()
	{
		using (var game = new Game())
		{
			// At level 1 maps 2 and 4 show lock icons and map 2 asks for level 5.
			game.Run("wait 0.5", "tap PlayButton", "tap MapsButton", "wait 0.1");
			string screen = game.Run("tap Scene2Button", "show");
			Assert.Contains("lock2: Lock", screen);
			Assert.Contains("lock4: Lock", screen);
			Assert.Contains("Title: Level", screen);
			Assert.Contains("Message: You must get to level 5\\nto enter Farm", screen);
			game.Run("tap CancelButton", "tap Scene1Button");
			Assert.Equal("GamePlayScene1", Scene);
			// Starting a map spends one of the 8 energy.
			Assert.Equal(7, C.GetEnergyCount());
		}
	}

	[Fact]
	public void UnlockBranchesFollowTheLevelInFreePlayAndMissions()
	{
		using (var game = new Game())
		{
			game.Run("wait 0.5");
			// 9000 total score opens maps 2 and 3 but leaves map 4 behind its level 15 gate.
			C.SetTotalScore(9000);
			string screen = game.Run("tap PlayButton", "tap MapsButton", "wait 0.1", "tap Scene4Button", "show");
			Assert.DoesNotContain("lock2", screen);
			Assert.DoesNotContain("lock3", screen);
			Assert.Contains("lock4", screen);
			Assert.Contains("You must get to level 15\\nto enter Desert", screen);
			game.Run("tap CancelButton", "tap Scene3Button");
			Assert.Equal("GamePlayScene3", Scene);
			Assert.Equal(7, C.GetEnergyCount());

			// In mission mode the same gate applies, but choosing map 3 only opens its mission
			// list, sets envNumber and spends no energy, which stays at the 7 left by the
			// free-play start.
			screen = game.Run("load SelectModeScene", "tap MissionsButton", "tap Scene4Button", "show");
			Assert.Contains("You must get to level 15\\nto enter Desert", screen);
			game.Run("tap CancelButton", "tap Scene3Button");
			Assert.Equal("MissionSelectScene", Scene);
			Assert.Equal(3, C.envNumber);
			Assert.Equal(7, C.GetEnergyCount());
		}
	}

	[Fact]
	public void MissionSelectOpensOnlyUnlockedMissions()
	{
		using (var game = new Game())
		{
			// Fresh prefs open only mission 1: no lock, Frame3 shown and no stars.
			game.Run("wait 0.5", "tap PlayButton", "tap MissionsButton", "tap Scene1Button", "wait 0.1");
			Assert.False(Active("Missions/MissionButton1/Lock"));
			Assert.True(Active("Missions/MissionButton1/Frame3"));
			Assert.False(Active("Missions/MissionButton1/Star1"));
			for (int i = 2; i <= 12; i++)
			{
				Assert.True(Active("Missions/MissionButton" + i + "/Lock"));
				Assert.False(Active("Missions/MissionButton" + i + "/Frame1"));
			}
			// A locked mission tap keeps the scene and the 8 energy; the open one starts the game
			// and spends one.
			game.Run("tap MissionButton2");
			Assert.Equal("MissionSelectScene", Scene);
			Assert.Equal(8, C.GetEnergyCount());
			game.Run("tap MissionButton1");
			Assert.Equal("GamePlayScene1", Scene);
			Assert.Equal(1, C.missionNumber);
			Assert.Equal(7, C.GetEnergyCount());
		}
	}

	[Fact]
	public void MissionUnlocksAndStarsAreSaved()
	{
		using (var game = new Game())
		{
			game.Run("wait 0.5");
			C.envNumber = 1;
			C.missionNumber = 2;
			C.UnlockMission(2);
			// Stars for mission 2 are set to 2 and then 1; the second Game still shows Star2
			// without Star3, so the lower later value does not replace the earlier one.
			C.SetStars(2);
			C.SetStars(1);
			// Button 12 shows as unlocked with Star3 after this call, while button 3 stays locked.
			C.UnlockMission(13);
		}
		using (var game = new Game(keepPrefs: true))
		{
			game.Run("wait 0.5", "tap PlayButton", "tap MissionsButton", "tap Scene1Button", "wait 0.1");
			Assert.False(Active("Missions/MissionButton2/Lock"));
			Assert.True(Active("Missions/MissionButton2/Star2"));
			Assert.False(Active("Missions/MissionButton2/Star3"));
			Assert.True(Active("Missions/MissionButton2/Frame3"));
			Assert.True(Active("Missions/MissionButton3/Lock"));
			Assert.False(Active("Missions/MissionButton12/Lock"));
			Assert.True(Active("Missions/MissionButton12/Star3"));
		}
	}

	[Fact]
	public void EnergyIsSpentSavedAndCountsDown()
	{
		// Starting a map spends one energy, which the second Game must read back from the saved
		// prefs.
		using (var game = new Game())
			game.Run("wait 0.5", "tap PlayButton", "tap MapsButton", "tap Scene1Button");
		using (var game = new Game(keepPrefs: true))
		{
			string screen = game.Run("wait 0.5", "show");
			Assert.Contains("Energy7: GreenBar", screen);
			Assert.DoesNotContain("Energy8:", screen);
			game.Run("tap PlayButton", "tap MapsButton", "tap EnergyButton2");
			// The clock is rewound after the energy window opens, and the short wait lets the
			// window's text pick up the new gap.
			TimePasses(100);
			screen = game.Run("wait 0.02", "show");
			Assert.Contains("Message: You have 7 energy.\\n Energy will recharge\\n in 3 minutes\\n and", screen);
		}
	}

	[Fact]
	public void EnergyComesBackOverTimeUpToEight()
	{
		using (var game = new Game())
		{
			game.Run("wait 0.5");
			// Energy goes from 8 to 5; two refill periods plus 10 s bring it back to 7.
			for (int i = 0; i < 3; i++) C.DecreaseEnergy();
			TimePasses(2 * C.refillTime + 10);
			string screen = game.Run("wait 0.02", "show");
			Assert.Contains("Energy7: GreenBar", screen);
			Assert.DoesNotContain("Energy8:", screen);
			// Twenty more periods would give far more than 8, but the count stops at 8.
			TimePasses(20 * C.refillTime);
			screen = game.Run("wait 0.02", "show");
			Assert.Contains("Energy8: GreenBar", screen);
			Assert.Equal(8, C.GetEnergyCount());
			for (int i = 0; i < 3; i++) C.DecreaseEnergy();
			TimePasses(2 * C.refillTime + 10);
			// Same gap as above counted by calling UpdateEnergy directly, without a frame in
			// between.
			C.UpdateEnergy();
			Assert.Equal(7, C.GetEnergyCount());
		}
	}

	[Fact]
	public void NoGameStartsAtZeroEnergy()
	{
		using (var game = new Game())
		{
			game.Run("wait 0.5", "tap PlayButton", "tap MapsButton");
			// DecreaseEnergy returns true for each of the 8 units and false once the count is 0,
			// leaving it at 0.
			for (int i = 0; i < 8; i++) Assert.True(C.DecreaseEnergy());
			Assert.False(C.DecreaseEnergy());
			Assert.Equal(0, C.GetEnergyCount());
			// At zero energy neither the map tap nor the mission tap starts a game; each shows the
			// Energy window.
			string screen = game.Run("tap Scene1Button", "show");
			Assert.Equal("MapSelectScene", Scene);
			Assert.Contains("Title: Energy", screen);
			Assert.Contains("Message: Your Dinosaur is tired! Please\\nwait while the Dinosaur\\nrecharges", screen);
			screen = game.Run("load SelectModeScene", "tap MissionsButton", "tap Scene1Button", "tap MissionButton1", "show");
			Assert.Equal("MissionSelectScene", Scene);
			Assert.Contains("Your Dinosaur is tired!", screen);
		}
	}

	[Fact]
	public void ProfileShowsTotalsAndPlaysTheAnimations()
	{
		using (var game = new Game())
		{
			game.Run("wait 0.5");
			// 999 is still level 1; the next test shows 1000 reaching level 2.
			C.SetTotalScore(999);
			string screen = game.Run("tap ProfileButton", "wait 0.1", "show");
			Assert.Contains("Total Kills: 0", screen);
			Assert.Contains("Total Score: 999", screen);
			Assert.Contains("High Score: 0", screen);
			Assert.Contains("TotalScoreRank: World Rank: 0", screen);
			Assert.Contains("Your Dinosaur is Level: 1", screen);
			Animation model = GameObject.Find("Model").animation;
			Assert.Contains("[audio] Bite", game.Run("tap Anim1Button"));
			Assert.True(model.IsPlaying("biteFloor"));
			// The half-second wait lets the bite animation finish before the next button is taken.
			Assert.Contains("[audio] Death", game.Run("wait 0.5", "tap Anim4Button"));
			game.Run("wait 1");
			Assert.True(model.IsPlaying("death"));
			// About 2.2 s after the tap the death animation has given way to idleFloor.
			game.Run("wait 1.2");
			Assert.True(model.IsPlaying("idleFloor"));
		}
	}

	[Fact]
	public void LevelGrowsWithTotalScore()
	{
		using (var game = new Game())
		{
			game.Run("wait 0.5");
			C.SetTotalScore(1000);
			// ProfileScene is reloaded each time so the level label is rebuilt from the new total.
			Assert.Contains("Level: 2", game.Run("load ProfileScene", "wait 0.1", "show"));
			C.SetTotalScore(1500);
			Assert.Contains("Level: 3", game.Run("load ProfileScene", "wait 0.1", "show"));
		}
	}

	[Fact]
	public void RiderToggleSavesItsValue()
	{
		using (var game = new Game())
		{
			// The first tap turns the rider value on and logs it; the second turns it off again.
			Assert.Contains("[log] value= True", game.Run("wait 0.5", "tap RiderToggle"));
			Assert.True(C.GetRiderValue());
			game.Run("tap RiderToggle");
			Assert.False(C.GetRiderValue());
		}
	}
}
