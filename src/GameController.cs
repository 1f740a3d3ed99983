/*
 * Runs one gameplay round: sets the scene lighting and the round's starting values from the shared
 * Controller, counts the round timer down each frame, and turns keyboard, joystick and button
 * input into GoatController actions. Points come in through UpdateScore, which updates both the
 * round score and the running total that drives the level bar. When the timer runs out, or
 * EndMissions reports success, the round ends once. It shows the mission-end window or the
 * game-over box, makes the goat idle and ragdolled, and CalculateAndSubmitScore stores and reports
 * the results. Other scripts reach the instance through SharedController(). Many short coroutines
 * hide labels or effects after fixed delays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour {
	
	/// <summary>
	/// Set while a joystick is being touched or moved, and cleared when the touch or move ends.
	/// </summary>
	[HideInInspector]public bool isUsingControls;
	public Light mainLight;
	public UILabel scoreLabel;
	public UILabel msgLabel;	
	public UILabel bonusLabel;
	public UILabel cheerLabel;
	public UILabel loadingLabel;
	public UILabel countingLabel;
	public UILabel bombsLabel;
	public UILabel levelLabel;
	public GameObject missionsBox;
	public GameObject explosionEffect;
	public GameObject goatBomb;
	public GameObject trainGroup;
	public GameObject coinsSprite;
	public GameObject pausePanel;
	public Gastaroid gastroid;
	public MissionStartWindow missionStartWindow;
	public MissionEnd missionEndWindow;
	public UISlider timeBar;
	public UISlider levelBar;
	public GameObject gameOverBox;
	public RocketScript rocket;
	public AudioClip[] successTone;
	public AudioClip[] failTone;
	public AudioClip timesUpClip;
	public AudioClip seconds30Clip;
	public Material nightSkybox;
	/// <summary>
	/// Filled in Start from the scene's skybox, so that HideFireRainEffect can put it back after
	/// the night skybox has been used.
	/// </summary>
	[HideInInspector]
	public Material daySkybox;
	private static GameController sharedInstance;
	/// <summary>
	/// Seconds left in the round. Start sets it from the mission time, UpdateTime lowers it each
	/// frame, and IncreaseTime and DecreaseTime move it by 15 and 10.
	/// </summary>
	private float time;
	private int score;
	/// <summary>
	/// Bombs still allowed this round, not the cap. It starts at 4, or 8 with unlimited dynamite or
	/// the pro version, and InitalizeBomb lowers it by one per bomb.
	/// </summary>
	private int maxBombCount;
	private int rocketCount;
	private int totalKillings;
	private int totalHydrants;
	private int totalPlanes;
	private int missionCount;
	/// <summary>
	/// Level and lifetime total score from the Controller, moved forward by each UpdateScore so
	/// that the level bar follows points earned in this round.
	/// </summary>
	private int oldLevel;
	private int oldTotalScore;
	/// <summary>
	/// False from the moment a bomb is placed until TogglePlaceBomb is called, so only one bomb can
	/// be pending at a time.
	/// </summary>
	private bool canPlaceBomb;
	private bool isRocketLaunched;
	[HideInInspector] 
	public bool areMissionCompleted;
	[HideInInspector]
	public bool createNewTrain;
	private bool switchLight;
	private bool isLastMinSoundPlayed;
	private bool is30SecSoundPlayed;
	/// <summary>
	/// Makes sure the end-of-round video check runs at most once, whether EndMissions or
	/// CalculateAndSubmitScore reaches it first.
	/// </summary>
	private bool hasCheckedForCBVideo;
	/// <summary>
	/// Guards CalculateAndSubmitScore, because both the timer-expiry path and EndMissions can call
	/// it.
	/// </summary>
	private bool isScoreSubmitted;
	
	/// <summary>
	/// Only the first instance is stored. A later GameController never replaces it, so
	/// SharedController keeps returning the first one.
	/// </summary>
	void Awake () {
		if(sharedInstance == null) {
			sharedInstance = this;
		}
	}
	
	void Start () {
		
		// Default ambient grey for every scene. The two darker scenes override it just below.
		RenderSettings.ambientLight = new Color(152.0f/255.0f, 152.0f/255.0f, 152.0f/255.0f);
		daySkybox = RenderSettings.skybox;
		
		if(Application.loadedLevelName.Equals("GamePlayScene2") || Application.loadedLevelName.Equals("GamePlayScene4")) {
			RenderSettings.ambientLight = new Color(62.0f/255.0f, 62.0f/255.0f, 62.0f/255.0f);
			GameObject.Find("Directional light").light.color = new Color(232.0f/255.0f, 232.0f/255.0f, 232.0f/255.0f);
			GameObject.Find("Directional lightPlayer").light.color = new Color(232.0f/255.0f, 232.0f/255.0f, 232.0f/255.0f);
			GameObject.Find("Directional light").light.intensity = 0.3f;
			GameObject.Find("Directional lightPlayer").light.intensity = 0.3f;
			if(Application.loadedLevelName.Equals("GamePlayScene2")) {
				StartCoroutine(GoatController.SharedController().StartRain(60.0f));
			}
		}
		
		if(Application.platform == RuntimePlatform.Android) {
			GameObject.Find("Directional lightPlayer").light.shadows = LightShadows.None;
		}
		
		missionEndWindow.gameObject.SetActive(false);
		missionStartWindow.gameObject.SetActive(false);
		pausePanel.SetActive(false);
		
		isRocketLaunched = false;
		createNewTrain = false;
		isUsingControls = false;
		canPlaceBomb = true;
		// These values apply when there is no Controller; the Controller block below overrides
		// time, and maybe maxBombCount, when one exists.
		time = 180.0f;
		maxBombCount = 4;
		rocketCount = 10;
		missionCount = 0;
		isLastMinSoundPlayed = false;
		switchLight = false;
		areMissionCompleted = false;
		hasCheckedForCBVideo = false;
		is30SecSoundPlayed = false;
		isScoreSubmitted = false;
		
		if(Controller.SharedController()) {
			
			StartCoroutine(PlayLowEnergySound());
			
			time = Controller.SharedController().GetMissionTime();
			oldLevel = Controller.SharedController().GetLevel();
			oldTotalScore = Controller.SharedController().GetTotalScore();
			
			CalculateLevelBar(oldLevel);
			UpdateEnergy();
			
			// Turns off the Controller's own audio source and listener during gameplay.
			Controller.SharedController().source.enabled = false;
			Controller.SharedController().listener.enabled = false;

			Controller.SharedController().GetEnergyCount();
			
			if(Controller.SharedController().IsUnlimitedDynamitePurchased() || Controller.SharedController().isProVersion) {
				maxBombCount = 8;
			}
			
			// Free-play rounds show a tip on the loading label and hide the mission box. Mission
			// rounds clear the loading text and show the mission start window with the mission
			// number and info.
			if(!Controller.SharedController().isMissions) {
				loadingLabel.text = "The more you PLAY,\nthe more you will GROW!";
				missionsBox.SetActive(false);
			} else {
				bombsLabel.text = "0/" + Controller.SharedController().GetMissionCount();
				loadingLabel.text = string.Empty;
				missionStartWindow.titleLabel.text = "Mission: " + Controller.SharedController().missionNumber;
				missionStartWindow.messageLabel.text = Controller.SharedController().GetMissionInfo();
				missionStartWindow.gameObject.SetActive(true);
			}
		}
		
		if(explosionEffect) {
			explosionEffect.SetActive(false);
		}
		
		timeBar.value = 1.0f;
		score = 0;
		msgLabel.gameObject.SetActive(false);
		bonusLabel.gameObject.SetActive(false);
		cheerLabel.gameObject.SetActive(false);
		
		// The timer in Update only runs once the loading label is inactive. On phones the tip
		// stays up for 7 seconds before the clock starts; on other platforms it is hidden at once.
		if(loadingLabel.gameObject.activeSelf && !loadingLabel.text.Equals(string.Empty)) {
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				StartCoroutine(RemoveLoadingLabel());
			} else {
				loadingLabel.gameObject.SetActive(false);
			}
			
		}
		
		countingLabel.text = string.Empty;
		
		totalKillings = 0;
	}
	
	/// <summary>
	/// Plays the low-energy clip after 66% of the mission time. For example, 180 seconds gives a
	/// wait of 118.8 seconds.
	/// </summary>
	IEnumerator PlayLowEnergySound() {
		yield return new WaitForSeconds(Controller.SharedController().GetMissionTime()*0.66f);
		GoatController.SharedController().PlayLowEnergyClip();
	}
	
	/// <summary>
	/// Sets the bar to the fraction of the current level already earned. With levelChangeValue 1000
	/// and total 2500, total becomes 3 and per = (2500 − 2000) / 1000 = 0.5. The level argument
	/// only sets the label text.
	/// </summary>
	void CalculateLevelBar(int level) {
		
		int total = oldTotalScore/Controller.SharedController().levelChangeValue;
		total++;
		
		float per = (float)(oldTotalScore - (total-1)*Controller.SharedController().levelChangeValue)/Controller.SharedController().levelChangeValue;
		levelBar.value = per;
		levelLabel.text = "Level " + level;
	}
	
	public void UpdateEnergy() {
		
	}
	
	void Update () {
		
		// Keyboard controls. Jump and attack are ignored while the goat is exploding, dying or
		// dead.
		if(Input.GetKeyDown(KeyCode.UpArrow) && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDying  && !GoatController.SharedController().hasDied) {
			GoatController.SharedController().Jump();
		}
		
		if(Input.GetKeyDown(KeyCode.RightArrow) && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDying && !GoatController.SharedController().hasDied) {
			GoatController.SharedController().Attack();
		}
		
		if(Input.GetKeyDown(KeyCode.B)) {
			PlaceBomb();
		}
		
		// The round clock is paused while the loading label is visible, and does not run at all
		// without a Controller.
		if(!loadingLabel.gameObject.activeSelf) {
			
			if(Controller.SharedController()) {
				UpdateTime();
			}	
		}
		
		// Once SwitchLights has set switchLight, the ambient colour eases toward dark grey and the
		// main light loses 0.25 intensity per second, stopping at 0.25. A light starting at 1.0
		// reaches the floor after 3 seconds.
		if(switchLight) {
			RenderSettings.ambientLight = Color.Lerp(RenderSettings.ambientLight, new Color(25.0f/255.0f, 25.0f/255.0f, 25.0f/255.0f), Time.deltaTime*0.5f);
			mainLight.intensity -= Time.deltaTime*0.25f;
			if(mainLight.intensity < 0.25f) {
				mainLight.intensity = 0.25f;
			}
		}
	}
	
	public static GameController SharedController() {
		return sharedInstance;
	}
	
	/// <summary>
	/// Ignored once the timer is at zero or for non-positive values. Names containing "coin" are
	/// shown without the "+ value" suffix.
	/// </summary>
	public void UpdateScore(int val, string name) {
		
		if(time > 0.0f && val > 0) {
			if(name.Contains("coin")) {
				bonusLabel.text = name;
			} else {
				bonusLabel.text = name + " + " + val;
			}
			score += val;
			int newScore = oldTotalScore + val;
			if(Controller.SharedController()) {
				// The level is the total divided by levelChangeValue, plus one. For example, a
				// total going from 1950 to 2050 with a step of 1000 moves from level 2 to level 3,
				// so the goat is rescaled.
				int newLevel = newScore/Controller.SharedController().levelChangeValue + 1;
				if(newLevel <= 1) {
					newLevel = 1;
				}
				if(newLevel > oldLevel) {
					GoatController.SharedController().UpdateScale(newLevel);
				}
				oldTotalScore = newScore;
				oldLevel = newLevel;
				CalculateLevelBar(newLevel);
			}
			// Each achievement fires only if the round score lands inside its 100-point band. A
			// jump from 4990 to 5140 skips the 5000 band.
			if(score >= 5000 && score <= 5100) {
				KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.score5000", true);
			} else if(score >= 2000 && score <= 2100) {
				KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.score2000", true);
			} else if(score >= 1000 && score <= 1100) {
				KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.score1000", true);	
			}
			scoreLabel.text = score.ToString();
			// An empty name still adds points but does not show the bonus label; HideBonus hides
			// it 1 second later either way.
			if(!name.Equals(string.Empty)) {
				bonusLabel.gameObject.SetActive(true);
			}
			StartCoroutine(HideBonus());
		}
	}
	
	public void IncreaseTime() {
		time += 15.0f;
		msgLabel.text = "Time Extended";
		// Turning the label off and then on again restarts it even if it is already showing.
		msgLabel.gameObject.SetActive(false);
		msgLabel.gameObject.SetActive(true);
		StartCoroutine(HideTimeMessage());
		SoundManager.SharedController().PlayTimeIncrementSound();
	}
	
	/// <summary>
	/// Takes 10 seconds off, but never lets the clock go below zero.
	/// </summary>
	public void DecreaseTime() {
		time -= 10.0f;
		if(time < 0.0f) {
			time = 0.0f;
		}
		msgLabel.text = "Time Reduced";
		msgLabel.gameObject.SetActive(false);
		msgLabel.gameObject.SetActive(true);
		StartCoroutine(HideTimeMessage());
		SoundManager.SharedController().PlayTimeIncrementSound();
	}
	
	public void IncreaseKillings() {
		totalKillings++;
	}
	
	public void IncreaseHydrants() {
		totalHydrants++;
		// The rain shower happens only at exactly the twentieth hydrant. It shows "Rain Shower"
		// for 2 seconds and turns the rain off after 20 seconds.
		if(totalHydrants == 20) {
			GoatController.SharedController().rainEffect.SetActive(true);
			msgLabel.gameObject.SetActive(true);
			msgLabel.text = "Rain Shower";
			StartCoroutine(HideMessageLabel());
			StartCoroutine(HideRain());
		}
		if(Controller.SharedController()) {
			Controller.SharedController().SetTotalRainmaker(totalHydrants);
		}
	}
	
	IEnumerator HideMessageLabel() {
		yield return new WaitForSeconds(2.0f);
		msgLabel.gameObject.SetActive(false);
	}
	
	IEnumerator HideRain() {
		yield return new WaitForSeconds(20.0f);
		GoatController.SharedController().rainEffect.SetActive(false);
	}
	
	public void IncreasePlanes() {
		totalPlanes++;
		if(Controller.SharedController()) {
			Controller.SharedController().SetTotalSnowman(totalPlanes);
		}
	}
	
	/// <summary>
	/// Starts a one-time countdown from rocketCount (10), ticking once per second. The
	/// isRocketLaunched flag makes repeat calls do nothing.
	/// </summary>
	void LaunchRocket() {
		if(!isRocketLaunched) {
			isRocketLaunched = true;
			countingLabel.gameObject.SetActive(true);
			countingLabel.text = rocketCount.ToString();
			InvokeRepeating("StartRocketCount", 1.0f, 1.0f);
		}
	}
	
	/// <summary>
	/// Each tick lowers the count and shows it. At zero the repeat is cancelled, the label is
	/// hidden and the rocket is activated, about 10 seconds after launch.
	/// </summary>
	void StartRocketCount() {
		rocketCount--;
		countingLabel.text = rocketCount.ToString();
		if(rocketCount == 0) {
			CancelInvoke("StartRocketCount");
			countingLabel.gameObject.SetActive(false);
			ActivateRocket();
		}
	}
	
	public void ActivateRocket() {
		if(rocket) {
			rocket.Activate();
		}
	}
	
	IEnumerator HideTimeMessage() {
		yield return new WaitForSeconds(1.0f);
		msgLabel.gameObject.SetActive(false);
	}
	
	IEnumerator RemoveLoadingLabel() {
		yield return new WaitForSeconds(7.0f);
		if(loadingLabel.gameObject.activeSelf) {
			loadingLabel.gameObject.SetActive(false);
		}
	}
	
	IEnumerator HideBonus() {
		yield return new WaitForSeconds(1.0f);
		bonusLabel.gameObject.SetActive(false);
	}
	
	void On_JoystickTouchStart(MovingJoystick move) {
		isUsingControls = true;
	}
	
	/// <summary>
	/// Once areMissionCompleted is set, the clock stops for good, so a completed mission never
	/// reaches the time-out branch.
	/// </summary>
	void UpdateTime() {
		if(areMissionCompleted) {
			return;	
		}
		time -= Time.deltaTime;
		if(time >= 0.0f) {
			// Fills the time bar by the remaining fraction of the mission time. For example, 90 of
			// 180 seconds gives 0.5.
			float per = time/Controller.SharedController().GetMissionTime();
			timeBar.value = per;
			// The cast truncates, so this matches while time is in [30, 31). The flag keeps it to
			// a single playback.
			if(!is30SecSoundPlayed && (int)time == 30) {
				is30SecSoundPlayed = true;
				// A temporary AudioSource is added to the goat and destroyed once its clip has had
				// time to finish. The same pattern is used for the times-up and mission-end tones.
				AudioSource source = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
				source.volume = 1.0f;
				source.playOnAwake = false;
				source.clip = seconds30Clip;
				source.rolloffMode = AudioRolloffMode.Linear;
				
				source.Play();
				Destroy(source, source.clip.length);	
			}
		} else {
			if(Controller.SharedController()) {
				if(!isLastMinSoundPlayed && !Controller.SharedController().isProVersion ) {
					isLastMinSoundPlayed = true;
					
					AudioSource source = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
					source.volume = 1.0f;
					source.playOnAwake = false;
					source.clip = timesUpClip;
					source.rolloffMode = AudioRolloffMode.Linear;
					
					source.Play();
					Destroy(source, source.clip.length);
				}
				
				if(Controller.SharedController().isMissions) {
					if(!missionEndWindow.gameObject.activeSelf) {
						ShowMissionEndWindow(0);
						GoatController.SharedController().BecomeIdle(true);
						GoatController.SharedController().CreateRagdoll();
						
						if(Controller.SharedController()) {
							CalculateAndSubmitScore();
						}
					}
				} else {
					if(!gameOverBox.activeSelf) {
						gameOverBox.SetActive(true);
						GoatController.SharedController().BecomeIdle(true);
						GoatController.SharedController().CreateRagdoll();
						
						if(Controller.SharedController()) {
							CalculateAndSubmitScore();
						}
					}
				}
				
			} else {
				// With no Controller, only the goat is stopped and ragdolled. No window is shown
				// and no score is saved.
				GoatController.SharedController().BecomeIdle(true);
				GoatController.SharedController().CreateRagdoll();
			}
		}
	}
	
	/// <summary>
	/// Zero stars means failure: no stars, a random fail tone. Any other value lights all three
	/// stars and plays a random success tone.
	/// </summary>
	void ShowMissionEndWindow(int stars) {
		missionEndWindow.gameObject.SetActive(true);
		
		AudioSource source = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.volume = 1.0f;
		source.rolloffMode = AudioRolloffMode.Linear;
		
		if(stars == 0) {
			missionEndWindow.titleLabel.text = "Mission\nFailed";
			missionEndWindow.middleStar.SetActive(false);
			missionEndWindow.leftStar.SetActive(false);
			missionEndWindow.rightStar.SetActive(false);
			source.clip = failTone[UnityEngine.Random.Range(0, failTone.Length)];
		} else {
			missionEndWindow.titleLabel.text = "Mission\nCompleted";
			missionEndWindow.middleStar.SetActive(true);
			missionEndWindow.leftStar.SetActive(true);
			missionEndWindow.rightStar.SetActive(true);
			source.clip = successTone[UnityEngine.Random.Range(0, successTone.Length)];
		}
		
		source.Play();
		Destroy(source, source.clip.length);
		
		Controller.SharedController().SetStars(stars);
		missionEndWindow.killedLabel.text = "People: " + totalKillings.ToString();
		// Objects is the score minus 15 per person killed. For example, a score of 300 with 10
		// kills shows 150.
		missionEndWindow.objectsLabel.text = "Objects: " + (score-totalKillings*15);
		missionEndWindow.scoreLabel.text = "Total Score: " + score;
		missionEndWindow.gameObject.SetActive(true);
	}
	
	public void CalculateAndSubmitScore() {
		
		if(isScoreSubmitted) {
			return;	
		}
		
		isScoreSubmitted = true;
		
		// SetHighScore's result decides between the cheer sound and the game-over sound, but only
		// in free-play rounds.
		bool isHighScore = Controller.SharedController().SetHighScore(score);
		Controller.SharedController().SetTotalScore(score);
		Controller.SharedController().SetTotalKills(totalKillings);
		
		if(!Controller.SharedController().isMissions) {
			if(isHighScore) {
				SoundManager.SharedController().PlayCheerSound();
			} else {
				SoundManager.SharedController().PlayGameOverSound();
			}
		}
		
		// Scores are only reported when positive. iPhone sends them through KTGameCenter; Android
		// stores them on Controller's static fields and, unless it is an Amazon build, submits to
		// the Android leaderboard and loads it.
		if(score > 0) {
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				KTGameCenter.SharedCenter().SubmitScore(score, Controller.highScoreId);
				KTGameCenter.SharedCenter().SubmitKillsScore(totalKillings, Controller.totalKillingsId);
				KTGameCenter.SharedCenter().SubmitKillsScore(score, Controller.totalScoreId);
			} else if(Application.platform == RuntimePlatform.Android) {
				Controller.shouldAdd = true;
				Controller.killingsScore = totalKillings;
				Controller.totalScore = score;
				
				print("killings= " + totalKillings);
				print("totalScore= " + score);
				
				if(!Controller.SharedController().isAmazon) {
					PlayGameServices.submitScore(Controller.androidHighScoreKey, score);
	                Controller.currentLeaderboardId = Controller.androidHighScoreKey;
	                PlayGameServices.loadScoresForLeaderboard(Controller.androidHighScoreKey, GPGLeaderboardTimeScope.AllTime, false, false);
	           	}
			}
		}
		
		
		
		// The video check runs here only if there is an AdManager and the round actually timed
		// out.
		if(AdManager.SharedController() && time <= 0.0f && !hasCheckedForCBVideo) {
			hasCheckedForCBVideo = true;
			Controller.SharedController().CheckForChartboostVideo();
		}
	}
	
	/// <summary>
	/// Successful mission end. It unlocks the next mission, sets areMissionCompleted to stop the
	/// clock, and shows three stars. Score submission only happens here when an AdManager exists.
	/// The playSound parameter is not read.
	/// </summary>
	public void EndMissions(bool playSound) {
		
		if(gameObject.GetComponent<AudioSource>()) {
			gameObject.GetComponent<AudioSource>().mute = false;
			gameObject.GetComponent<AudioSource>().Play();
		}
		
		int number = Controller.SharedController().missionNumber;
		int envNumber = Controller.SharedController().envNumber;
		Controller.SharedController().UnlockMission(number+1);
		areMissionCompleted = true;
		
		// Finishing mission 12 in environments 1 to 6 gives that environment's achievement.
		if(number == 12 && envNumber == 1) {
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.map1missions", true);
		} else if(number == 12 && envNumber == 2) {
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.map2missions", true);
		} else if(number == 12 && envNumber == 3) {
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.map3missions", true);
		} else if(number == 12 && envNumber == 4) {
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.map4missions", true);
		} else if(number == 12 && envNumber == 5) {
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.map5missions", true);
		} else if(number == 12 && envNumber == 6) {
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.rhino.simulator.map6missions", true);
		}
		
        ShowMissionEndWindow(3);
		GoatController.SharedController().BecomeIdle(true);
		GoatController.SharedController().CreateRagdoll();
		
		if(AdManager.SharedController()) {
			if(!hasCheckedForCBVideo) {
				hasCheckedForCBVideo = true;
				Controller.SharedController().CheckForChartboostVideo();
			}
			CalculateAndSubmitScore();
		}
	}
	
	void On_JoystickMoveStart(MovingJoystick move)
	{
		ApplyWalkOrRunAnimation(move);
		isUsingControls = true;
	}
	
	void On_JoystickMove(MovingJoystick move)
	{
		ApplyWalkOrRunAnimation(move);
		isUsingControls = true;
	}
	
	/// <summary>
	/// Returns the goat to idle when the stick is released, unless it is exploding or dead.
	/// </summary>
	void On_JoystickMoveEnd(MovingJoystick move)
	{
		if(GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding  && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) {
			GoatController.SharedController().BecomeIdle(false);
		}
		isUsingControls = false;
	}
	
	void On_JoystickTap(MovingJoystick move)
	{
	}
	
	void On_JoystickDoubleTap(MovingJoystick move)
	{
	}
	
	void On_JoystickTouchUp(MovingJoystick move) {
		isUsingControls = false;
	}
	
	/// <summary>
	/// Checks are done in order: dying or elevating, the camera's starting rotation, pause, then
	/// the loading screen. After that the button name picks the action. Only the two jump buttons
	/// are also blocked while exploding or dead.
	/// </summary>
	void On_ButtonDown(string buttonName)
	{
		if(GoatController.SharedController().State == GoatController.GoatState.kGoatStateDying || GoatController.SharedController().isElevating) {
			return;
		}
		
		if(Camera.main.GetComponent<CameraScript>().startingRotation) {
			return;
		}
		
		if(SharedController().pausePanel.activeSelf) {
			return;
		}
		
		if(loadingLabel.gameObject.activeSelf && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding  && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath) {
			return;
		}
		
		if((buttonName.Equals("JumpButton") && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding  && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath)) {
			GoatController.SharedController().Jump();
		} else if((buttonName.Equals("JumpButton2") && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding  && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath)) {
			GoatController.SharedController().Jump2();
		} else if(buttonName.Equals("BombButton")) {
			PlaceBomb();
		} else if(buttonName.Equals("FireButton")) {
			GoatController.SharedController().BreathFire();
		} else if(buttonName.Equals("AttackButton")) {
			GoatController.SharedController().Attack();
		}
	}
	
	void ApplyWalkOrRunAnimation(MovingJoystick stick)
	{
		if(SharedController().pausePanel.activeSelf) {
			return;
		}
		
		if(GoatController.SharedController().State == GoatController.GoatState.kGoatStateDying || GoatController.SharedController().isElevating || GoatController.SharedController().hasDied) {
			return;
		}
		
		if(Camera.main.GetComponent<CameraScript>().startingRotation) {
			return;
		}
		
		if(loadingLabel.gameObject.activeSelf && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding  && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown) {
			return;
		}
		
		// The stick's y axis picks the gait. For example, 0.7 runs and 0.3 or below walks, and the
		// stick value is passed through as the speed.
		if(stick.joystickAxis.y >= 0.5f) {
			GoatController.SharedController().Run(stick.joystickValue);
		} else {
			GoatController.SharedController().Walk(stick.joystickValue);
		}
	}
	
	/// <summary>
	/// Stopping and restarting RemoveExplosion by name resets its 3-second hide timer when
	/// explosions overlap. Turning the effect off and on again replays it at the new position. The
	/// exploded object is destroyed after 1 second.
	/// </summary>
	public void PlayExplosion(GameObject obj) {
		StopCoroutine("RemoveExplosion");
		StopCoroutine("RemoveExplosive");
		
		GoatController.SharedController().Explode();
		explosionEffect.SetActive(false);
		explosionEffect.transform.position = obj.transform.position;
		explosionEffect.SetActive(true);
		
		StartCoroutine("RemoveExplosion", 3.0f);
		StartCoroutine(RemoveExplosive(obj, 1.0f));
	}
	
	IEnumerator RemoveExplosion(float delay) {
		yield return new WaitForSeconds(delay);
		explosionEffect.SetActive(false);
	}
	
	IEnumerator RemoveExplosive(GameObject obj, float delay) {
		yield return new WaitForSeconds(delay);
		Destroy(obj);
	}
	
	/// <summary>
	/// When the allowance is used up, a message is shown for 1 second. While a bomb is still
	/// pending (canPlaceBomb false), the press is ignored with no message.
	/// </summary>
	void PlaceBomb() {
		if(canPlaceBomb && maxBombCount > 0) {
			InitalizeBomb();
		} else {
			if(canPlaceBomb) {
				countingLabel.text = "Sorry, you only get\n 4 per round";
				if(Controller.SharedController().IsUnlimitedDynamitePurchased() || Controller.SharedController().isProVersion) {
					countingLabel.text = "Sorry, you only get\n 8 per round";
				}
				StartCoroutine(RemoveMsg());
			}
		}
	}
	
	public void InitalizeBomb() {
		
		maxBombCount--;
		canPlaceBomb = false;
		
		// The bomb appears 1 unit above the goat, with the goat's yaw and scale, and starts the
		// bomb's one-second StartCount ticks.
		GameObject go = Instantiate(goatBomb, new Vector3(GoatController.SharedController().transform.position.x, GoatController.SharedController().transform.position.y + 1, GoatController.SharedController().transform.position.z), goatBomb.transform.rotation) as GameObject;
		
		go.transform.localEulerAngles = new Vector3(0.0f, GoatController.SharedController().transform.eulerAngles.y, 0.0f);
		
		go.transform.localScale = GoatController.SharedController().transform.localScale;
		go.GetComponent<GoatBombScript>().Set();
		go.GetComponent<GoatBombScript>().InvokeRepeating("StartCount", 1.0f, 1.0f);
		// Parenting to the goat for a moment moves the bomb 3 units forward along the goat's local
		// z, which scales with the goat. It is then moved under the goat root's parent so it stops
		// following the goat.
		go.transform.parent = GoatController.SharedController().transform;
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, go.transform.localPosition.z+3.0f);
		go.transform.parent = GoatController.SharedController().transform.root.parent;
		go.rigidbody.velocity = Vector3.zero;
	}
	
	IEnumerator RemoveMsg() {
		yield return new WaitForSeconds(1.0f);
		countingLabel.text = string.Empty;
	}
	
	public void TogglePlaceBomb() {
		canPlaceBomb = true;
	}
	
	/// <summary>
	/// After 60 seconds it switches to the night skybox and starts the fade in Update, showing
	/// "Darkness" for 2 seconds.
	/// </summary>
	IEnumerator SwitchLights() {
		yield return new WaitForSeconds(60.0f);
		RenderSettings.skybox = SharedController().nightSkybox;
		switchLight = true;
		msgLabel.text = "Darkness";
		msgLabel.gameObject.SetActive(true);
		StartCoroutine(HideMessageLabel());
	}
	
	/// <summary>
	/// After 20 seconds it restores the skybox saved in Start and turns off the goat's fire-rain
	/// effect.
	/// </summary>
	IEnumerator HideFireRainEffect() {
		yield return new WaitForSeconds(20.0f);
		RenderSettings.skybox = SharedController().daySkybox;
		GoatController.SharedController().fireRainEffect.SetActive(false);
	}
	
	/// <summary>
	/// Adds to the progress and caps it at the mission's target. For example, a target of 5, a
	/// count of 4 and a value of 3 give "5/5".
	/// </summary>
	public void UpdateMissionCount(int val = 1) {
		missionCount += val;
		if(missionCount > Controller.SharedController().GetMissionCount()) {
			missionCount = Controller.SharedController().GetMissionCount();
		}
		bombsLabel.text = missionCount.ToString() + "/" + Controller.SharedController().GetMissionCount();
	}
}
