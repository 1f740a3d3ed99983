/*
 * Shows one mission button's state: either just the lock with every star hidden, or the empty star
 * frames with the earned stars filled in.
 */
using UnityEngine;

public class MissionButton : MonoBehaviour {

	public GameObject lockSpriteObject;
	public GameObject[] filledStars;
	public GameObject[] emptyStars;

	// Use this for initialization
	void Start () {
	}

	public void Set(bool lockVisible, int stars) {
		if (lockVisible) {
			lockSpriteObject.SetActive(true);
			for (int i=0; i<emptyStars.Length; i++) {
				filledStars[i].SetActive(false);
				emptyStars[i].SetActive(false);
			}
		} else {
			lockSpriteObject.SetActive(false);
			// Loops over emptyStars, so filledStars needs at least as many entries. With stars 2
			// and three slots, filled stars 1 and 2 show, star 3 hides, and all three frames stay
			// visible.
			for (int i=0; i<emptyStars.Length; i++) {
				if (i+1 <= stars) {
					filledStars[i].SetActive(true);
				} else {
					filledStars[i].SetActive(false);
				}
				emptyStars[i].SetActive(true);
			}
		}
	}
}
