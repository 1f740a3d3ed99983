/*
 * Handles taps on UI buttons by the button's GameObject name. OnClick switches on transform.name
 * and does one of four things: loads a scene, pauses or resumes, opens a platform leaderboard or
 * share sheet, or calls a gating helper. The gating helpers read and write the shared Controller
 * singleton (envNumber, dinoNumber, missionNumber, energy, level). When a map or character is
 * locked or energy runs out, they instantiate the Window prefab under CenterAnchor with a matching
 * WindowType. Start adds a press-scale effect and swaps one sprite atlas for another.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TapHandler : MonoBehaviour {
	
	private static Dictionary<string, int> dict;
	private static Dictionary<string, int> dict2;
	
	// Use this for initialization
	void Start () 
	{
		
		// Every button gets a UIButtonScale press effect unless it already has one; only the
		// object named EnergyButton2 is left without one.
		if(!gameObject.GetComponent<UIButtonScale>() && transform.name.Equals("EnergyButton2") == false)
			gameObject.AddComponent<UIButtonScale>();
		
		UISprite[] spriteArray = transform.GetComponentsInChildren<UISprite>();
		// Child sprites that use the atlas named Mobile Cartoon Rock are pointed at the Mobile
		// Cartoon Soil atlas loaded from Resources; sprites on other atlases keep theirs.
		UIAtlas atlas =  Resources.Load("Mobile Cartoon Soil", typeof(UIAtlas)) as UIAtlas;
		foreach (UISprite child in spriteArray)
		{
			if(child.atlas.name.Equals("Mobile Cartoon Rock"))
			{
				child.atlas = atlas;
			}
		}
	}
	
	void OnEnable()
	{
		StartCoroutine(RegisterForAlertView());
	}
	
	void OnDisable()
	{
	}
	
	IEnumerator RegisterForAlertView()
	{
		yield return new WaitForSeconds(0.5f);
	}
	
	
	void OpenRateURLiOS()
	{
		// The link format depends on the iOS version that Controller reports: 7 or higher opens
		// the app page, and older versions open the reviews page.
		if(Controller.SharedController().iOSVersion >= 7f)
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/id" + Controller.iosAppId);
		}
		else
		{
			Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + Controller.iosAppId);
		}
	}
	
	void OnClick()
	{
		// Taps are ignored while any object tagged LoadingGroup or Window exists, so buttons
		// behind an overlay or popup do nothing.
		if(GameObject.FindWithTag("LoadingGroup") || GameObject.FindWithTag("Window"))
		{
			return;
		}
		
		// Case labels must match the button GameObject's name exactly; there is no default, so a
		// renamed button just does nothing.
		switch(transform.name)
		{		
		case "MapsButton":
            // CheckForGamePlay reads isMissions later to decide whether a map tap starts play or
            // opens the mission list.
            Controller.SharedController().isMissions = false;
			Resources.UnloadUnusedAssets();
			Application.LoadLevel("MapSelectScene");
			break;
		
		case "MissionsButton":
            Controller.SharedController().isMissions = true;
			Resources.UnloadUnusedAssets();
			Application.LoadLevel("MapSelectScene");
			break;
		
		case "BackButton":
			Resources.UnloadUnusedAssets();
			string levelName = string.Empty;
			// Each screen returns to its parent screen; only leaving ProfileScene or
			// SelectModeScene shows the loading overlay.
			switch(Application.loadedLevelName)
			{
				case "ProfileScene":
					CreateLoadingGroup();
					levelName = "MainMenuScene";
					break;
				
				case "SelectModeScene":
					CreateLoadingGroup();
					levelName = "MainMenuScene";
					break;
				
				case "MapSelectScene":
					levelName = "SelectModeScene";
					break;
				
				case "MissionSelectScene":
					levelName = "MapSelectScene";
					break;
				case "SelectCharacterScene":
					levelName = "MainMenuScene";
					break;
			}
			Application.LoadLevelAsync(levelName);
			break;
		
		case "BackButton2":
			Resources.UnloadUnusedAssets();
			Application.LoadLevel("MapsScene");
			break;
		
		case "RestartButton":
			// Restarting is ignored while the in-game loading label is showing.
			if(GameController.SharedController().loadingLabel.gameObject.activeSelf)
				break;
			
			// A restart costs energy; if none can be spent, the low-energy popup opens and nothing
			// else happens.
			if(!Controller.SharedController().DecreaseEnergy())
			{
				LaunchLowEnergyWindow();
				return;
			}
			
			if(Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().isProVersion)
			{
				GameController.SharedController().CalculateAndSubmitScore();
			}
			
			// Pausing sets timeScale to 0, so it is set back to 1 before the current scene
			// reloads.
			Time.timeScale = 1;	
			AdManager.SharedController();
			CreateLoadingGroup();
			
			if(GameController.SharedController())
			{
				GameController.SharedController().CalculateAndSubmitScore();
			}
			
			Application.LoadLevelAsync(Application.loadedLevelName);
			break;
		case "LeaderboardButton":
			
			// On iOS this opens the Game Center leaderboard. On Android without isAmazon, it shows
			// Play Games leaderboards if signed in and otherwise only starts sign-in, so the first
			// tap may just sign in.
			if(Application.platform == RuntimePlatform.IPhonePlayer)
				KTGameCenter.SharedCenter().ShowLeaderboard(null);
			else if(Application.platform == RuntimePlatform.Android)
			{
				if(!Controller.SharedController().isAmazon)
				{
					if(PlayGameServices.isSignedIn())
						PlayGameServices.showLeaderboards();
					else
						PlayGameServices.authenticate();
				}
			}
			
			break;
			
		case "AchievementsButton":
			
			if(Application.platform == RuntimePlatform.IPhonePlayer)
				KTGameCenter.SharedCenter().ShowAchievements();
			else if(Application.platform == RuntimePlatform.Android)
			{
				if(!Controller.SharedController().isAmazon)
				{
					if(PlayGameServices.isSignedIn())
						PlayGameServices.showAchievements();
					else
						PlayGameServices.authenticate();
				}
			}
			
			break;
		case "RiderToggle":
			UIToggle toggle = gameObject.GetComponent<UIToggle>();
			print ("value= "+toggle.value);
			Controller.SharedController().SetRiderValue(toggle.value);
			break;
		
		case "TreesButton":
			
			// Sets mission 1 and hands environment 3 to Controller.StartGamePlay instead of going
			// through CheckForGamePlay.
			Controller.SharedController().missionNumber = 1;
			Controller.SharedController().StartGamePlay(3);
			
			break;
		
		case "MoreGamesButton":
			AdManager.SharedController().ShowChartboostMoreApps();
			break;
		
		case "EnergyButton1":
			LaunchEnergyWindow();
			break;
		case "EnergyButton2":
			LaunchEnergyWindow();
			break;
		
		case "PauseButton":
			// Pausing is refused during loading or once the game-over box is shown.
			if(GameController.SharedController().loadingLabel.gameObject.activeSelf
				|| GameController.SharedController().gameOverBox.activeSelf)
				return;
		
			// Only a running game pauses: time stops, AdManager.ShowChartboost is called, and the
			// pause panel appears. ResumeButton undoes this only when timeScale is 0.
			if(Time.timeScale == 1)
			{
				Time.timeScale = 0;
				
				AdManager.SharedController().ShowChartboost();
				
				GameController.SharedController().pausePanel.SetActive(true);
			}
			
		
			break;
		
		case "ResumeButton":
		
			if(Time.timeScale == 0)
			{
				Time.timeScale = 1;
				GameController.SharedController().pausePanel.SetActive(false);
			}
		
			break;
		
		case "GoProButton":
		
			GameObject.Find("MainMenu").GetComponent<MainMenuScript>().ShowProPopup();
			break;
		
		case "ProfileButton":
			
			CreateLoadingGroup();
			Resources.UnloadUnusedAssets();
			Application.LoadLevelAsync("ProfileScene");
			
			break;
			
		case "Anim1Button":
		
			GameObject.Find("Profile").GetComponent<ProfileScript>().Anim1Pressed();
			break;
		
		case "Anim2Button":
		
			GameObject.Find("Profile").GetComponent<ProfileScript>().Anim2Pressed();
			break;
			
		case "Anim3Button":
		
			GameObject.Find("Profile").GetComponent<ProfileScript>().Anim3Pressed();
			break;
			
		case "Anim4Button":
		
			GameObject.Find("Profile").GetComponent<ProfileScript>().Anim4Pressed();
			break;
			
		case "PlayButton":
			
		    CreateLoadingGroup();
			Resources.UnloadUnusedAssets();
			Application.LoadLevelAsync("SelectModeScene");
			
			break;
		
		case "Scene1Button":
			
			CheckForGamePlay(1);
			
			break;
		
		case "Scene3Button":
			
			CheckForGamePlay(3);
			
			break;
			
		case "Scene4Button":
			
			CheckForGamePlay(4);
			
			break;
		
		case "Scene2Button":
			
			CheckForGamePlay(2);
			
			break;
		case "Scene5Button":
			
			CheckForGamePlay(5);
			break;
		
		case "Scene6Button":
			
			CheckForGamePlay(6);
			break;
		case "HomeButton":
			
			CreateLoadingGroup();
			
			// The score is submitted only if a GameController exists; timeScale is restored before
			// the main menu loads.
			if(GameController.SharedController())
			{
				GameController.SharedController().CalculateAndSubmitScore();
			}
			
			Time.timeScale = 1f;
			Resources.UnloadUnusedAssets();
			Application.LoadLevelAsync("MainMenuScene");
			
			break;
		
		case "MissionButton1":
			
			// Mission buttons pass 1 to 12; the scene played comes from the envNumber stored by
			// the last map tap.
			CheckForMission(1);
			
			break;
			
		case "MissionButton2":
			
			CheckForMission(2);
			
			break;
			
		case "MissionButton3":
			
			CheckForMission(3);
			
			break;
			
		case "MissionButton4":
			
			CheckForMission(4);
			
			break;
		
		case "MissionButton5":
			
			CheckForMission(5);
			
			break;
		
		case "MissionButton6":
			
			CheckForMission(6);
			
			break;
		
		case "MissionButton7":
			
			CheckForMission(7);
			
			break;
	
		case "MissionButton8":
			
			CheckForMission(8);
			
			break;
			
		case "MissionButton9":
			
			CheckForMission(9);
			
			break;
			
		case "MissionButton10":
			
			CheckForMission(10);
			
			break;
			
		case "MissionButton11":
			
			CheckForMission(11);
			
			break;
		
		case "MissionButton12":
			
			CheckForMission(12);
			
			break;
		
		case "RateButton":
			// The review popup opens only if no other Window is on screen.
			if(GameObject.FindWithTag("Window") == null)
			{
				CreateWindow(Window.WindowType.kReview);
			}
			break;
		case "Dino1Button":
			
			CheckForDino(1);
			break;
			
		case "Dino2Button":
			
			CheckForDino(2);
			
			break;
			
		case "Dino3Button":
			
			CheckForDino(3);
			
			break;
		case "ShareButton":
			Share();
			break;
		}
	
	}
	
	void Share()
	{
		// iOS shares the app store page through ShareController; other platforms use ShareBunch
		// with an Amazon or Play store link, chosen by isAmazon.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			ShareController.SharedController().ShowView("Snake Attack 3D https://itunes.apple.com/us/app/snake-attack-simulator/id" + Controller.iosAppId + "?ls=1&mt=8");
		}
		else
		{
			if(Controller.SharedController().isAmazon)
				ShareBunch.GetInstance().ShareText("Snake Attack 3D amzn://apps/android?p="+Controller.androidPackageName);
			else
				ShareBunch.GetInstance().ShareText("Snake Attack 3D market://details?id="+Controller.androidPackageName);
		}
	}
	
	void CheckForDino(int num)
	{
		// dinoNumber is set before the check and rolled back to the previous choice if the
		// character turns out to be locked.
		int chosen = Controller.SharedController().dinoNumber;
		Controller.SharedController().dinoNumber = num;
		
		// Character 1 needs no check and goes straight to mode selection.
		if(num == 1 )
		{
			Resources.UnloadUnusedAssets();
			Application.LoadLevelAsync("SelectModeScene");
			return;
		}
		if(Controller.SharedController())
		{
			bool isDinoLocked = true;
			int currentUserLevel = Controller.SharedController().GetLevel();
			
			// Character 2 unlocks at level 50 and character 3 at level 100, unless the pro version
			// is owned. For example, at level 75 character 2 opens but character 3 shows the
			// popup.
			if(num == 2)
			{
				if(currentUserLevel >= 50)
				{
					isDinoLocked = false;
				}
			}
			else if(num == 3)
			{
				if(currentUserLevel >= 100)
				{
					isDinoLocked = false;
				}
			}
			
			if(Controller.SharedController().isProVersion || !isDinoLocked)
			{
				Controller.SharedController().dinoNumber = num;
				Resources.UnloadUnusedAssets();
				Application.LoadLevelAsync("SelectModeScene");
			}
			else
			{
				LaunchLevelDinoWindow();
				Controller.SharedController().dinoNumber = chosen;
			}
		}
		else
			LaunchLevelDinoWindow();
	}
	
	void CreateLoadingGroup()
	{
		// The overlay is parented to the object tagged CenterAnchor, placed at its local origin
		// and scaled by 360.
		GameObject go = Instantiate(Resources.Load("LoadingGroup")) as GameObject;
		go.transform.parent = GameObject.FindWithTag("CenterAnchor").transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3(360, 360, 360);
	}
	
	void CheckForGamePlay(int number)
	{
        // envNumber is stored before the lock check; CheckForMission reads it to choose which
        // GamePlayScene to load.
        Controller.SharedController().envNumber = number;

        int currentUserLevel = Controller.SharedController().GetLevel();
		
		// Both branches apply the same lock rule and differ only in the result: normal mode
		// launches gameplay, and missions mode opens the mission list.
		if(!Controller.SharedController().isMissions)
		{
			// Pro unlocks every map. Otherwise map 1 is free, maps 2 to 6 need the player's level
			// to reach scene2UnlockLevel through scene6UnlockLevel, and any other number shows the
			// low-level popup.
			if(Controller.SharedController().isProVersion)
			{
				LaunchGamePlay(number);
			}
			else if(number == 2)
			{
				if(currentUserLevel >= Controller.SharedController().scene2UnlockLevel)
				{
					LaunchGamePlay(number);
				}
				else
				{
					LaunchLevelWindow();
				}
			}
			else if(number == 3)
			{
				if(currentUserLevel >= Controller.SharedController().scene3UnlockLevel)
				{
					LaunchGamePlay(number);
				}
				else
				{
					LaunchLevelWindow();
				}
			}
			else if(number == 4)
			{
				if(currentUserLevel >= Controller.SharedController().scene4UnlockLevel)
				{
					LaunchGamePlay(number);
				}
				else
				{
					LaunchLevelWindow();
				}
			}
			else if(number == 5)
			{
				if(currentUserLevel >= Controller.SharedController().scene5UnlockLevel)
				{
					LaunchGamePlay(number);
				}
				else
				{
					LaunchLevelWindow();
				}
			}
			else if(number == 6)
			{
				if(currentUserLevel >= Controller.SharedController().scene6UnlockLevel)
				{
					LaunchGamePlay(number);
				}
				else
				{
					LaunchLevelWindow();
				}
			}
			else if (number == 1)
				LaunchGamePlay(number);	
			else
				LaunchLevelWindow();
		}
		else
		{
			if(Controller.SharedController().isProVersion)
			{
				LaunchMissions();
			}
			else if(number == 2)
			{
				if(currentUserLevel >= Controller.SharedController().scene2UnlockLevel)
				{
					LaunchMissions();
				}
				else
				{
					LaunchLevelWindow();
				}
			}
			else if(number == 3)
			{
				if(currentUserLevel >= Controller.SharedController().scene3UnlockLevel)
				{
					LaunchMissions();
				}
				else
				{
					LaunchLevelWindow();
				}
			}
			else if(number == 4)
			{
				if(currentUserLevel >= Controller.SharedController().scene4UnlockLevel)
				{
					LaunchMissions();
				}
				else
				{
					LaunchLevelWindow();
				}
			}
			else if(number == 5)
			{
				if(currentUserLevel >= Controller.SharedController().scene5UnlockLevel)
				{
					LaunchMissions();
				}
				else
				{
					LaunchLevelWindow();
				}
			}
			else if(number == 6)
			{
				if(currentUserLevel >= Controller.SharedController().scene6UnlockLevel)
				{
					LaunchMissions();
				}
				else
				{
					LaunchLevelWindow();
				}
			}
			else if (number == 1)
				LaunchMissions();	
			else
				LaunchLevelWindow();
		}
        
	}
	
	void LaunchGamePlay(int number)
	{
		// Energy is spent before loading; the scene name is GamePlayScene plus the number, so 4
		// loads GamePlayScene4.
		if(Controller.SharedController().DecreaseEnergy())
		{
			CreateLoadingGroup();
			Resources.UnloadUnusedAssets();
			Application.LoadLevelAsync("GamePlayScene"+number);
		}
		else
		{
			LaunchLowEnergyWindow();	
		}
	}
	
	void LaunchMissions()
	{
		Resources.UnloadUnusedAssets();
		// Unlike gameplay, the mission list loads synchronously, with no overlay and no energy
		// cost.
		Application.LoadLevel("MissionSelectScene");
	}
	
	void LaunchEnergyWindow()
	{
		// Each Launch helper opens its popup only when no object tagged Window exists yet.
		if(GameObject.FindWithTag("Window") == null)
		{
			CreateWindow(Window.WindowType.kEnergy);
		}
	}
	
	void LaunchLevelWindow()
	{
		if(GameObject.FindWithTag("Window") == null)
		{
			CreateWindow(Window.WindowType.kLowLevel);	
		}
	}
	
	void LaunchLevelDinoWindow()
	{
		if(GameObject.FindWithTag("Window") == null)
		{
			CreateWindow(Window.WindowType.kLowDinoLevel);	
		}
	}
	
	void LaunchLowEnergyWindow()
	{
		if(GameObject.FindWithTag("Window") == null)
		{
			CreateWindow(Window.WindowType.kLessEnergy);	
		}
	}
	
	void CreateWindow(Window.WindowType type)
	{			
		// Init runs before parenting; the popup then sits at CenterAnchor's origin at 1.3 scale.
		GameObject go = Instantiate(Resources.Load("Window")) as GameObject;
		Window window = go.GetComponent<Window>();
		window.Init(type);
	    go.transform.parent = GameObject.FindWithTag("CenterAnchor").transform;
		go.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		go.transform.localPosition = Vector3.zero;
	}
	
	void CheckForMission(int missionNumber)
	{
		// Locked missions do nothing. Unlocked ones cost energy, then load GamePlayScene plus
		// envNumber; for example, envNumber 2 with mission 5 loads GamePlayScene2.
		if(Controller.SharedController().IsMissionUnlocked(missionNumber))
		{
			if(Controller.SharedController().DecreaseEnergy())
			{
				Controller.SharedController().missionNumber = missionNumber;
				CreateLoadingGroup();
				Resources.UnloadUnusedAssets();
				Application.LoadLevelAsync("GamePlayScene"+Controller.SharedController().envNumber);
			}
			else
			{
				LaunchLowEnergyWindow();	
			}
		}
	}
	
	void ShowLockAlert()
	{
		// Passes the one purchase button, the title, the message and the Ok label to KTAlertView.
		string[] buttons = {"Purchase Pro Version"};
		KTAlertView.sharedInstance.ShowAlertViewCS("Unlock Map", "You will need to purchase pro version to unlock this map.", "Ok", buttons, 10);
	}
}
