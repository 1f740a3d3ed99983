/*
 * Moves a helicopter up and down with physics forces after Activate. In OnlyUpDown mode it bobs
 * between local heights 0 and 8 by flipping moveUp. Deactivate can stop it and Activate can start
 * it again; once stopped, FixedUpdate pulls it down and makes it kinematic when it drops below 0.
 * In the other mode it launches once and rises to local height 11. It then hovers with gravity off
 * and hands control to hoMove if present.
 */
using UnityEngine;

public class Huey : MonoBehaviour {

	public bool OnlyUpDown = true;
	public Transform centerObject;
	private bool shouldMove = false;
	/// <summary>
	/// Only used outside OnlyUpDown mode, so that launch happens a single time.
	/// </summary>
	private bool alreadyLaunched = false;

	private bool moveUp = true;

	// Use this for initialization
	void Start () {
		rigidbody.isKinematic = true;
		alreadyLaunched = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (shouldMove) {
			if (OnlyUpDown) {
				if (transform.localPosition.y >= 8) {
					moveUp = false;
				} else if (transform.localPosition.y <= 0) {
					moveUp = true;
				}
			} else {
				if (transform.localPosition.y >= 11F) {
					rigidbody.useGravity = false;
					rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
					shouldMove = false;
					rigidbody.velocity = Vector3.zero;
					if (gameObject.GetComponent<hoMove>()) {
						gameObject.GetComponent<hoMove>().StartMove();
					}
				}
			}
		}
	}

	void FixedUpdate() {
		if (shouldMove) {
			if (moveUp) {
				rigidbody.AddForce(Vector3.up * 15);
			} else {
				rigidbody.AddForce(Vector3.down * 10);
			}
		} else {
			// The settle-down branch only applies in OnlyUpDown mode; a launched copter keeps its
			// frozen hover.
			if (transform.localPosition.y > -0.1f && OnlyUpDown) {
				rigidbody.AddForce(Vector3.down * 10);
			}
			if (transform.localPosition.y < 0 && OnlyUpDown && !rigidbody.isKinematic) {
				rigidbody.isKinematic = true;
			}
		}
	}

	public void Activate() {
		if (OnlyUpDown) {
			if (!shouldMove) {
				StartCopter();
			}
		} else {
			if (!alreadyLaunched) {
				alreadyLaunched = true;
				StartCopter();
			}
		}
	}

	private void StartCopter() {
		rigidbody.isKinematic = false;
		shouldMove = true;
		rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
		PlaySound();
	}

	/// <summary>
	/// Only OnlyUpDown copters stop moving here, but the sound stops in both modes.
	/// </summary>
	public void Deactivate() {
		if (OnlyUpDown) {
			if (shouldMove) {
				shouldMove = false;
			}
		}
		StopSound();
	}

	private void PlaySound() {
		if (gameObject.GetComponent<AudioSource>()) {
			gameObject.GetComponent<AudioSource>().Play();
		}
	}

	private void StopSound() {
		if (gameObject.GetComponent<AudioSource>()) {
			gameObject.GetComponent<AudioSource>().Stop();
		}
	}
}
