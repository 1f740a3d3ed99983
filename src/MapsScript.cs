/*
 * Hides the lock buttons in the pro version or on Android; otherwise they stay as set in the
 * scene.
 */
using UnityEngine;

public class MapsScript : MonoBehaviour {
	
	public GameObject lockButtons;
	public GameObject loadingGroup;
	public GameObject normalGroup;
	// Use this for initialization
	void Start () {
		if (Controller.SharedController().isProVersion || Application.platform == RuntimePlatform.Android) {
			lockButtons.SetActive(false);
		}
	}

}
