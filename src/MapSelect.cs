/*
 * Hides the locks on maps 2 to 4 whose unlock level the player's level has reached, or all of them
 * in the pro version.
 */
using UnityEngine;

public class MapSelect : MonoBehaviour {

	public GameObject lock2;
	public GameObject lock3;
	public GameObject lock4;

	// Use this for initialization
	void Start () {
		if (!Controller.SharedController().isProVersion) {
			int level = Controller.SharedController().GetLevel();
			// Each map is checked on its own, so it unlocks whenever the level reaches its own
			// threshold.
			if (level >= Controller.SharedController().scene2UnlockLevel) {
				lock2.SetActive(false);
			}
			if (level >= Controller.SharedController().scene3UnlockLevel) {
				lock3.SetActive(false);
			}
			if (level >= Controller.SharedController().scene4UnlockLevel) {
				lock4.SetActive(false);
			}
		} else {
			lock2.SetActive(false);
			lock3.SetActive(false);
			lock4.SetActive(false);
		}
	}
}
