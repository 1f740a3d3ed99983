/*
 * Drives a booted game through scripted commands and checks the path from the boot scene to the
 * main menu: the boot scene hands over to the menu while service objects survive, the menu shows
 * energy, rank and free-or-pro buttons, and its windows and store prompts open once and close on
 * cancel. Each test builds a Game inside a using block so it is disposed at the end. It passes
 * command strings such as wait, tap, load and show to Run, then searches the returned text or
 * queries scene objects directly.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void BootSceneOpensMainMenuAndKeepsServices()
	{
		using (var game = new Game())
		{
			// Before any wait the boot scene is still loaded, and a tenth of a second of simulated
			// time is enough for the switch to the menu.
			Assert.Equal("FirstScene", Application.loadedLevelName);
			game.Run("wait 0.1");
			Assert.Equal("MainMenuScene", Application.loadedLevelName);
			// These four objects must still exist after the scene change, while the boot scene's
			// own root object must be gone.
			Assert.NotNull(GameObject.Find("Controller"));
			Assert.NotNull(GameObject.Find("AdManager"));
			Assert.NotNull(GameObject.Find("KTGameCenter"));
			Assert.NotNull(GameObject.Find("ShareController"));
			Assert.Null(GameObject.Find("FirstScene"));
		}
	}

	[Fact]
	public void MainMenuShowsFreeBuildEnergyAndRank()
	{
		using (var game = new Game())
		{
			string screen = game.Run("wait 1", "show");
			Assert.Contains("World Rank: 0", screen);
			// A fresh start has all eight energy segments green.
			for (int i = 1; i <= 8; i++) Assert.Contains("EnergyGroup/Energy" + i + ": GreenBar", screen);
			Assert.Contains("GoProButton/Sprite", screen);
			Assert.DoesNotContain("RateButton/Sprite", screen);
			Assert.True(Controller.SharedController().source.enabled);
			Assert.True(Controller.SharedController().listener.enabled);
			Assert.Contains("[audio] MenuMusic", game.Output);
			// Menu music plays on the menu but is absent from the gameplay scene's output, and
			// reloading the menu starts it again.
			Assert.DoesNotContain("MenuMusic", game.Run("load GamePlayScene1", "wait 1"));
			Assert.Contains("[audio] MenuMusic", game.Run("load MainMenuScene", "wait 0.1"));
		}
	}

	[Fact]
	public void LowEnergyTurnsTheBarRedAndHidesSegments()
	{
		using (var game = new Game())
		{
			game.Run("wait 1");
			// Five decrements from eight full segments leave three, so the third shows red and the
			// fourth and higher are not listed. UpdateEnergy is called directly so the menu
			// redraws before show.
			for (int i = 0; i < 5; i++) Controller.SharedController().DecreaseEnergy();
			GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateEnergy();
			string screen = game.Run("show");
			Assert.Contains("Energy3: RedBar", screen);
			Assert.DoesNotContain("Energy4:", screen);
		}
	}

	[Fact]
	public void GoProYesOpensTheProStorePageAndNoCloses()
	{
		using (var game = new Game())
		{
			game.Run("wait 1", "tap GoProButton", "wait 0.2");
			// Assert.True and Assert.False on a GameObject use Unity's implicit bool conversion,
			// which is false for a missing or destroyed object.
			Assert.True(GameObject.Find("GoProWindow"));
			game.Run("tap NoButton");
			Assert.False(GameObject.Find("GoProWindow"));
			// On the default platform, Yes opens the pro build's store page and also closes the
			// window.
			string output = game.Run("tap GoProButton", "wait 0.2", "tap YesButton");
			Assert.Contains("[url] market://details?id=com.dinorampage.pro", output);
			Assert.False(GameObject.Find("GoProWindow"));
		}
	}

	[Fact]
	public void GoProYesOnIPhoneOpensTheITunesAddress()
	{
		// Building the Game for the iPhone platform makes Yes open the store address matched below
		// instead of the market link.
		using (var game = new Game(RuntimePlatform.IPhonePlayer))
		{
			string output = game.Run("wait 1", "tap GoProButton", "wait 0.2", "tap YesButton");
			Assert.Matches(@"\[url\] https://itunes\.apple\.com/us/app/[a-z-]+/id900000002\?ls=1&mt=8", output);
		}
	}

	[Fact]
	public void EnergyButtonOpensOneWindowThatCancelCloses()
	{
		using (var game = new Game())
		{
			// A second tap on the same button must not stack a second window tagged Window.
			string screen = game.Run("wait 1", "tap EnergyButton1", "tap EnergyButton1", "show");
			Assert.Contains("Title: Energy", screen);
			Assert.Contains("Message: Energy is full.", screen);
			Assert.Single(GameObject.FindGameObjectsWithTag("Window"));
			game.Run("tap CancelButton");
			Assert.Null(GameObject.FindWithTag("Window"));
		}
	}

	[Fact]
	public void RateButtonInProBuildOpensOneReviewWindow()
	{
		using (var game = new Game())
		{
			game.Run("wait 1");
			// The pro flag is set after boot, and the menu scene is reloaded so the menu shows the
			// rate button instead of go-pro.
			Controller.SharedController().isProVersion = true;
			string screen = game.Run("load MainMenuScene", "wait 0.1", "show");
			Assert.Contains("RateButton/Sprite", screen);
			Assert.DoesNotContain("GoProButton/Sprite", screen);
			screen = game.Run("tap RateButton", "tap RateButton", "show");
			Assert.Contains("Title: Review", screen);
			// The doubled backslash matches a literal backslash followed by n in the label text,
			// not a line break.
			Assert.Contains("Message: Would you like\\n to review our app?", screen);
			Assert.Single(GameObject.FindGameObjectsWithTag("Window"));
			game.Run("tap CancelButton");
			Assert.Null(GameObject.FindWithTag("Window"));
			// InAppButton in the review window opens the free build's store page and closes the
			// window.
			string output = game.Run("tap RateButton", "tap InAppButton");
			Assert.Contains("[url] market://details?id=com.dinorampage.free", output);
			Assert.Null(GameObject.FindWithTag("Window"));
		}
	}
}
