/*
 * On the first Player collision it activates the linked helicopter, if one is assigned; later hits
 * do nothing.
 */
using UnityEngine;

public class HydrantScript : MonoBehaviour {

	public HelicopterScript copter;
	private bool hasExploded = false;

	void OnCollisionEnter(Collision other) {
		if (other.gameObject.CompareTag("Player")) {
			if (!hasExploded) {
				hasExploded = true;
				if (copter) {
					copter.Activate();
				}
			}
		}
	}
}
