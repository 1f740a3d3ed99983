/*
 * When the Player hits it, the helicopter reports the hit to GoatController and activates.
 * Activation releases the rigidbody for vertical movement only, turns on particles and propeller
 * animators, and plays its audio. FixedUpdate then pushes it upward each physics step until Update
 * sees its local height pass 14, freezes it there and starts an hoMove path if one is attached.
 * Landed either leaves a loose, unconstrained body with its effects off, or explodes it when
 * GameController supplied an explosion effect. HydrantScript can also call Activate.
 */
using System.Collections;
using UnityEngine;

public class HelicopterScript : MonoBehaviour {

	private GameObject explosion;
	public GameObject[] particles;
	public Animator[] propellers;
	/// <summary>
	/// Guards Activate so a second collision or hydrant trigger does not restart the climb.
	/// </summary>
	private bool isActivated;
	private bool canFly;

	// Use this for initialization
	void Start () {
		isActivated = false;
		canFly = false;
		// Read from GameController at Start; whether this is null decides what Landed does.
		explosion = GameController.SharedController().explosionEffect;
	}
	
	// Update is called once per frame
	void Update () {
		if (canFly) {
			if (transform.localPosition.y > 14F) {
				canFly = false;
				rigidbody.velocity = Vector3.zero;
				rigidbody.isKinematic = true;
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
				if (gameObject.GetComponent<hoMove>()) {
					gameObject.GetComponent<hoMove>().StartMove();
				}
			}
		}
	}

	void FixedUpdate() {
		if (canFly) {
			rigidbody.AddForce(Vector3.up * 2000);
		}
	}

	void OnCollisionEnter(Collision other) {
		if (other.gameObject.tag== "Player") {
			GoatController.SharedController().Hit(gameObject, false);
			Activate();
		}
	}

	public void Landed() {
		if (explosion == null) {
			rigidbody.isKinematic = false;
			rigidbody.constraints = RigidbodyConstraints.None;
			rigidbody.mass = 1F;
			if (particles.Length > 0) {
				for (int i=0; i<particles.Length; i++) {
					particles[i].SetActive(false);
					// Uses the index of particles, so propellers must have at least as many
					// entries as particles.
					propellers[i].enabled = false;
				}
			}
		} else {
			Explode();
		}
	}

	public void Explode() {
		if (explosion) {
			GameObject expl = Instantiate(explosion) as GameObject;
			expl.AddComponent<DestroyEffect>();
			expl.transform.position = transform.position;
			expl.SetActive(true);
			// The spawned effect is placed at the current position, and the helicopter itself is
			// removed 0.5 s later.
			StartCoroutine(DestroyHelicopter());
			SoundManager.SharedController().PlayExplosionSound();
		}
	}
	IEnumerator DestroyHelicopter() {
		yield return new WaitForSeconds(0.5F);
		Destroy(gameObject);
	}

	public void Activate() {
		if (!isActivated) {
			rigidbody.isKinematic = false;
			rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
			isActivated = true;
			canFly = true;
			if (particles.Length > 0) {
				for (int i=0; i<particles.Length; i++) {
					particles[i].SetActive(true);
					propellers[i].enabled = true;
				}
			}
			if (gameObject.GetComponent<AudioSource>()) {
				gameObject.GetComponent<AudioSource>().Play();
			}
		}
	}
}
