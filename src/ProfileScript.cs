/*
 * Fills profile labels from the Controller and KTGameCenter singletons and plays preview
 * animations on goatAnim. UpdateRanks runs at Start and skips each label group whose singleton is
 * missing. The four Anim buttons each stop the current sound, play one clip and one named
 * animation, then return to idleFloor when that animation ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProfileScript : MonoBehaviour
{
	public UILabel totalKillsLabel;
	public UILabel totalKillsWorldRankLabel;
	public UILabel totalScoreLabel;
	public UILabel totalScoreWorldRankLabel;
	public UILabel highScoreLabel;
	public UILabel highScoreWorldRankLabel;
	public UILabel goatLevelLabel;
	public Animation goatAnim;
	/// <summary>
	/// Needs at least four clips; the buttons use indexes 0 to 3 in order.
	/// </summary>
	public AudioClip[] clips;

	void Start ()
	{
		UpdateRanks ();
	}
   

	public void UpdateRanks ()
	{
		if (Controller.SharedController ()) {
			totalKillsLabel.text = "Total Kills: " + Controller.SharedController ().GetTotalKills ();
			totalScoreLabel.text = "Total Score: " + Controller.SharedController ().GetTotalScore ();
			highScoreLabel.text = "High Score: " + Controller.SharedController ().GetHighScore ();
			goatLevelLabel.text = "Your " + Controller.SharedController ().characterName + " is Level: " + Controller.SharedController ().GetLevel ();
		}

		if (KTGameCenter.SharedCenter ()) {
			totalKillsWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter ().killingsRank;
			totalScoreWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter ().totalScoreRank;
			highScoreWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter ().highScoreRank;
		}

		// With isAmazon the rank labels and LeaderboardButton are hidden, and the stat labels move
		// down 32 units to close the gap.
		if (Controller.SharedController () && Controller.SharedController ().isAmazon) {
			totalKillsWorldRankLabel.gameObject.SetActive (false);
			totalScoreWorldRankLabel.gameObject.SetActive (false);
			highScoreWorldRankLabel.gameObject.SetActive (false);
		
			totalKillsLabel.transform.localPosition = new Vector3 (totalKillsLabel.transform.localPosition.x, totalKillsLabel.transform.localPosition.y - 32, totalKillsLabel.transform.localPosition.z);
			totalScoreLabel.transform.localPosition = new Vector3 (totalScoreLabel.transform.localPosition.x, totalScoreLabel.transform.localPosition.y - 32, totalScoreLabel.transform.localPosition.z);
			highScoreLabel.transform.localPosition = new Vector3 (highScoreLabel.transform.localPosition.x, highScoreLabel.transform.localPosition.y - 32, highScoreLabel.transform.localPosition.z);
			GameObject.Find ("LeaderboardButton").SetActive (false);
		}
	}

	public void Anim1Pressed ()
	{
		goatAnim.audio.Stop ();
		goatAnim.audio.clip = clips [0];
		goatAnim.audio.Play ();
		PlayAnim ("biteFloor");
	}

	public void Anim2Pressed ()
	{
		goatAnim.audio.Stop ();
		goatAnim.audio.clip = clips [1];
		goatAnim.audio.Play ();
		PlayAnim ("biteStandPoseNormal");
	}

	public void Anim3Pressed ()
	{
		goatAnim.audio.Stop ();
		goatAnim.audio.clip = clips [2];
		goatAnim.audio.Play ();
		PlayAnim ("biteStandPoseAgressive");
	}

	public void Anim4Pressed ()
	{
		goatAnim.audio.Stop ();
		goatAnim.audio.clip = clips [3];
		goatAnim.audio.Play ();
		PlayAnim ("death");
	}

	void PlayAnim (string animName)
	{
		// StopCoroutine with a name only stops coroutines started by that name, which is why
		// ReturnToIdle is started with a string; pressing Anim4 halfway through Anim1 cancels the
		// old timer, so idleFloor waits for the full death clip.
		StopCoroutine ("ReturnToIdle");
		goatAnim.Stop ();
		goatAnim.Play (animName);
		// The named clip must exist on goatAnim, since its length sets the delay.
		StartCoroutine ("ReturnToIdle", goatAnim.GetClip (animName).length);
	}

	IEnumerator ReturnToIdle (float delay)
	{
		yield return new WaitForSeconds (delay);
		goatAnim.Play ("idleFloor");
	}
}
