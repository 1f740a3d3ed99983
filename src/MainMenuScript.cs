/*
 * Sets up the main menu from the shared Controller. It enables the audio source and listener, and
 * shows either the buy-full-version button or the rate button depending on isProVersion. When
 * isAmazon is set, it strips tap handling and visuals from the more-games and rate buttons and
 * hides the rank. It then fills in the world rank and the energy bar. The pro popup opens through
 * ShowProPopup, and Yes sends the player to the store page for the full version.
 */
using UnityEngine;
using System.Collections;

public class MainMenuScript : MonoBehaviour {

	public GameObject energyGroup;
	public GameObject goProWindow;

	public UIButton noButton;
	public UIButton yesButton;

	public UIButton goProButton;
	public UIButton rateButton;
	public UIButton moreGamesButton;

	public UILabel worldRankLabel;

	// Use this for initialization
	void Start () {
		if (Controller.SharedController()) {
			Controller.SharedController().source.enabled = true;
			Controller.SharedController().listener.enabled = true;
			if (Controller.SharedController().isProVersion) {
				goProButton.gameObject.SetActive(false);
				rateButton.gameObject.SetActive(true);
			} else {
				goProButton.gameObject.SetActive(true);
				rateButton.gameObject.SetActive(false);
			}
			if (Controller.SharedController().isAmazon) {
				Destroy(moreGamesButton.GetComponent<TapHandler>());
				Destroy(rateButton.GetComponent<TapHandler>());
				Destroy(moreGamesButton.GetComponent<UIButtonScale>());
				Destroy(rateButton.GetComponent<UIButtonScale>());
				moreGamesButton.transform.FindChild("Label").gameObject.SetActive(false);
				moreGamesButton.transform.FindChild("Sprite").gameObject.SetActive(false);
				rateButton.transform.FindChild("Label").gameObject.SetActive(false);
				rateButton.transform.FindChild("Sprite").gameObject.SetActive(false);
				worldRankLabel.gameObject.SetActive(false);
			}
		}
		UpdateRank();
		UpdateEnergy();
	}

	public void UpdateRank() {
		if (KTGameCenter.SharedCenter()) {
			worldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter().totalScoreRank;
		}

	}

	// Update is called once per frame
	void Update () {
		if (Controller.SharedController()) {
			int diff = Controller.SharedController().GetTimeDiff();
			// Stays true on every frame until the controller's time difference drops, so
			// UpdateEnergy repeats each frame in that period.
			if (diff > Controller.SharedController().refillTime) {
				UpdateEnergy();
			}
		}
	}
	
	public void UpdateEnergy() {
		// Shows a full bar of 8 when no Controller exists.
		int energy = 8;
		if (Controller.SharedController()) {
			energy = Controller.SharedController().GetEnergyCount();
		}
		bool isCritical = false;
		// Three or fewer segments turn the whole bar red.
		if (energy <= 3) {
			isCritical = true;
		}
		for (int i=0; i<energyGroup.transform.childCount; i++) {
			// Children must be named Energy1 to EnergyN; e.g. with 8 children and energy 5,
			// Energy1 to Energy5 show green and 6 to 8 hide, while energy 2 shows two red ones.
			GameObject childObject = energyGroup.transform.FindChild("Energy" + (i+1)).gameObject;
			if (i+1 <= energy) {
				if (isCritical) {
					childObject.GetComponent<UISprite>().spriteName = "RedBar";
				} else {
					childObject.GetComponent<UISprite>().spriteName = "GreenBar";
				}
				childObject.SetActive(true);
			} else {
				childObject.SetActive(false);
			}
		}
	}

	public void YesButtonPressed() {
		GoToPro();
		goProWindow.SetActive(false);
	}

	public void NoButtonPressed() {
		goProWindow.SetActive(false);
	}

	public void ShowProPopup() {
		goProWindow.SetActive(true);
		// The Yes and No buttons are enabled again 0.1 s after the popup opens.
		StartCoroutine(CheckEnabled());
	}

	IEnumerator CheckEnabled() {
		yield return new WaitForSeconds(0.1f);

		noButton.enabled = true;
		yesButton.enabled = true;
	}

	private void GoToPro() {
		// Only Android and iPhone open a store page; on other platforms Yes just closes the
		// window.
		if (Application.platform == RuntimePlatform.Android) {
			Application.OpenURL("market://details?id="+Controller.SharedController().androidProPackageName);
		}else if (Application.platform == RuntimePlatform.IPhonePlayer){
			string addr = "https://itunes.apple.com/us/app/snake-attack-simulator/id" + 
				Controller.SharedController().iosProAppleId + 
				"?ls=1&mt=8";
			print("open url= " + addr);
			
			Application.OpenURL(addr);
		}
	}

}
