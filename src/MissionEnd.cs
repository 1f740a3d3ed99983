/*
 * Handles the end-of-mission buttons. Restart and Next first spend energy through
 * Controller.DecreaseEnergy; if that fails, a low-energy window opens instead. Next works only
 * when GameController reports the missions completed. It then advances the mission number, capped
 * at 12, and loads the current environment's gameplay scene asynchronously. Every scene change
 * first places a loading group under the object tagged CenterAnchor.
 */
using UnityEngine;

public class MissionEnd : MonoBehaviour {

	public UILabel killedLabel;
	public UILabel objectsLabel;
	public UILabel scoreLabel;
	public UILabel titleLabel;

	public GameObject middleStar;
	public GameObject leftStar;
	public GameObject rightStar;

	// Use this for initialization
	void Start () {
	}

	public void RestartButtonPressed() {
		if (Controller.SharedController().DecreaseEnergy()) {
			CreateLoadingGroup();
			Application.LoadLevel(Application.loadedLevelName);
		} else {
			LaunchLowEnergyWindow();
		}
	}

	public void NextLevelPressed() {
		if (GameController.SharedController().areMissionCompleted) {
			if (Controller.SharedController().DecreaseEnergy()) {
				Controller.SharedController().missionNumber += 1;
				// At 12 the number stays at 12, but energy has already been spent and the scene
				// still reloads.
				if (Controller.SharedController().missionNumber > 12) {
					Controller.SharedController().missionNumber = 12;
				}
				CreateLoadingGroup();
				Resources.UnloadUnusedAssets();
				// The scene name comes from envNumber, e.g. 2 loads GamePlayScene2.
				Application.LoadLevelAsync("GamePlayScene" + Controller.SharedController().envNumber);
			} else {
				LaunchLowEnergyWindow();
			}
		}
	}
	
	public void MenuButtonPressed() {
		CreateLoadingGroup();
		Application.LoadLevel("MainMenuScene");
	}

	// Creates LoadingGroup
	private void CreateLoadingGroup() {
		GameObject loadingObject = Instantiate(Resources.Load("LoadingGroup")) as GameObject;
		loadingObject.transform.parent = GameObject.FindWithTag("CenterAnchor").transform;
		loadingObject.transform.localPosition = Vector3.zero;
		loadingObject.transform.localScale = new Vector3(360F, 360F, 360F);
	}

	private void LaunchLowEnergyWindow() {
		// Skips opening another window while any object tagged Window exists, so windows don't
		// stack.
		if (GameObject.FindWithTag("Window") == null) {
			CreateWindow(Window.WindowType.kLessEnergy);
		}
	}

	private void CreateWindow(Window.WindowType type) {
		GameObject win = Instantiate(Resources.Load("Window")) as GameObject;
		Window window = win.GetComponent<Window>();
		window.Init(type);
		win.transform.parent = GameObject.FindWithTag("CenterAnchor").transform;
		win.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		win.transform.localPosition = Vector3.zero;
	}

}
