/*
 * Makes a scene prop react to a Player-tagged object: a contact that passes the canCheckForHit
 * gate goes through Hit, which reports it to GoatController, unfreezes the rigidbody, hands
 * hoMove-driven objects to physics, plays a name-based effect and then destroys the object or
 * re-arms it. AddExplosionForce and SetupForFall set flags that FixedUpdate turns into forces
 * every physics step, and coroutines clear those flags and canCheckForHit after fixed delays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectScript : MonoBehaviour
{
	public bool isAnt = false;
	private bool canCheckForHit = true;
	public bool fallingObject = false;
	private bool hitWater = false;
	private Renderer renderer;
	private bool isExploding;
	private bool bringDown;
	private Vector3 explosionPosition;
	private float force;

    void Start()
    {
    	if(animation && transform.FindChild ("Audience")) {
			renderer = transform.FindChild ("Audience").renderer;
		}

		if(gameObject.GetComponent<hoMove>()) {
			rigidbody.useGravity = false;
		}

		// Contains is case-sensitive, hence both spellings; matching objects stay frozen until Hit
		// clears FreezeAll.
		if(transform.name.Contains("tree") || transform.name.Contains("Tree") || transform.name.Contains("fence") || transform.name.Contains("wall") ||
			transform.name.Contains("Fence") || transform.name.Contains("Fance") || transform.name.Contains("Gas_Banner") || transform.name.Contains("Male") ||
			transform.name.Contains("Female") || transform.name.Contains("Signboard") || transform.name.Contains("SunBed") || transform.name.Contains("Rock")) {
			if(rigidbody) {
				rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			}
		}

		// Runs after the freeze above: Metal_Fance1 and Metal_Fence2 match Fance and Fence there,
		// so they are frozen first and then freed here.
		if(transform.name.Equals("Metal_Fance1") || transform.name.Equals("Metal_Fence2")) {
			if(rigidbody) {
				rigidbody.constraints = RigidbodyConstraints.None;
			}
		}
    }

    void FixedUpdate()
    {
    	// Non-falling objects get force 3000 (set by AddExplosionForce) within radius 10; falling
    	// objects get a fixed 5000 within radius 5, or a steady downward push once bringDown is
    	// set.
    	if(isExploding && !fallingObject) {
    		if(rigidbody) {
				rigidbody.AddExplosionForce (force, explosionPosition, 10.0f);
			}
		} else if(fallingObject) {
			if(isExploding) {
				rigidbody.AddExplosionForce (5000.0f, explosionPosition, 5.0f);
			} else if(bringDown) {
				rigidbody.AddForce (Vector3.down * 1000.0f);
			}
		}
    }

    void OnCollisionEnter(Collision other) {
		Hit (other.gameObject);
	}

	void OnTriggerEnter(Collider other) {
		Hit (other.gameObject);
	}

	void Hit(GameObject obj) {
		if (obj.CompareTag ("Player") && canCheckForHit) {
			if(rigidbody && rigidbody.constraints == RigidbodyConstraints.FreezeAll) {
				rigidbody.constraints = RigidbodyConstraints.None;
			}

			// Before hitWater is set, a falling animated object only starts a one-second cooldown
			// on each touch and returns.
			if(fallingObject && rigidbody) {
				if(animation) {
					canCheckForHit = false;
					StartCoroutine (ToggleHit ());
					if(!hitWater) {
						return;
					}
				} else if(gameObject.GetComponent<Animator>()) {
					canCheckForHit = false;
					StartCoroutine (ToggleHit ());
					if(!hitWater) {
						return;
					}
				}
			}

			// Cleared before reporting so a second contact in the same step is not counted.
			canCheckForHit = false;
			GoatController.SharedController().Hit(gameObject, false);

			if(gameObject.GetComponent<hoMove>()) {
				gameObject.GetComponent<hoMove>().Stop();
				rigidbody.useGravity = true;
				collider.isTrigger = false;
				Destroy(gameObject.GetComponent<hoMove>());
			}

			// Appending 1, so Hydrant becomes Hydrant1, stops these exact names matching again;
			// HideWater removes the child at index 0 after 3.5 seconds.
			if(transform.name.Equals("Hydrant") || transform.name.Equals("Grill") ||
				transform.name.Equals("Pack") || transform.name.Equals("Gas_bottle")) {
				transform.name = transform.name + "1";
				if(gameObject.audio) {
					gameObject.audio.Play();
				}
				if(transform.GetChild(0)) {
					transform.GetChild(0).gameObject.SetActive (true);
					StartCoroutine(HideWater(transform.GetChild (0).gameObject));
				}
			} else if(transform.name.Contains("Airplane") || transform.name.Contains("Plane")) {
				GameObject explosion = Instantiate(Resources.Load("explosion05")) as GameObject;
				explosion.transform.position = transform.position;
				Destroy (gameObject, 1.0f);
			} else if(transform.name.Equals("football")) {
				Destroy (gameObject);
			} else if(transform.name == "Barrel6") {
				transform.name = "Barrel7";
				if(transform.GetChild(0)) {
					transform.GetChild(0).gameObject.SetActive (true);
				}
			}

			// An Animation object that is neither playing nor falling keeps canCheckForHit false,
			// since in this block only the final else starts ToggleHit.
			if(animation) {
				if(animation.isPlaying || fallingObject) {
					if(!name.Contains("Ragdoll")) {
						Destroy (gameObject);
					} else {
						animation.Stop();
					}
				}
			} else if(transform.name.Contains("Shrooms") || isAnt) {
				Destroy(gameObject);
			} else if(gameObject.GetComponent<Animator>()) {
				Animator animator = gameObject.GetComponent<Animator>();
				if(animator.runtimeAnimatorController != null || fallingObject) {
					Destroy(gameObject);
				}
			} else {
				StartCoroutine (ToggleHit ());
			}
		} else if(obj.CompareTag("TerrainTag") && obj.layer == 9 && fallingObject) {
			hitWater = true;
		}
	}

	IEnumerator HideWater(GameObject obj) {
		yield return new WaitForSeconds(3.5f);
		Destroy(obj);
	}

	void AddRigidbody(Collision other)
	{
		if(gameObject.GetComponent<Rigidbody>() == null)
		{
			Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
			rigidbody.useGravity = true;
		}
	}

	/// <summary>
	/// Destroy is deferred to the end of the frame, so the lines after it still run; a surviving
	/// object is pushed from pos for two seconds.
	/// </summary>
	void AddExplosionForce(Vector3 pos)
	{
		if(animation) {
			if(animation.isPlaying) {
				Destroy(gameObject);
				animation.Stop();
			}
		} else if(gameObject.GetComponent<Animator>() && gameObject.GetComponent<Animator>().runtimeAnimatorController != null) {
			collider.isTrigger = true;
			Destroy(gameObject);
		}

		if(gameObject.GetComponent<hoMove>()) {
			Destroy (gameObject.GetComponent<hoMove>());
			rigidbody.useGravity = true;
		}

		if(rigidbody && rigidbody.constraints != RigidbodyConstraints.None) {
			rigidbody.constraints = RigidbodyConstraints.None;
		}

		force = 3000.0f;
		isExploding = true;
		explosionPosition = pos;

		StartCoroutine (ToggleExplosion());

	}

	IEnumerator ToggleExplosion() {
		yield return new WaitForSeconds(2);
		isExploding = false;
	}

	IEnumerator ToggleHit() {
		yield return new WaitForSeconds(1);
		canCheckForHit = true;
	}

	/// <summary>
	/// Acts only on falling objects; the collider must be a BoxCollider, its z size is cut to 0.2,
	/// and isExploding stays set because no ToggleExplosion starts here.
	/// </summary>
	public void SetupForFall(Vector3 pos) {
		if(fallingObject) {
			explosionPosition = pos;
			gameObject.AddComponent<Rigidbody>();
			rigidbody.mass = 40;
			rigidbody.angularDrag = 1;
			rigidbody.drag = 1.0f;
			BoxCollider boxCollider = collider as BoxCollider;
			boxCollider.size = new Vector3 (boxCollider.size.x, boxCollider.size.y,0.2f);
			isExploding = true;
		}
	}

	IEnumerator ToggleBringDown() {
		yield return new WaitForSeconds(1);
		bringDown = true;
	}
}
