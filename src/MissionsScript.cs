/*
 * Fills the mission-select grid. Each child named MissionButton1 to MissionButtonN shows a lock or
 * its stored stars, with stars looked up only for unlocked missions.
 */
using UnityEngine;

public class MissionsScript : MonoBehaviour {
	
	public GameObject missionsGroup;

	// Use this for initialization
	void Start () {
		for (int i=0; i<missionsGroup.transform.childCount; i++) {
			GameObject childObject = missionsGroup.transform.FindChild("MissionButton" + (i+1)).gameObject;
			MissionButton script = childObject.GetComponent<MissionButton>();
			int stars = 0;
			bool lockVisible = !Controller.SharedController().IsMissionUnlocked(i+1);
			if (!lockVisible) {
				stars = Controller.SharedController().GetStars(i+1);
			}

			script.Set(lockVisible, stars);
		}
		// Once mission 13 is unlocked, button 12 is set again as unlocked with three stars,
		// overriding its stored count.
		bool activated = Controller.SharedController().IsMissionUnlocked(13);
		if (activated) {
			GameObject childObject = missionsGroup.transform.FindChild("MissionButton" + 12).gameObject;
			MissionButton script = childObject.GetComponent<MissionButton>();
			script.Set(!activated, 3);
		}
	}
}
