/*
 * Shows a modal message window whose text and buttons depend on the WindowType given to Init, and
 * removes itself when either button is pressed. Init fills in the labels and, if the result screen
 * is open, hides any visible stars and records which ones it hid. Update keeps the energy
 * countdown live for the energy type only. CancelPressed and InAppPressed both restore the hidden
 * stars before destroying the window, and InAppPressed also opens the store review page or
 * requests a video ad, depending on the type and the object's name.
 */
using UnityEngine;

public class Window : MonoBehaviour {
	
	/// <summary>
	/// Chooses the title, message and button layout in Init; kEnergy is the only type that Update
	/// refreshes every frame.
	/// </summary>
	public enum WindowType
	{
		kEnergy,
		kLessEnergy,
		kLowLevel,
		kVideoAd,
		kNoAd,
		kReview,
		kLowDinoLevel
	}
	
	public UILabel
	titleLabel;
	
	public UILabel
	messageLabel;
	
	public UIButton
	inAppButton;
	
	public UIButton
	cancelButton;
	
	/// <summary>
	/// Set by Init; Update and InAppPressed branch on it.
	/// </summary>
	private WindowType
	windowType;
	
	/// <summary>
	/// These flags record which result-screen stars Init hid, so DisplayStars brings back exactly
	/// those; they start false, so a star that was not visible is never shown.
	/// </summary>
	private bool
	leftStarShowing;
	
	private bool
	rightStarShowing;
	
	private bool
	centerStarShowing;
	
	
	void Start()
	{
		// Both buttons get their child sprites moved to the other atlas before they are drawn.
		ChangeSprite(inAppButton.transform);
		ChangeSprite(cancelButton.transform);	
	}
	
	void ChangeSprite(Transform changeTransform)
	{
		// Every sprite on this transform or its children that uses the atlas named "Mobile Cartoon
		// Rock" is pointed at the loaded atlas; sprites on any other atlas are left alone.
		UISprite[] sprite = changeTransform.GetComponentsInChildren<UISprite>();
		UIAtlas atlas = (Resources.Load("Mobile Cartoon Soil", typeof(UIAtlas)) as UIAtlas);
		foreach(UISprite spr in sprite)
		{
			if(spr.atlas.name.Equals("Mobile Cartoon Rock"))
			{
				spr.atlas = atlas;
			}
		}
	}
	
	void Update () {
		
		// Remaining seconds are refillTime minus the elapsed difference, recomputed every frame so
		// the countdown ticks down.
		if(windowType == WindowType.kEnergy)
		{
			int refillTime = Controller.SharedController().refillTime - Controller.SharedController().GetTimeDiff();
			int energyCount = Controller.SharedController().GetEnergyCount();
			// Below 8 energy the countdown is shown; for example, 125 seconds left gives 125 / 60
			// = 2 minutes and 125 % 60 = 5 seconds.
			if (energyCount < 8)
			{
				int minutes = refillTime / 60;
				int seconds = refillTime % 60;
				messageLabel.text = "You have " + energyCount + " energy.\n Energy will recharge\n in " + minutes + " minutes\n and " + seconds + " seconds.";
			}
			else
			{
				messageLabel.text = "Energy is full.";
			}
		}
	}

