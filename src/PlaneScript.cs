/*
 * Runs a plane moved by hoMove: movement starts one second after Start, and a Player-tagged
 * trigger contact reports the hit once, drops the plane under gravity and pushes it with force 150
 * for two seconds. Five seconds after the hit, Reset returns it to its start and restarts
 * movement.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlaneScript : MonoBehaviour
{
	private bool isBeingHit;
	private bool canCheckForHit = true;
	private bool isExploding;
	private Vector3 explosionPosition;
	private Vector3 startingPosition;
	private float force;

    void Start()
    {
    	startingPosition = transform.position;
    	StartCoroutine (StartPlane(1.0f));
    }

    void FixedUpdate()
    {
    	if(isExploding && rigidbody) {
			rigidbody.AddExplosionForce (force, explosionPosition, 10.0f);
		}
    }

    void OnTriggerEnter(Collider other) {
		if (other.gameObject.CompareTag ("Player") && canCheckForHit) {
			canCheckForHit = false;
			GoatController.SharedController().Hit(gameObject, false);
			isBeingHit = true;
			// hoMove is stopped but kept, so Reset can start it again.
			if(gameObject.GetComponent<hoMove>()) {
				gameObject.GetComponent<hoMove>().Stop();
				rigidbody.useGravity = true;
				collider.isTrigger = false;
			}
			AddExplosionForce(other.transform.position);
			StartCoroutine (Reset());
		}
	}

	IEnumerator StartPlane(float delay) {
		yield return new WaitForSeconds(delay);
		// Skips the delayed start if the plane was hit during its first second.
		if(!isBeingHit) {
			if(gameObject.GetComponent<hoMove>()) {
				gameObject.GetComponent<hoMove>().StartMove();
			}
		}
	}

	public void PlaySound() {
		if(gameObject.GetComponent<AudioSource>()) {
			gameObject.GetComponent<AudioSource>().Play();
		}
	}

	void AddExplosionForce(Vector3 pos)
	{
		force = 150.0f;
		isExploding = true;
		explosionPosition = pos;
		StartCoroutine (ToggleExplosion());
	}

	IEnumerator Reset() {
		yield return new WaitForSeconds(5);
		// Clears velocity and restores trigger mode without gravity; rotation is set to zero Euler
		// angles, not to the starting rotation.
		rigidbody.velocity = Vector3.zero;
		transform.position = startingPosition;
		isBeingHit = false;
		canCheckForHit = true;
		isExploding = false;
		rigidbody.useGravity = false;
		collider.isTrigger = true;
		transform.eulerAngles = new Vector3(0, 0, 0);
		if(gameObject.GetComponent<hoMove>()) {
			gameObject.GetComponent<hoMove>().StartMove();
		}
	}

	IEnumerator ToggleExplosion() {
		yield return new WaitForSeconds(2);
		isExploding = false;
	}

	IEnumerator ToggleHit() {
		yield return new WaitForSeconds(1);
		canCheckForHit = true;
	}
}
