/*
 * Keeps one persistent object across scenes that holds store and leaderboard identifiers, progress
 * saved on the device, a time-based energy system, mission data and ad prompts. Awake picks the
 * pro or free identifiers and copies them into statics, then starts sign-in; OnEnable sets up
 * in-app products on iOS or subscribes to Google Play Games events elsewhere. Once sign-in
 * succeeds, the loadScoresSucceededEvent handler walks three leaderboards in turn (high score,
 * total kills, total score), reading the player's ranks and optionally adding local totals. Most
 * saved numbers go through SaveValue and GetValue. Energy is a count capped at 8 plus a stored
 * refill clock, and every energy method reads or moves that clock.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Controller : MonoBehaviour 
{
	/// <summary>
	/// The one live instance, returned by SharedController; Awake sets it on the first object and
	/// destroys any later copy.
	/// </summary>
	private static Controller sharedInstance;
	
	/// <summary>
	/// Set in the inspector; Awake also forces it on when isAmazon is set, and CheckVideo shows ads
	/// only when it is false.
	/// </summary>
	public bool isProVersion;
	public bool isAmazon;
	
	public AudioSource source;
	public AudioListener listener;
	
	#region Game Center
	/// <summary>
	/// These statics are filled by Awake from the instance's inspector fields, so other code can
	/// read them without a reference to the object.
	/// </summary>
	public static string highScoreId;
	public static string totalScoreId;
	public static string totalKillingsId;
	
	public static string energyRefillId;
	public static string iosAppId;
	
	public static string androidPackageName;
	
	public static int swarmLeaderboardId;
	
	[HideInInspector]
	public bool isMissions;
	[HideInInspector]
	public bool isDayMission;
	[HideInInspector]
	public int missionNumber;
	[HideInInspector]
	public int envNumber;
	
	[HideInInspector]
	public int dinoNumber;
	/// <summary>
	/// When true, the leaderboard chain adds killingsScore and totalScore to the player's posted
	/// values instead of only reading ranks; authenticationSucceededEvent clears it.
	/// </summary>
	[HideInInspector]
	public static bool shouldAdd;
	/// <summary>
	/// Kills to add to the kills leaderboard when shouldAdd is set, either on top of the posted
	/// value or posted alone.
	/// </summary>
	[HideInInspector]
	public static int killingsScore;
	/// <summary>
	/// Score to add to the total score leaderboard when shouldAdd is set, in the same way as
	/// killingsScore.
	/// </summary>
	[HideInInspector]
	public static int totalScore;
	
	/// <summary>
	/// The leaderboard whose scores are being loaded; loadScoresSucceededEvent uses it both to
	/// choose what to submit and to choose the next board.
	/// </summary>
	[HideInInspector]
	public static string currentLeaderboardId;
	/// <summary>
	/// Static, so the retry in authenticationFailedEvent happens at most once per run of the app,
	/// even if the object is recreated.
	/// </summary>
	private static bool isChecked;
	#endregion
	
	#region Inappurchases
	public string androidProPackageName;
	public string iosProAppleId;
	
	public string androidFreePackageName;
	public string iosFreeAppId;
	
	public string highScoreGCId = string.Empty;
	public string totalScoreGCId = string.Empty;
	public string totalKillsGCId = string.Empty;
	#endregion
	
	#region Android
	public string androidHighScore;
	public static string androidHighScoreKey = string.Empty;
	
	public string androidTotalScore;
	public static string androidTotalScoreKey = string.Empty;
	
	public string androidTotalKills;
	public static string androidTotalKillsKey = string.Empty;
	#endregion
	
	
	public string freeEnergyRefillId = string.Empty;
	public string proEnergyRefillId = string.Empty;
	
	public int scene2UnlockLevel;
	public int scene3UnlockLevel;
	public int scene4UnlockLevel;
	public int scene5UnlockLevel;
	public int scene6UnlockLevel;
	
	public string map1Name;
	public string map2Name;
	public string map3Name;
	public string map4Name;
	public string map5Name;
	public string map6Name;
	public string characterName;
	
	#region PlayerPrefs Keys
	/// <summary>
	/// PlayerPrefs key names. Values saved through SaveValue are stored under the key plus its
	/// hash, so the same key written with PlayerPrefs.SetInt lands in a different entry.
	/// </summary>
	private string gasTankKey = "2eldaskdas";
	
	private string horsesKey = "Hhalsdk";
	private string sheepKey = "Soqwekdlask";
	private string heartsKey = "Clawkdals";
	private string strawKey = "Stlkslkd";
	
	private string pumpkinsKey = "sadpop";
	private string cabbageKey = "aspdsaldaslk";
	private string hydrantKey = "zcxlk";
	
	private string streelightKey = "sa231op";
	private string cowsKey = "Ccklsadka";
	private string mailboxesKey = "Maskdas";
	private string coinsKey = "aslkdwqoeqlk";
	
	private string riderKey = "Rider";
	
	private string level2Key = "Lalsdkas2";
	private string level3Key = "213lkasldaskd";
	private string level4Key = "dxasldksaldsak";
	private string level5Key = "asdaskasldklklk";
	
	private string missionKey = "Mlksal!";

	private string totalKillsKey = "lkasldklkkl";
	private string totalScoreKey = "ssaldsdkalkd";
	private string highScoreKey = "hksakdaslk";

	private string lastTimeKey = "lTklqwkedaslklk";
	
	private string energyKey = "Eaksdsahdjhjh";

	private string rainMakerKey = "aksdjaskjdaskjwioeq";
	private string snowManKey = "sadlsaldsk";

	#endregion
	
	#region Tags
	/// <summary>
	/// Seconds needed to regain one unit of energy. It is used as a divisor in the energy methods
	/// whenever the elapsed time is larger than it, so it must be positive.
	/// </summary>
	public int refillTime;

	#endregion
	
	/// <summary>
	/// Points of total score per player level; GetLevel divides the total by this.
	/// </summary>
	public int levelChangeValue = 1000;
	
	private string[] achIds;
	
	
	
	#region Initialization
	
	/// <summary>
	/// Order matters here: the pro or free choice must come before the identifiers are copied.
	/// Destroy takes effect at the end of the frame, so a duplicate still runs the rest of this
	/// method and writes its own inspector values into the statics.
	/// </summary>
	void Awake()
	{		
		if (sharedInstance == null)
		{
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
		}
		
		else
		{
			Destroy(gameObject);
		}		
		
		// Resets the mission selection; missionNumber -1 matches no case in GetMissionCount or
		// GetMissionInfo, so both return 0 or empty until a mission is picked.
		isMissions = false;
		isDayMission = false;
		missionNumber = -1;
		
		if (isAmazon)
		{
			isProVersion = true;
		}
		
		if (isProVersion)
		{
			energyRefillId = proEnergyRefillId;
			
			iosAppId = iosProAppleId;
			androidPackageName = androidProPackageName;
		}
		else
		{
			energyRefillId = freeEnergyRefillId;
			
			iosAppId = iosFreeAppId;
			androidPackageName = androidFreePackageName;
		}
		
		highScoreId = highScoreGCId;
		totalScoreId = totalScoreGCId;
		totalKillingsId = totalKillsGCId;
		
		androidHighScoreKey = androidHighScore;
		androidTotalKillsKey = androidTotalKills;
		androidTotalScoreKey = androidTotalScore;
		
		// Sign-in is started after a short delay by the coroutine rather than here directly.
		StartCoroutine(Authenticate());

		Reset();
	}
	
	void Start()
	{
	}
	
	/// <summary>
	/// On iOS only the store setup runs. On other platforms the Google Play Games handlers are
	/// attached here and detached in OnDisable, so a disabled object gets no callbacks.
	/// </summary>
	void OnEnable()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			StartCoroutine(SetupInAppIds());
		}
		else
		{
			GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
			GPGManager.authenticationFailedEvent += authenticationFailedEvent;
			GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
			GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
			GPGManager.finishedSharingEvent += finishedSharingEvent;
			GPGManager.userSignedOutEvent += userSignedOutEvent;
			GPGManager.reloadDataForKeyFailedEvent += reloadDataForKeyFailedEvent;
			GPGManager.reloadDataForKeySucceededEvent += reloadDataForKeySucceededEvent;
			GPGManager.loadCloudDataForKeyFailedEvent += loadCloudDataForKeyFailedEvent;
			GPGManager.loadCloudDataForKeySucceededEvent += loadCloudDataForKeySucceededEvent;
			GPGManager.updateCloudDataForKeyFailedEvent += updateCloudDataForKeyFailedEvent;
			GPGManager.updateCloudDataForKeySucceededEvent += updateCloudDataForKeySucceededEvent;
			GPGManager.clearCloudDataForKeyFailedEvent += clearCloudDataForKeyFailedEvent;
			GPGManager.clearCloudDataForKeySucceededEvent += clearCloudDataForKeySucceededEvent;
			GPGManager.deleteCloudDataForKeyFailedEvent += deleteCloudDataForKeyFailedEvent;
			GPGManager.deleteCloudDataForKeySucceededEvent += deleteCloudDataForKeySucceededEvent;
			GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
			GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
			GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
			GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceededEvent;
			GPGManager.revealAchievementFailedEvent += revealAchievementFailedEvent;
			GPGManager.revealAchievementSucceededEvent += revealAchievementSucceededEvent;
			GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
			GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
			GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
			GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
		}
	}
	
	/// <summary>
	/// Detaches unconditionally; removing a handler that was never added from a C# event does
	/// nothing, so this is also fine on iOS.
	/// </summary>
	void OnDisable()
	{
		GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
		GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
		GPGManager.licenseCheckFailedEvent -= licenseCheckFailedEvent;
		GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
		GPGManager.finishedSharingEvent -= finishedSharingEvent;
		GPGManager.userSignedOutEvent -= userSignedOutEvent;
		GPGManager.reloadDataForKeyFailedEvent -= reloadDataForKeyFailedEvent;
		GPGManager.reloadDataForKeySucceededEvent -= reloadDataForKeySucceededEvent;
		GPGManager.loadCloudDataForKeyFailedEvent -= loadCloudDataForKeyFailedEvent;
		GPGManager.loadCloudDataForKeySucceededEvent -= loadCloudDataForKeySucceededEvent;
		GPGManager.updateCloudDataForKeyFailedEvent -= updateCloudDataForKeyFailedEvent;
		GPGManager.updateCloudDataForKeySucceededEvent -= updateCloudDataForKeySucceededEvent;
		GPGManager.clearCloudDataForKeyFailedEvent -= clearCloudDataForKeyFailedEvent;
		GPGManager.clearCloudDataForKeySucceededEvent -= clearCloudDataForKeySucceededEvent;
		GPGManager.deleteCloudDataForKeyFailedEvent -= deleteCloudDataForKeyFailedEvent;
		GPGManager.deleteCloudDataForKeySucceededEvent -= deleteCloudDataForKeySucceededEvent;
		GPGManager.unlockAchievementFailedEvent -= unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent -= unlockAchievementSucceededEvent;
		GPGManager.incrementAchievementFailedEvent -= incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent -= incrementAchievementSucceededEvent;
		GPGManager.revealAchievementFailedEvent -= revealAchievementFailedEvent;
		GPGManager.revealAchievementSucceededEvent -= revealAchievementSucceededEvent;
		GPGManager.submitScoreFailedEvent -= submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent -= submitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent -= loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent -= loadScoresSucceededEvent;
	}

	/// <summary>
	/// Waits 0.2 seconds before asking KTGameCenter to sign in.
	/// </summary>
	IEnumerator Authenticate()
	{
		yield return new WaitForSeconds(0.2f);
		
		KTGameCenter.SharedCenter().Authenticate();	
	}

	#endregion
	
	#region Gameplay
	
	/// <summary>
	/// After a one-second wait, registers the single energy refill product with its display name,
	/// then attaches the purchase and restore handlers.
	/// </summary>
	IEnumerator SetupInAppIds()
	{
		yield return new WaitForSeconds(1.0f);
		
		string[] inappIds = new string[]{energyRefillId};
		string[] names = new string[]{"Energy Refill"};
		
		KTInApp.SharedController().InitializeInApps(inappIds, names, false,false);
		
		KTInApp.SharedController().KTPurchaseSuccessful += PurchaseSuccessful;
		KTInApp.SharedController().KTPurchaseFailed += PurchaseFailed;
		KTInApp.SharedController().KTRestorePurchaseSuccessful += RestoreSuccessful;
		KTInApp.SharedController().KTRestorePurchaseFailed += RestoreFailed;
	}
	
	/// <summary>
	/// Starts the leaderboard chain at the high score board with shouldAdd cleared, so this pass
	/// only reads ranks. The chain is skipped when no high score board id is set or when isAmazon
	/// is on.
	/// </summary>
	private void authenticationSucceededEvent(string param)
	{
		Debug.Log("authenticationSucceededEvent: " + param);
		shouldAdd = false;
		currentLeaderboardId = androidHighScoreKey;
		if (!currentLeaderboardId.Equals(string.Empty) && !isAmazon)
			{
				PlayGameServices.loadScoresForLeaderboard( currentLeaderboardId , GPGLeaderboardTimeScope.GPG_LEADERBOARD_TIME_SPAN_ALL_TIME, false, false );	
			}
	}
	
	
	/// <summary>
	/// Retries sign-in once, and only when the error text is exactly "Unknown error"; isChecked
	/// blocks any further retry.
	/// </summary>
	void authenticationFailedEvent( string error ) 
	{
		Debug.Log( "authenticationFailedEvent: " + error );
		
		if (error.Equals("Unknown error") && !isChecked && !isAmazon)
		{
			isChecked = true;
			PlayGameServices.authenticate();
		}
	}
	
	
	void licenseCheckFailedEvent() 
	{
		Debug.Log( "licenseCheckFailedEvent" );
	}
	
	
	void profileImageLoadedAtPathEvent( string path ) 
	{
		Debug.Log( "profileImageLoadedAtPathEvent: " + path );
	}
	
	
	void finishedSharingEvent( string errorOrNull ) 
	{
		Debug.Log( "finishedSharingEvent. errorOrNull param: " + errorOrNull );
	}
	
	
	void userSignedOutEvent() 
	{
		Debug.Log( "userSignedOutEvent" );
	}
	
	
	void reloadDataForKeyFailedEvent( string error ) 
	{
		Debug.Log( "reloadDataForKeyFailedEvent: " + error );
	}
	
	
	void reloadDataForKeySucceededEvent( string param ) 
	{
		Debug.Log( "reloadDataForKeySucceededEvent: " + param );
	}
	
	
	void loadCloudDataForKeyFailedEvent( string error ) 
	{
		Debug.Log( "loadCloudDataForKeyFailedEvent: " + error );
	}
	
	
	void loadCloudDataForKeySucceededEvent( int key, string data ) 
	{
		Debug.Log( "loadCloudDataForKeySucceededEvent:" + data );
	}
	
	
	void updateCloudDataForKeyFailedEvent( string error ) 
	{
		Debug.Log( "updateCloudDataForKeyFailedEvent: " + error );
	}
	
	
	void updateCloudDataForKeySucceededEvent( int key, string data ) 
	{
		Debug.Log( "updateCloudDataForKeySucceededEvent: " + data );
	}
	
	
	void clearCloudDataForKeyFailedEvent( string error ) 
	{
		Debug.Log( "clearCloudDataForKeyFailedEvent: " + error );
	}
	
	
	void clearCloudDataForKeySucceededEvent( string param ) 
	{
		Debug.Log( "clearCloudDataForKeySucceededEvent: " + param );
	}
	
	
	void deleteCloudDataForKeyFailedEvent( string error ) 
	{
		Debug.Log( "deleteCloudDataForKeyFailedEvent: " + error );
	}
	
	
	void deleteCloudDataForKeySucceededEvent( string param ) 
	{
		Debug.Log( "deleteCloudDataForKeySucceededEvent: " + param );
	}
	
	
	void unlockAchievementFailedEvent( string achievementId, string error ) 
	{
		Debug.Log( "unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error );
	}
	
	
	void unlockAchievementSucceededEvent( string achievementId, bool newlyUnlocked ) 
	{
		Debug.Log( "unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked );
	}
	
	
	void incrementAchievementFailedEvent( string achievementId, string error ) 
	{
		Debug.Log( "incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error );
	}
	
	
	void incrementAchievementSucceededEvent( string achievementId, bool newlyUnlocked ) 
	{
		Debug.Log( "incrementAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked );
	}
	
	
	void revealAchievementFailedEvent( string achievementId, string error ) 
	{
		Debug.Log( "revealAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error );
	}
	
	
	void revealAchievementSucceededEvent( string achievementId ) 
	{
		Debug.Log( "revealAchievementSucceededEvent: " + achievementId );
	}
	
	
	void submitScoreFailedEvent( string leaderboardId, string error ) 
	{
		Debug.Log( "submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}
	
	
	void submitScoreSucceededEvent( string leaderboardId, Dictionary<string,object> scoreReport ) 
	{
		Debug.Log( "submitScoreSucceededEvent" );
		Prime31.Utils.logObject( scoreReport );
	}
	
	
	void loadScoresFailedEvent( string leaderboardId, string error ) 
	{
		Debug.Log( "loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error );
	}
	
	/// <summary>
	/// Handles one board of the chain and then requests the next one. It acts only on the first
	/// entry whose player id matches the local player: it stores that rank in KTGameCenter,
	/// refreshes the visible ranks, and when shouldAdd is set submits the posted value plus the
	/// local amount. Example: posted total 4000, local totalScore 300, so 4300 is submitted.
	/// </summary>
	void loadScoresSucceededEvent( List<GPGScore> scores )
	{
		Debug.Log("loadScoresSucceededEvent");
		Prime31.Utils.logObject(scores);

		// The Amazon build stops here, so neither submissions nor the next board request happen.
		if (isAmazon) return;

		if (scores.Count > 0)
		{
			bool hasCurrentPlayerScore = false;
			foreach (GPGScore score in scores)
			{
				// get the current player score
				if (score.playerId == PlayGameServices.getLocalPlayerInfo().playerId)
				{
					if (score.leaderboardId.Equals(androidTotalScoreKey))
					{
						// update score rank
						KTGameCenter.SharedCenter().totalScoreRank = (int)score.rank;
						if (shouldAdd)
						{
							// update score
							print ("submit killings add= " + killingsScore);
							PlayGameServices.submitScore(score.leaderboardId, (int)score.value + totalScore);	
						}
						
						UpdateRanksInScene();
					}
					else if (score.leaderboardId.Equals(androidTotalKillsKey))
					{
						// update player rank
						KTGameCenter.SharedCenter().killingsRank = (int)score.rank;
						if (shouldAdd)
						{
							// update score
							print ("submit total add= " + totalScore);
							PlayGameServices.submitScore(score.leaderboardId, (int)score.value + killingsScore);
						}
						
						UpdateRanksInScene();
					}
					else if (score.leaderboardId.Equals(androidHighScoreKey))
					{
						// update player rank
						KTGameCenter.SharedCenter().highScoreRank = (int)score.rank;
						
						UpdateRanksInScene();
					}
					
					// record that we got the current players score and break
					hasCurrentPlayerScore = true;
					break;
				}
			}
			
			// if the current player has no score posted in the leaderboard, post this users score
			if (!hasCurrentPlayerScore && shouldAdd)
			{
				if (currentLeaderboardId.Equals(androidTotalKillsKey))
				{
					print ("submit killings 2= " + killingsScore);
					PlayGameServices.submitScore(currentLeaderboardId, killingsScore);
				}
				else if (currentLeaderboardId.Equals(androidTotalScoreKey))
				{
					print ("submit total 2= " + totalScore);
					PlayGameServices.submitScore(currentLeaderboardId, totalScore);	
				}
			}
		}
		else
		{
			if (shouldAdd)
			{
				if (currentLeaderboardId.Equals(androidTotalKillsKey))
				{
					print ("submit killings= " + killingsScore);
					PlayGameServices.submitScore(currentLeaderboardId, killingsScore);
				}
				else if (currentLeaderboardId.Equals(androidTotalScoreKey))
				{
					print ("submit total= " + totalScore);
					PlayGameServices.submitScore(currentLeaderboardId, totalScore);	
				}
			}
		}

		// Advances the chain from high score to total kills to total score. After the total score
		// board neither branch matches, so the chain stops.
		if (currentLeaderboardId.Equals(androidHighScoreKey))
		{
			currentLeaderboardId = androidTotalKillsKey;
			PlayGameServices.loadScoresForLeaderboard( currentLeaderboardId , GPGLeaderboardTimeScope.GPG_LEADERBOARD_TIME_SPAN_ALL_TIME, false, false );
		}
		else if (currentLeaderboardId.Equals(androidTotalKillsKey))
		{
			currentLeaderboardId = androidTotalScoreKey;
			PlayGameServices.loadScoresForLeaderboard( currentLeaderboardId , GPGLeaderboardTimeScope.GPG_LEADERBOARD_TIME_SPAN_ALL_TIME, false, false );	
		}
	}

	/// <summary>
	/// Refreshes rank labels only in the menu or profile scene, and only when the expected object
	/// and script are found.
	/// </summary>
	void UpdateRanksInScene()
	{
		// update ranks in scene if necessary
		if (Application.loadedLevelName.Equals("MainMenuScene"))
		{
			if (GameObject.Find("MainMenu") && GameObject.Find("MainMenu").GetComponent<MainMenuScript>())
			{
				GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateRank();
			}							
		}
		else if (Application.loadedLevelName.Equals("ProfileScene"))
		{
			if (GameObject.Find("Profile") && GameObject.Find("Profile").GetComponent<ProfileScript>())
			{
				GameObject.Find("Profile").GetComponent<ProfileScript>().UpdateRanks();
			}
		}
	}
	
	/// <summary>
	/// Only the energy refill product has an effect, which is to fill energy to the maximum.
	/// </summary>
	void PurchaseSuccessful(string productId)
	{
		print("purchase success of " + productId);
		
		if (productId == energyRefillId)
		{
			SetFullEnergy();
		}
	}
	
	void PurchaseFailed(string error)
	{
		print ("purchase failed with error " + error);
	}
	
	void RestoreFailed(string error)
	{
		print ("restore failed with error " + error);
	}
	
	void RestoreSuccessful(string productId)
	{
		print ("restore success of " + productId);
	}
		
	#endregion
	
	#region Gamecontrols
	
	public void Reset() 
	{

	}

	/// <summary>
	/// Returns null until some Controller has run Awake.
	/// </summary>
	public static Controller SharedController()
	{
		return sharedInstance;
	}
	
	public void PurchaseEnergy()
	{
		KTInApp.SharedController().Purchase(energyRefillId);
	}
	
	/// <summary>
	/// Only levels 2 to 5 write a marker; the text written is never read back, because
	/// IsLevelUnlocked checks only that the key exists.
	/// </summary>
	public void UnlockLevel(int level)
	{
		if (level == 2)
		{
			PlayerPrefs.SetString(level2Key, "sadsadas");
		}
		else if (level == 3)
		{
			PlayerPrefs.SetString(level3Key, "opopo");
		}		
		else if (level == 4)
		{
			PlayerPrefs.SetString(level4Key, "0-0klk");
		}
		else if (level == 5)
		{
			PlayerPrefs.SetString(level5Key, ",cxzlklkk");
		}
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Unlock state is just the presence of the level's key.
	/// </summary>
	public bool IsLevelUnlocked(int level)
	{
		string key = string.Empty;
		
		if (level == 2)
		{
			key = level2Key;
		}
		else if (level == 3)
		{
			key = level3Key;
		}
		else if (level == 4)
		{
			key = level4Key;
		}
		else if (level == 5)
		{
			key = level5Key;
		}
		
		bool isUnlocked = PlayerPrefs.HasKey(key);
		
		return isUnlocked;
	}

	/// <summary>
	/// Uses a plain PlayerPrefs int under its own name, apart from the encoded high score used by
	/// GetHighScore and SetHighScore.
	/// </summary>
	public int GetScore()
	{
		return PlayerPrefs.GetInt("HighestScore");
	}
	
	/// <summary>
	/// Stores and returns true only for a strictly higher score, so ties return false.
	/// </summary>
	public bool SetScore(int score)
	{
		if (score > GetScore())
		{
			PlayerPrefs.SetInt("HighestScore", score);
			PlayerPrefs.Save();
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Frees unused assets before loading the scene named after the level, for example level 3
	/// loads "GamePlayScene3".
	/// </summary>
	public void StartGamePlay(int level)
	{
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("GamePlayScene" + level.ToString());
	}
	
	
	/// <summary>
	/// Index 1 records the unlimited dynamite purchase and index 2 the unlimited time purchase.
	/// When this happens in the main menu, the scene is reloaded so the menu reflects the new
	/// state.
	/// </summary>
	void CompletePurchase(int index)
	{
		if (index == 1)
		{
			PlayerPrefs.SetString("DM", "true");
		}
		else if (index == 2)
		{
			PlayerPrefs.SetString("TM", "true");
		}
		
		PlayerPrefs.Save();
		
		if (Application.loadedLevelName == "MainMenuScene")
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
	
	/// <summary>
	/// Only the presence of the key is checked, not its stored value.
	/// </summary>
	public bool IsUnlimitedTimePurchased()
	{
		if (PlayerPrefs.HasKey("TM"))
		{
			return true;
		}
		
		return false;
	}
	
	public bool IsUnlimitedDynamitePurchased()
	{
		if (PlayerPrefs.HasKey("DM"))
		{
			return true;
		}
		
		return false;
	}
	
	#endregion
	
	#region Achievements
	
	/// <summary>
	/// Adds one to a plain PlayerPrefs int and saves it; a missing key starts from 0, so the first
	/// call stores 1.
	/// </summary>
	void IncrementAchievementCount(string key, int maxValue, string achId)
	{
		int count = PlayerPrefs.GetInt(key);
		count += 1;
		PlayerPrefs.SetInt(key, count);
		PlayerPrefs.Save();
	}

	
	/// <summary>
	/// Only a stored 1 means true; a missing key reads as 0 and gives false.
	/// </summary>
	public bool GetRiderValue()
	{
		int val = PlayerPrefs.GetInt(riderKey);
		
		if (val == 1)
			return true;
		
		return false;
	}
	
	public void SetRiderValue(bool val)
	{
		if (val)
			PlayerPrefs.SetInt(riderKey, 1);
		else
			PlayerPrefs.SetInt(riderKey, 0);
		
		PlayerPrefs.Save();
	}

	#endregion

	#region Missions
	
	/// <summary>
	/// Mission 1 is always open. Any other mission is open when the value stored for its key equals
	/// mission plus environment, and int hash codes are the values themselves. Example: environment
	/// 2, mission 3 needs a stored 5.
	/// </summary>
	public bool IsMissionUnlocked(int missionNumber)
	{
		bool unlocked = false;
		
		if (missionNumber == 1)
		{
			return true;
		}
		
		string key = missionKey + envNumber.GetHashCode() + missionNumber.GetHashCode();
		int val = missionNumber.GetHashCode() + envNumber.GetHashCode();

		if (GetValue(key) == val)
		{
			unlocked = true;
		}
		
		return unlocked;
	}
	
	/// <summary>
	/// Writes the pair that IsMissionUnlocked checks, using the current envNumber.
	/// </summary>
	public void UnlockMission(int missionNumber)
	{
		string key = missionKey + envNumber.GetHashCode() + missionNumber.GetHashCode();
		int val = missionNumber.GetHashCode() + envNumber.GetHashCode();
		
		SaveValue(key, val);
	}
	
	/// <summary>
	/// The stored value is environment + mission + stars, and subtracting the first two recovers
	/// the stars. Example: environment 2, mission 3, 2 stars stores 7, and 7 - 2 - 3 = 2. With
	/// nothing stored, GetValue returns 0, giving -5 and so 0 stars.
	/// </summary>
	public int GetStars(int mission)
	{
		string key = string.Empty + envNumber.GetHashCode() + mission.GetHashCode() + "stars".GetHashCode();
		int val = GetValue(key);
		
		int starVal = val - envNumber.GetHashCode() - mission.GetHashCode();
		
		int stars3 = (3).GetHashCode();
		int stars2 = (2).GetHashCode();
		int stars1 = (1).GetHashCode();
		
		int stars = 0;
		
		if (starVal == stars3)
		{
			stars = 3;
		}
		else if (starVal == stars2)
		{
			stars = 2;
		}
		else if (starVal == stars1)
		{
			stars = 1;
		}
		else
		{
			stars = 0;
		}
		
		return stars;
	}
	
	/// <summary>
	/// Uses the fields missionNumber and envNumber, not a parameter, so a mission must be selected
	/// first. A lower result never replaces a higher one, while an equal result is written again.
	/// </summary>
	public void SetStars(int stars)
	{
		int existingStars = GetStars(missionNumber);
		
		if (stars < existingStars)
			return;
		
		string key = string.Empty + envNumber.GetHashCode() + missionNumber.GetHashCode() + "stars".GetHashCode();
		int val = envNumber.GetHashCode() + missionNumber.GetHashCode() + stars.GetHashCode();
		
		SaveValue(key, val);
	}
	
	/// <summary>
	/// Target count for the selected environment and mission, paired with the text in
	/// GetMissionInfo. For example, environment 2 mission 4 gives 8 with "Smash 8 Horses". Unknown
	/// pairs return 0.
	/// </summary>
	public int GetMissionCount()
	{
		int count = 0;
		
		if (envNumber == 1)
		{
			switch (missionNumber)
			{
			case 1: 	count = 4; 		break;
			case 2: 	count = 5;		break;
			case 3: 	count = 3;		break;
			case 4: 	count = 1000;	break;
			case 5: 	count = 10;		break;
			case 6: 	count = 10;		break;
			case 7: 	count = 1500;	break;
			case 8: 	count = 20;		break;
			case 9: 	count = 10;		break;
			case 10: 	count = 2000;	break;
			case 11: 	count = 5;		break;
			case 12: 	count = 2500;	break;
			}
		}
		else if (envNumber == 2)
		{
			switch (missionNumber)
			{
			case 1: 	count = 1000;	break;
			case 2: 	count = 15;		break;
			case 3: 	count = 2;		break;
			case 4: 	count = 8;		break;
			case 5: 	count = 2000;	break;
			case 6: 	count = 20;		break;
			case 7: 	count = 10;		break;
			case 8: 	count = 6;		break;
			case 9: 	count = 40;		break;
			case 10: 	count = 10;		break;
			case 11: 	count = 8;		break;
			case 12: 	count = 3000;	break;
			}
		}
		else if (envNumber == 3)
		{
			switch (missionNumber)
			{
			case 1: 	count = 10;		break;
			case 2: 	count = 30;		break;
			case 3: 	count = 30;		break;
			case 4: 	count = 8;		break;
			case 5: 	count = 5;		break;
			case 6: 	count = 6;		break;
			case 7: 	count = 20;		break;
			case 8: 	count = 10;		break;
			case 9: 	count = 1000;	break;
			case 10: 	count = 10;		break;
			case 11: 	count = 12;		break;
			case 12: 	count = 1500;	break;
			}
		}
		else if (envNumber == 4)
		{
			switch (missionNumber)
			{
			case 1: 	count = 10;		break;
			case 2: 	count = 5;		break;
			case 3: 	count = 5;		break;
			case 4: 	count = 1000;	break;
			case 5: 	count = 10;		break;
			case 6: 	count = 4;		break;
			case 7: 	count = 1500;	break;
			case 8: 	count = 20;		break;
			case 9: 	count = 10;		break;
			case 10: 	count = 2000;	break;
			case 11: 	count = 3;		break;
			case 12: 	count = 2500;	break;
			}
		}
		
		return count;
	}
	
	/// <summary>
	/// Returns a title and objective separated by a newline for the selected environment and
	/// mission, or an empty string for pairs not listed.
	/// </summary>
	public string GetMissionInfo()
	{
		string info = string.Empty;
		
		if (envNumber == 1)
		{
			switch (missionNumber)
			{
			case 1: 	info = "On Your Knees\nSmash 4 Praying Mantis";		break;
			case 2: 	info = "Creepy Crawly\nSmash 5 Scorpions";					break;
			case 3: 	info = "Webby\nScore 3 Spiders";	break;
			case 4: 	info = "Smash it up\nScore 1000 Points";					break;
			case 5: 	info = "Chase em Down\nSmash 10 People";		break;
			case 6: 	info = "Box Maker\nSmash 10 Boxes";				break;
			case 7: 	info = "Smash and Dash\nScore 1500 Points";				break;
			case 8: 	info = "Box Maker\nSmash 20 Boxes";					break;
			case 9: 	info = "Round Things\nSmash 10 Barrels";				break;
			case 10: 	info = "Huge Score\nScore 2000 Points";					break;
			case 11: 	info = "Fire Ant\nSmash 5 Ants";					break;
			case 12: 	info = "Max Out\nScore 2500 Points";				break;
			}
		}
		else if (envNumber == 2)
		{
			switch (missionNumber)
			{
			case 1: 	info = "Tree Score\nScore 1000 Points";					break;
			case 2: 	info = "Creepy Crawly\nSmash 15 Insects";				break;
			case 3: 	info = "Green Thumb\nSmash 2 Tractors";					break;
			case 4: 	info = "Race Track\nSmash 8 Horses";						break;
			case 5: 	info = "Smash and Dash\nScore 2000 Points";				break;
			case 6: 	info = "Gimme a Bucket\nSmash 20 Insects";				break;
			case 7: 	info = "Bareback\nSmash 10 Horses";						break;
			case 8: 	info = "Flight Path\nSmash 6 Airplanes";				break;
			case 9: 	info = "Smash the Wood\nSmash 40 Trees";				break;
			case 10: 	info = "People R People\nSmash 10 People";				break;
			case 11: 	info = "Wings\nSmash 8 Airplanes";						break;
			case 12: 	info = "3000 Smash Up\nScore 3000 Points";				break;
			}
		}
		else if (envNumber == 3)
		{
			switch (missionNumber)
			{
			case 1: 	info = "Smash n Dash\nSmash 10 Signboards";				break;
			case 2: 	info = "Waterpark\nSmash 30 Hydrants";					break;
			case 3: 	info = "Fire Rain\nSmash 30 Streetlights";				break;
			case 4: 	info = "Boom Boom\nSmash 8 Gas Tanks";					break;
			case 5: 	info = "Small Snack\nEat 5 People";						break;
			case 6: 	info = "I Love Steak\nSmash 6 Grills";					break;
			case 7: 	info = "Cling Clang\nSmash 20 Signboards";				break;
			case 8: 	info = "Car Smash\nSmash 10 Cars";						break;
			case 9: 	info = "Run it up!\nScore 1000 Points";					break;
			case 10: 	info = "Chase em Down\nEat 10 People";					break;
			case 11: 	info = "Mega Blast\nSmash 12 Gas Tanks";				break;
			case 12: 	info = "Final Mission\nScore 1500 Points";				break;
			}
		}
		else if (envNumber == 4)
		{
			switch (missionNumber)
			{
			case 1: 	info = "Box it Up\nSmash 10 Boxes";				break;
			case 2: 	info = "Creepy Crawly\nSmash 5 Scorpions";					break;
			case 3: 	info = "Fire Ant\nSmash 5 Ants";	break;
			case 4: 	info = "Smash it up\nScore 1000 Points";					break;
			case 5: 	info = "Chase em Down\nSmash 10 People";		break;
			case 6: 	info = "On Your Knees\nSmash 4 Praying Mantis";		break;
			case 7: 	info = "Smash and Dash\nScore 1500 Points";				break;
			case 8: 	info = "Box Maker\nSmash 20 Boxes";					break;
			case 9: 	info = "Round Things\nSmash 10 Barrels";				break;
			case 10: 	info = "Huge Score\nScore 2000 Points";					break;
			case 11: 	info = "Web\nSmash 3 Spiders";					break;
			case 12: 	info = "Max Out\nScore 2500 Points";				break;
			}
		}
		
		return info;
	}

	/// <summary>
	/// Every mission gets the same limit of 2 * 60 = 120 seconds.
	/// </summary>
	public int GetMissionTime()
	{
		int time = 2 * 60;
		return time;
	}
	
	#endregion
	
	#region OSX
	
	/// <summary>
	/// Strips the iOS prefix from the OS string and parses the part before the first dot. Example:
	/// "iPhone OS 7.1.2" becomes "7". If that does not parse, float.TryParse writes 0, so 0 is
	/// returned rather than -1.
	/// </summary>
	public float iOSVersion
	{
		get 
		{
			float osVersion = -1;
			string iOSVersion = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
			float.TryParse(iOSVersion.Split('.')[0], out osVersion);
		
			return osVersion;
		}
	}
	
	#endregion
	
	#region PlayerPrefs
	
	public int GetHighScore()
	{
		return GetValue(highScoreKey);
	}
	
	/// <summary>
	/// Zero or negative scores are never stored, and only a strictly higher score replaces the old
	/// one.
	/// </summary>
	public bool SetHighScore(int score)
	{
		if (score > 0 && score > GetHighScore())
		{
			SaveValue(highScoreKey, score);
			return true;
		}	
		
		return false;
	}
	
	/// <summary>
	/// Level is total score divided by levelChangeValue, plus one. Example with 1000 per level:
	/// 2500 gives 2 + 1 = 3, and any total under 1000 gives level 1.
	/// </summary>
	public int GetLevel()
	{
		int level = 0;
		int score = GetTotalScore();
		
		if (score == 0)
		{
			return 1;
		}
		
		level = score/levelChangeValue + 1;
		
		if (level <= 1)
		{
			level = 1;
		}
		
		return level;
	}
	
	public int GetTotalScore()
	{
		return GetValue(totalScoreKey);
	}
	
	/// <summary>
	/// The argument is added to the stored total, not stored as the new total. Only the highest
	/// threshold crossed in a call is reported: going from 90000 to 340000 passes 100000 and
	/// 200000, but only the 200000 achievement is sent.
	/// </summary>
	public void SetTotalScore(int score)
	{
		int lastScore = GetTotalScore();
		score += lastScore;

		SaveValue(totalScoreKey, score);
		
		if (score >= 500000 && lastScore < 500000)
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.score500000", true);
		}
		else if (score >= 200000 && lastScore < 200000)
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.score200000", true);
		}
		else if (score >= 100000 && lastScore < 100000)
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.score100000", true);	
		}
	}

	public int GetTotalKills()
	{
		return GetValue(totalKillsKey);
	}
	
	/// <summary>
	/// Adds to the stored kill total in the same way. The achievement is sent before the new total
	/// is saved; going from 80 to 530 kills sends only the 500 achievement.
	/// </summary>
	public void SetTotalKills(int kills)
	{
		int lastKills = GetTotalKills();
		kills += lastKills;
		
		if (kills >= 500 && lastKills < 500)
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.smash500", true);
		}
		else if (kills >= 100 && lastKills < 100)
		{
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.smash100", true);
		}
		
		SaveValue(totalKillsKey, kills);
	}

	public int GetTotalRainmaker()
	{
		return GetValue(rainMakerKey);
	}

	/// <summary>
	/// Stores the argument plus one, so the caller passes the current count (for example from
	/// GetTotalRainmaker) to get an increment.
	/// </summary>
	public void SetTotalRainmaker(int rains)
	{
		rains++;
		print ("rains= " + rains);

		SaveValue(rainMakerKey, rains);
	}

	public int GetTotalSnowman()
	{
		return GetValue(snowManKey);
	}

	/// <summary>
	/// Stores the argument plus one, as SetTotalRainmaker does.
	/// </summary>
	public void SetTotalSnowman(int snowMan)
	{
		snowMan++;

		SaveValue(snowManKey, snowMan);
	}

	/// <summary>
	/// Stores the value as text in three fields separated by "$": the key's hash, the value, and
	/// the value's hash. An int's hash is the int itself, so 42 is stored as
	/// "&lt;keyhash&gt;$42$42". GetValue must build the same entry name from the key.
	/// </summary>
	private void SaveValue(string key, int value)
	{
		string saveKey = key + key.GetHashCode();
		string saveVal = (key.GetHashCode()) + "$" + value + "$" + value.GetHashCode();

		PlayerPrefs.SetString(saveKey, saveVal);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Reads the middle field of SaveValue's format. A missing entry gives an empty string with no
	/// "$", so the result is 0. A middle field that does not parse also gives 0, because TryParse
	/// writes 0 on failure.
	/// </summary>
	private int GetValue(string key)
	{
		string getKey = key + key.GetHashCode();
		string val = PlayerPrefs.GetString(getKey);

		string[] arr = val.Split('$');
		int v = 0;
		if (arr.Length <= 1)
		{
			v = 0;
		}
		else
		{
			int.TryParse(arr[1], out v);
		}

		return v;
	}

	/// <summary>
	/// The first call ever (no refill clock stored) starts with full energy, 8, and starts the
	/// clock now. Later calls add one unit per whole refillTime passed, up to 8. The clock moves by
	/// whole units only, so leftover time is kept. Example: refillTime 600 and 1500 seconds passed
	/// adds 2 units and moves the clock by 1200, leaving 300 counted toward the next unit.
	/// </summary>
	public int GetEnergyCount()
	{
		int energy = 0;

		TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));

		int seconds = (int)ts.TotalSeconds;

		int prevTime = GetValue(lastTimeKey);

		if (prevTime == 0) // first time
		{
			energy = 8;
			SaveValue(energyKey, energy);
			SaveValue(lastTimeKey, seconds);
		}
		else // second time
		{
			int timeDiff = seconds - prevTime;
			energy = GetValue(energyKey);

			if (timeDiff > refillTime)
			{
				int eCounts = timeDiff / refillTime;

				energy = energy + eCounts;

				if (energy >= 8)
				{
					energy = 8;
				}

				SaveValue(energyKey, energy);
				SaveValue(lastTimeKey, prevTime + eCounts * refillTime);
			}
		}

		return energy;
	}


	/// <summary>
	/// Fills energy to the maximum and restarts the clock, then refreshes the energy display in the
	/// menu or the gameplay scene, whichever is loaded.
	/// </summary>
	private void SetFullEnergy()
	{
		TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));
		
		int seconds = (int)ts.TotalSeconds;

		SaveValue(energyKey, 8);
		SaveValue(lastTimeKey, seconds);

        if (Application.loadedLevelName.Equals("MainMenuScene"))
        {
            GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateEnergy();
        }
        else if (Application.loadedLevelName.Contains("GamePlay"))
        {
		    GameController.SharedController().UpdateEnergy();
        }
	}

    /// <summary>
    /// Caps the value at 8 but not below, restarts the refill clock now, then refreshes the display
    /// as SetFullEnergy does.
    /// </summary>
    public void SetCustomEnergy(int energy)
    {
        if (energy > 8)
        {
            energy = 8;
        }

        TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));

        int seconds = (int)ts.TotalSeconds;

        SaveValue(energyKey, energy);
        SaveValue(lastTimeKey, seconds);

        if (Application.loadedLevelName.Equals("MainMenuScene"))
        {
            GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateEnergy();
        }
        else if (Application.loadedLevelName.Contains("GamePlay"))
        {
            GameController.SharedController().UpdateEnergy();
        }
    }
	
	/// <summary>
	/// Applies the same refill step as GetEnergyCount and returns nothing. The raw SetInt below
	/// writes a different entry from the SaveValue calls, so the clock GetValue reads is the one
	/// set on the last line of this block.
	/// </summary>
	public void UpdateEnergy()
	{
		TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));
		
		int seconds = (int)ts.TotalSeconds;
		
		int prevTime = GetValue(lastTimeKey);
		int timeDiff = seconds - prevTime;
		
		if (timeDiff > refillTime)
		{
			PlayerPrefs.SetInt(lastTimeKey, seconds);
			PlayerPrefs.Save();
			
			int eCounts = timeDiff / refillTime;
			
			int curEnergy = GetValue(energyKey) + eCounts;
			
			if (curEnergy >= 8)
			{
				curEnergy = 8;
			}

			SaveValue(energyKey, curEnergy);
			SaveValue(lastTimeKey, prevTime + eCounts * refillTime);
		}
	}

	
	/// <summary>
	/// Spends one unit. If energy was full, the refill clock restarts now, so the first refill
	/// arrives one full refillTime after spending. With no energy it saves 0 and returns false.
	/// </summary>
	public bool DecreaseEnergy()
	{
		int energy = GetEnergyCount();

		if (energy == 8)
		{
			TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));
			
			int seconds = (int)ts.TotalSeconds;

			SaveValue(lastTimeKey, seconds);
		}

		energy -= 1;
		bool valid = true;

		if (energy < 0)
		{
			energy = 0;
			valid = false;
		}

		SaveValue(energyKey, energy);

		ScheduleLocalNotification();

		return valid;
	}

	/// <summary>
	/// Seconds since the stored refill clock; with no clock stored, it is the full seconds since
	/// 1970.
	/// </summary>
	public int GetTimeDiff()
	{
		TimeSpan ts = System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));
		
		int seconds = (int)ts.TotalSeconds;
		
		int prevTime = GetValue(lastTimeKey);
		int timeDiff = seconds - prevTime;

		return timeDiff;
	}

	/// <summary>
	/// Estimates when energy will be full again. The next unit is due after refillTime minus the
	/// time already passed, and each further missing unit adds refillTime. Example: refillTime 600,
	/// energy 5 and 100 seconds passed gives 2 * 600 + 500 = 1700 seconds.
	/// </summary>
	private void ScheduleLocalNotification()
	{
		int energy = GetEnergyCount();
		int count = 8 - energy;
		float time = 0;

		if (count == 1)
		{
			time = refillTime  - GetTimeDiff();
		}
		else
		{
			time = (count - 1) * refillTime;
			time += refillTime - GetTimeDiff();
		}

		print ("add notification for energyRefill= " + count  + " after time in seconds= " + time);

		AddNotification(time, "Get in the game! Your energy is full. Play now to improve your world ranking");
	}


	#endregion
	
	#region Notification
	
	void AddNotification(float time, string message)
	{
		
	}
	
	#endregion

	#region Prefab
	/// <summary>
	/// Loads the prefab named "Window" plus the number, for example 2 gives "Window2". It
	/// initializes the window with the given type, then attaches it under the object tagged
	/// CenterAnchor, scaled by 1.3 and centered.
	/// </summary>
	public void CreateWindow(Window.WindowType type, int num)
	{
		GameObject temp = Instantiate(Resources.Load("Window" + num)) as GameObject;
		Window window = temp.GetComponent<Window>();
		
		window.Init(type);
		
		temp.transform.parent = GameObject.FindWithTag("CenterAnchor").transform;
		temp.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		temp.transform.localPosition = Vector3.zero;
	}
	#endregion
	
	#region Chartboost
	
	public void CheckForChartboostVideo()
	{
		StartCoroutine(CheckVideo());
	}
	
	/// <summary>
	/// After half a second, and only in the free version, a stored counter cycles through 0 to 4.
	/// At 0 the video ad window is shown; otherwise AdManager shows an ad. The counter then wraps
	/// from 5 back to 0, so the window appears on one call in five.
	/// </summary>
	IEnumerator CheckVideo()
	{
		yield return new WaitForSeconds(0.5f);
		
		if (!isProVersion)
		{
			int val = PlayerPrefs.GetInt("CBVideo");
		
			if (val == 0)
			{
				CreateWindow(Window.WindowType.kVideoAd, 2);
			}
			else
			{
				AdManager.SharedController().ShowChartboost();
			}
			
			val++;
			
			if (val == 5)
			{
				val = 0;
			}
			
			PlayerPrefs.SetInt("CBVideo", val);
			PlayerPrefs.Save();
		}
	}

	#endregion
}
