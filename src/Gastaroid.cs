/*
 * Waits for a clear path, then runs forward using physics. Each frame until started, it casts a
 * ray 40 units ahead from 1 unit up. A hit on anything not tagged MetalFence calls Activate once.
 * Collisions free bodies frozen by ObjectScript.
 */
using UnityEngine;

public class Gastaroid : MonoBehaviour {
	private bool shouldMove;
	
	void Start () {
		shouldMove = false;
	}
	
	void Update () {
		if(!shouldMove) {
			RaycastHit hitInfo;
			if(Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 1.0f, transform.position.z), transform.forward, out hitInfo, 40.0f)) {
				if(!hitInfo.transform.tag.Equals("MetalFence")) {
					Activate();
				}
			}
		}
	}
	
	void FixedUpdate() {
		if(shouldMove) {
			rigidbody.velocity = transform.forward*10.0f;
		}
	}
	
	void OnCollisionEnter(Collision other) {
		if(other.gameObject.GetComponent<ObjectScript>() && other.rigidbody && other.rigidbody.constraints == RigidbodyConstraints.FreezeAll) {
			other.rigidbody.constraints = RigidbodyConstraints.None;
		}
	}
	
	public void Activate() {
		// Plays the run animation and counts one achievement step.
		if(!shouldMove) {
			animation.Play("run");
			shouldMove = true;
			GoatController.SharedController().IncreaseAchievementCount(gameObject, 1);
		}
	}
}
