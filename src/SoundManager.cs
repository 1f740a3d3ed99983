/*
 * Plays the game's sounds through a few shared AudioSources, reached through the static
 * SharedController. Play methods that set a clip on hitSource or effects2Source cut off the
 * previous sound on that source, and those that set none replay whatever it last held. Awake picks
 * a background track from a PlayerPrefs index that advances on every Awake, and Start plays an
 * alternating goat sound every 20 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioSource backgroundSource;
	public AudioSource musicSource;
	public AudioSource effectsSource;
	/// <summary>
	/// Shared by most collision sounds; its volume is forced to 0.7 in Awake.
	/// </summary>
	public AudioSource hitSource;
	public AudioSource countDownSource;
	public AudioSource effects2Source;
	/// <summary>
	/// Created in Awake so the bamboo sound plays on its own source and does not cut off hitSource.
	/// </summary>
	private AudioSource rattenBambooSource;
	/// <summary>
	/// PlayRandomSound reads indexes 0 and 1, so this needs at least two clips.
	/// </summary>
	public AudioClip[] goatSounds;
	public AudioClip goatJumpClip;
	public AudioClip metalCollisionClip;
	public AudioClip treeSound;
	public AudioClip cheerSound;
	public AudioClip fallingLeavesClip;
	public AudioClip horseClip;
	public AudioClip[] startingClips;
	public AudioClip missionCompleteSound;
	public AudioClip[] explosionSounds;
	public AudioClip waterClip;
	public AudioClip boltClip;
	public AudioClip otherCollisionClip;
	public AudioClip barrelClip;
	public AudioClip barrel3Clip;
	public AudioClip benchClip;
	public AudioClip busStopClip;
	public AudioClip carClip;
	public AudioClip metalFenceClip;
	public AudioClip palletClip;
	public AudioClip roadBarrierClip;
	public AudioClip signboardClip;
	public AudioClip tireClip;
	public AudioClip trashClip;
	public AudioClip grillClip;
	public AudioClip pumpkinCarrotClip;
	public AudioClip containerClip;
	public AudioClip packClip;
	public AudioClip lightsOutClip;
	public AudioClip monsterClip;
	public AudioClip mailboxClip;
	public AudioClip powerboxClip;
	public AudioClip footballClip;
	public AudioClip evacClip;
	public AudioClip ladderClip;
	public AudioClip gasBottleClip;
	public AudioClip t72Clip;
	public AudioClip wallClip;
	public AudioClip woodenFenceClip;
	public AudioClip rattenbambooClip;
	public AudioClip crateClip;
	public AudioClip[] audienceSounds;
	public AudioClip[] femaleSounds;
	public AudioClip[] animalSounds;
	public AudioClip[] backgroundMusics;
	private static SoundManager sharedInstance;

	void Awake ()
	{
		// Keeps the first instance; later instances still run the rest of Awake, which also
		// advances MusicKey.
		if (sharedInstance == null) {
			sharedInstance = this;
		}

		rattenBambooSource = gameObject.AddComponent<AudioSource>();
		rattenBambooSource.volume = 1.0f;
		rattenBambooSource.playOnAwake = false;
		rattenBambooSource.rolloffMode = AudioRolloffMode.Linear;
		hitSource.volume = 0.7f;

		// GetInt returns 0 when MusicKey was never saved; values past the end are clamped, so a
		// stored 5 with three tracks plays index 2.
		int key = PlayerPrefs.GetInt ("MusicKey");
		if (key >= backgroundMusics.Length) {
			key = backgroundMusics.Length - 1;
		}

		backgroundSource.volume = 0.4f;
		// Track 0 plays at 0.8 instead of 0.4 and lowers the goat's walking sound 0.1 seconds
		// later.
		if (key == 0) {
			backgroundSource.volume = 0.8f;
			StartCoroutine (DecreaseWalkingVolume ());
		}

		backgroundSource.clip = backgroundMusics [key];
		backgroundSource.Play ();
	
		// Stores the next index for the following Awake, wrapping: with three tracks the order is
		// 0, 1, 2, 0.
		key ++;
		if (key >= backgroundMusics.Length) {
			key = 0;
		}
		PlayerPrefs.SetInt ("MusicKey", key);
		PlayerPrefs.Save ();
	}

	IEnumerator DecreaseWalkingVolume ()
	{
		yield return new WaitForSeconds (0.1f);
		GoatController.SharedController ().DecreaseWalkingSourceVolume ();
	}

	void Start ()
	{
		// First call 20 seconds after Start, then every 20 seconds; the string must match the
		// method name.
		InvokeRepeating ("PlayRandomSound", 20.0f, 20.0f);
	}

	IEnumerator PlayStartingClip ()
	{
		yield return new WaitForSeconds (2.0f);
		// Random.Range with ints excludes the upper bound, so any index from 0 to Length - 1 can
		// be picked; the array must not be empty.
		effectsSource.clip = startingClips [Random.Range (0, startingClips.Length)];
		effectsSource.Play ();
		StartCoroutine (IncreaseVolume ());
	}

	IEnumerator IncreaseVolume ()
	{
		yield return new WaitForSeconds (effectsSource.clip.length);
	}

	public void PlayGoatMove ()
	{
	}

	public void PlayWaterSound ()
	{
		effects2Source.clip = waterClip;
		effects2Source.Play ();
	}

	public void PlayBreathFireSound ()
	{
		// Sets no clip, so it replays whatever effects2Source last held.
		effects2Source.Play ();
	}

	public void PlayBox1Sound ()
	{
		// Plays hitSource's current clip, which is the last one any hit method set.
		hitSource.Play ();
	}

	public void PlayStrawSound ()
	{
		hitSource.Play ();
	}

	public void PlayPackSound ()
	{
		hitSource.clip = packClip;
		hitSource.Play ();
	}

	public void PlayArrowRainSound ()
	{
		effects2Source.Play ();
	}

	public void PlayFallingLeavesClip ()
	{
		effects2Source.clip = fallingLeavesClip;
		effects2Source.Play ();
	}

	public void PlayShroomSound ()
	{
		effects2Source.Play ();
	}

	public void PlayPumpkinCarrotSound ()
	{
		hitSource.clip = pumpkinCarrotClip;
		hitSource.Play ();
	}

	public void PlayMetalSound ()
	{
		hitSource.clip = metalCollisionClip;
		hitSource.Play ();
	}

	public void PlayWoodSound ()
	{
		hitSource.clip = otherCollisionClip;
		hitSource.Play ();
	}

	public void PlayTreeSound ()
	{
		hitSource.clip = treeSound;
		hitSource.Play ();
	}

	public void PlayCheerSound ()
	{
		hitSource.clip = cheerSound;
		hitSource.Play ();
	}

	public void PlayExplosionSound ()
	{
		// Picks any explosion clip, the same way PlayStartingClip picks a starting clip.
		effects2Source.clip = explosionSounds [Random.Range (0, explosionSounds.Length)];
		effects2Source.Play ();
	}

	public void PlayAudienceSound ()
	{
		// A random audience clip replaces whatever hitSource was playing.
		hitSource.clip = audienceSounds [Random.Range (0, audienceSounds.Length)];
		hitSource.Play ();

	}

	public void PlayCountDownSound ()
	{
		countDownSource.Play ();
	}

	public void PlayContainerSound ()
	{
		hitSource.clip = containerClip;
		hitSource.Play ();
	}

	public void StopGoatMove ()
	{
	}

	public void PlayBoltClip ()
	{
	}

	public void PlayTimeIncrementSound ()
	{
	}

	public void PlayGrillSound ()
	{
		hitSource.clip = grillClip;
		hitSource.Play ();
	}

	void PlayRandomSound ()
	{
		// Persisted across sessions and toggled each call: a stored 0 becomes 1, and a stored 1
		// becomes 2, which wraps to 0.
		int key = PlayerPrefs.GetInt ("RandomSoundKey");
		key ++;
		if (key > 1) {
			key = 0;
		}
		PlayerPrefs.SetInt ("RandomSoundKey", key);
		PlayerPrefs.Save ();
		AudioClip clip = goatSounds [key];
		effectsSource.clip = clip;
		effectsSource.volume = 1.0f;
		effectsSource.Play ();
	}

	public void PlayCowSound ()
	{
	}

	public void PlayHorseSound ()
	{
		hitSource.clip = horseClip;
		hitSource.Play ();
	}

	public void PlayNeighSound ()
	{
	}

	public void PlayBucketSound ()
	{
	}

	public void PlayBrazierSound ()
	{
	}

	public void PlayBarrel1Sound ()
	{
	}

	public void PlayBarrel2Sound ()
	{
	}

	public void PlayTableSound ()
	{
	}

	public void PlayCoinSound ()
	{
	}

	public void PlayCartSound ()
	{
	}

	public void PlayFlowerSound ()
	{
	}

	public void PlayMissionCompleteSound ()
	{
		effects2Source.clip = missionCompleteSound;
		effects2Source.Play ();
	}
   
	public void PlayFemaleSound ()
	{
		// Random over femaleSounds; the array must hold at least one clip.
		hitSource.clip = femaleSounds [Random.Range (0, femaleSounds.Length)];
		hitSource.Play ();
	}

	public void PlayAnimalSound ()
	{
		hitSource.clip = animalSounds [Random.Range (0, animalSounds.Length)];
		hitSource.Play ();
	}

	public void PlayCarHitClip ()
	{
		hitSource.clip = carClip;
		hitSource.Play ();
	}

	public void PlaySharkSound ()
	{
	}

	public void PlayAnimals20Sound ()
	{
	}

	public void PlayAnimals60Sound ()
	{
	}

	public void PlayGameOverSound ()
	{
	}

	public void PlayHeartSound ()
	{
	}

	public void PlayPoopSound ()
	{
	}

	/// <summary>
	/// Uses effects2Source, so it does not interrupt collision sounds on hitSource.
	/// </summary>
	public void PlayBoltSound ()
	{
		effects2Source.clip = boltClip;
		effects2Source.Play ();
	}

	public void PlayBarrelClip ()
	{
		hitSource.clip = barrelClip;
		hitSource.Play ();
	}

	public void PlayBarrel3Sound ()
	{
		hitSource.clip = barrel3Clip;
		hitSource.Play ();
	}

	public void PlayBenchClip ()
	{
		hitSource.clip = benchClip;
		hitSource.Play ();
	}

	public void PlayBusStopClip ()
	{
		hitSource.clip = busStopClip;
		hitSource.Play ();
	}
   
	public void PlayMetalFence ()
	{
		hitSource.clip = metalFenceClip;
		hitSource.Play ();
	}

	public void PlayPalletClip ()
	{
		hitSource.clip = palletClip;
		hitSource.Play ();
	}

	public void PlayRoadBarrierClip ()
	{
		hitSource.clip = roadBarrierClip;
		hitSource.Play ();
	}

	public void PlaySignboardClip ()
	{
		hitSource.clip = signboardClip;
		hitSource.Play ();
	}

	public void PlayTireClip ()
	{
		hitSource.clip = tireClip;
		hitSource.Play ();
	}

	public void PlayTrashClip ()
	{
		hitSource.clip = trashClip;
		hitSource.Play ();
	}

	public void PlayGoatJumpSound ()
	{
		effects2Source.clip = goatJumpClip;
		effects2Source.Play ();
	}

	public void PlayMonsterSound ()
	{
		hitSource.clip = monsterClip;
		hitSource.Play ();
	}

	public void PlayMailboxSound ()
	{
		hitSource.clip = mailboxClip;
		hitSource.Play ();
	}

	public void PlayPowerBoxSound ()
	{
		hitSource.clip = powerboxClip;
		hitSource.Play ();
	}

	public void PlayEvacSound ()
	{
		hitSource.clip = evacClip;
		hitSource.Play ();
	}

	/// <summary>
	/// The football sound goes on effects2Source rather than hitSource, so it can overlap a
	/// collision sound.
	/// </summary>
	public void PlayFootballSound ()
	{
		effects2Source.clip = footballClip;
		effects2Source.Play ();
	}

	public void PlayLadderSound ()
	{
		hitSource.clip = ladderClip;
		hitSource.Play ();
	}

	public void PlayGasBottleSound ()
	{
		hitSource.clip = gasBottleClip;
		hitSource.Play ();
	}

	public void PlayT72Sound ()
	{
		hitSource.clip = t72Clip;
		hitSource.Play ();
	}

	public void PlayWallSound ()
	{
		hitSource.clip = wallClip;
		hitSource.Play ();
	}

	public void PlayWoodenFenceSound ()
	{
		hitSource.clip = woodenFenceClip;
		hitSource.Play ();
	}

	public void PlayCrateSound ()
	{
		hitSource.clip = crateClip;
		hitSource.Play ();
	}

	public void PlayRattenBambooSound ()
	{
		rattenBambooSource.clip = rattenbambooClip;
		rattenBambooSource.Play ();
	}

	/// <summary>
	/// Returns the instance kept in Awake, or null until some SoundManager has woken.
	/// </summary>
	public static SoundManager SharedController ()
	{
		return sharedInstance;
	}
}