	public void Init(WindowType type)
	{
		// The type is stored before anything else, because Update and InAppPressed read it later.
		windowType = type;
		switch (type)
		{
			case WindowType.kEnergy:
				SetupForEnergy();
				break;
			
			case WindowType.kLessEnergy:
				titleLabel.text = "Energy";
				string characterName = Controller.SharedController().characterName;
				messageLabel.text = "Your " + characterName + " is tired! Please\nwait while the " + characterName + "\nrecharges";
				inAppButton.gameObject.SetActive(false);
				break;
			
			case WindowType.kReview:
				titleLabel.text = "Review";
				messageLabel.text = "Would you like\n to review our app?";
				
				UIImageButton inAppButtonUIImageButton = inAppButton.gameObject.GetComponent<UIImageButton>();
				inAppButtonUIImageButton.normalSprite = "Buttons_Accept";
				inAppButtonUIImageButton.hoverSprite = "Buttons_Accept";
				inAppButtonUIImageButton.disabledSprite = "Buttons_Accept";
				inAppButtonUIImageButton.pressedSprite = "Buttons_Accept";
				
				inAppButton.GetComponentInChildren<UISprite>().spriteName = "Buttons_Accept";
				inAppButton.gameObject.SetActive(true);
				// The review and video-ad layouts show both buttons side by side, with accept at x
				// 75 and cancel at x -75, keeping their y and z.
				inAppButton.transform.localPosition = new Vector3(75,inAppButton.transform.localPosition.y,inAppButton.transform.localPosition.z);
				cancelButton.transform.localPosition = new Vector3(-75,cancelButton.transform.localPosition.y,cancelButton.transform.localPosition.z);
				break;
			
			case WindowType.kLowLevel:
				titleLabel.text = "Level";
				int envNum = Controller.SharedController().envNumber;
				int level = 0;
				string map = string.Empty;
				
				// Environments 3 to 6 come from the else-if chain and 2 is tested separately; any
				// other number leaves level 0 and an empty map name in the message.
				if(envNum == 6)
				{
					map = Controller.SharedController().map6Name;
					level = Controller.SharedController().scene6UnlockLevel;						
				}
				else if(envNum == 5)
				{
					map = Controller.SharedController().map5Name;
					level = Controller.SharedController().scene5UnlockLevel;		
				}
				else if(envNum == 4)
				{
					map = Controller.SharedController().map4Name;
					level = Controller.SharedController().scene4UnlockLevel;	
				}
				else if(envNum == 3)
				{
					map = Controller.SharedController().map3Name;
					level = Controller.SharedController().scene3UnlockLevel;	
				}
				
				if(envNum == 2)
				{
					map = Controller.SharedController().map2Name;
					level = Controller.SharedController().scene2UnlockLevel;	
				}
				
				messageLabel.text = "You must get to level " + level + "\nto enter " + map;
				inAppButton.gameObject.SetActive(false);
				break;
			
			case WindowType.kVideoAd:
				titleLabel.text = "Energy";
				messageLabel.text = "Would you like to\n watch a video\n to earn an extra energy?";
				inAppButton.gameObject.SetActive(true);
				inAppButton.transform.localPosition = new Vector3(75,inAppButton.transform.localPosition.y,inAppButton.transform.localPosition.z);
				cancelButton.transform.localPosition = new Vector3(-75,cancelButton.transform.localPosition.y,cancelButton.transform.localPosition.z);
				break;
			
			case WindowType.kNoAd:
				titleLabel.text = "Ad";
				messageLabel.text = "Unable to load Ad.\nTry again Later.";
				inAppButton.gameObject.SetActive(false);
				break;
			
			case WindowType.kLowDinoLevel:
			{
				titleLabel.text = "Dino";
				int dinoType = Controller.SharedController().dinoNumber;
				int dinoLevel = 0;
				string dinoName = string.Empty;
				
				// Only types 2 and 3 have a name and a required level; any other value gives level
				// 0 and an empty name.
				if(dinoType == 2)
				{
					dinoName = "Raptor";
					dinoLevel = 50;
				}
				else if(dinoType == 3)
				{
					dinoName = "Dilophosaurus";
					dinoLevel = 100;
				}
				
				messageLabel.text = "You need to reach level " + dinoLevel + " or \npurchase pro version to unlock\n" + dinoName;
				inAppButton.gameObject.SetActive(false);
				break;
			}
		}
		// While the result window is open, each active star is hidden and its flag set, so
		// DisplayStars can put it back when this window closes.
		if(GameController.SharedController() && GameController.SharedController().missionEndWindow.gameObject.activeSelf)
		{
			//hide stars the stars when an error window is displayed
			if(GameController.SharedController().missionEndWindow.leftStar.activeSelf)
			{
				leftStarShowing = true;
				print("hide left star");
				GameController.SharedController().missionEndWindow.leftStar.SetActive(false);
			}
			
			if(GameController.SharedController().missionEndWindow.rightStar.activeSelf)
			{
				rightStarShowing = true;
				GameController.SharedController().missionEndWindow.rightStar.SetActive(false);
			}
			
			if(GameController.SharedController().missionEndWindow.middleStar.activeSelf)
			{
				centerStarShowing = true;
				GameController.SharedController().missionEndWindow.middleStar.SetActive(false);
			}	
		}
		
	}
	
	private void SetupForEnergy()
	{
		titleLabel.text = "Energy";
		int energyCount = Controller.SharedController().GetEnergyCount();
		
		// At 8 or more the window reports full energy; inAppButton is hidden in both branches.
		if (energyCount >= 8)
		{
			messageLabel.text = "Energy is full.";
			inAppButton.gameObject.SetActive(false);
		}
		else
		{
			int refillTime = Controller.SharedController().refillTime - Controller.SharedController().GetTimeDiff();
			int minutes = refillTime / 60;
			int seconds = refillTime % 60;
			messageLabel.text = "You have " + energyCount + " energy.\n Energy will recharge\n in " + minutes + " minutes\n and " + seconds + " seconds.";
			inAppButton.gameObject.SetActive(false);
		}
	}
	
	public void CancelPressed()
	{
		//show stars, if stars were displayed before
		DisplayStars();
		Destroy(gameObject);
	}
	
	private void DisplayStars()
	{
		// Stars are restored only while the result window is still active, and each flag is
		// cleared after use, so a second call shows nothing again.
		if(GameController.SharedController() && GameController.SharedController().missionEndWindow.gameObject.activeSelf)
		{
			//reset the stars that were hidden earlier
			if(leftStarShowing)
			{
				leftStarShowing = false;
				GameController.SharedController().missionEndWindow.leftStar.SetActive(true);
			}
			
			if(rightStarShowing)
			{
				rightStarShowing = false;
				GameController.SharedController().missionEndWindow.rightStar.SetActive(true);
			}
			
			if(centerStarShowing)
			{
				centerStarShowing = false;
				GameController.SharedController().missionEndWindow.middleStar.SetActive(true);
			}	
		}		
	}
	
	public void InAppPressed()
	{
		//show stars, if stars were displayed before
		DisplayStars();
		print("transformName= " + transform.name);
		// The review window opens the platform's store page on Android or iPhone; on other
		// platforms it just closes.
		if(windowType == WindowType.kReview)
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				Application.OpenURL("market://details?id=" + Controller.androidPackageName);
			}else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				OpenRateURLiOS();
			}
			
			Destroy(gameObject);
			return;
		}
		
		// A window that is not a review window requests a video ad only when its object name
		// contains "Window2"; otherwise the button just closes it.
		if(transform.name.Contains("Window2"))
		{
			AdManager.SharedController().ShowChartboostVideo();
		}else
		{
		}
		
		Destroy(gameObject);
	}
	
	private void OpenRateURLiOS()
	{
		// iOS 7 or later gets the app-page address, and earlier versions get the older review-page
		// form; both build it from Controller.iosAppId.
		if(Controller.SharedController().iOSVersion >= 7)
		{
			Application.OpenURL("itms-apps://itunes.apple.com/app/id" + Controller.iosAppId);
		}else
		{
			Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + Controller.iosAppId);	
		}
	}
}
