/*
 * Drives a walking person and its physics. While it may move, FixedUpdate sets forward velocity at
 * half of speed with Y fixed at -1. It holds still when hidden and adds a small downward push when
 * off the ground. For two seconds after AddExplosionForce, it applies explosion force every
 * physics step. A Player collision reports the hit to GoatController and destroys the person.
 * ChangeVisibility toggles renderers, collider and physics, and puts it back at its starting
 * height.
 */
using UnityEngine;
using System.Collections;

public class HumanScript : MonoBehaviour {

	public float speed = 2F;
	public AnimationClip attackAnimation;
	public bool canMove = false;
	
	private bool isHit;

	private float maxLimit = 298F;
	private string defaultAnimName;
	private Vector3 targetRotation;
	/// <summary>
	/// Half the collider height; IsGrounded adds a 0.1 margin to it.
	/// </summary>
	private float distToGround;
	private bool isVisible = true;
	private float startYPos;
	private bool isExploding = false;
	private Vector3 explosionPosition;

	void Awake()
	{
		distToGround = collider.bounds.extents.y;
		targetRotation = transform.rotation.eulerAngles;
		isHit = false;
		defaultAnimName = animation.clip.name;
		ChangeRotation();
		// Kept so both visibility branches can reset the height to where the person started.
		startYPos = transform.position.y;
	}

	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate () {
		if (!rigidbody) {
			return;
		}
		if (!rigidbody.isKinematic && !isExploding) {
			if (!isHit && isVisible && canMove) {
				// With speed 2 this gives 1 unit per second along the facing direction; the next
				// line then replaces Y with -1 to keep it pressed down.
				rigidbody.velocity = transform.forward * speed * 0.5f;
				rigidbody.velocity = new Vector3(rigidbody.velocity.x, -1, rigidbody.velocity.z);
			}else if (!isVisible) {
				rigidbody.velocity = Vector3.zero;
			} else if (!IsGrounded()) {
				rigidbody.AddForce(Vector3.down * Time.deltaTime * 10);
			}
		} else if (!rigidbody.isKinematic && isExploding) {
			// Force 3000 within radius 20 of the stored point, repeated every physics step until
			// ToggleExplosion clears isExploding.
			rigidbody.AddExplosionForce(3000, explosionPosition, 20);
		}
	}

	void AddExplosionForce(Vector3 pos) {
		isExploding = true;
		explosionPosition = pos;
		StartCoroutine(ToggleExplosion());
	}

	IEnumerator ToggleExplosion() {
		yield return new WaitForSeconds(2);
		isExploding = false;
	}

	IEnumerator ConfirmChangeVisibility() {
		yield return new WaitForSeconds(0.5f);
		// Hides only if the renderer is still off-screen after half a second.
		if (!renderer.isVisible) {
			ChangeVisibility(false);
		}
	}

	void ChangeVisibility(bool visible) {
		if (isVisible != visible) {
			isVisible = visible;
			foreach (Renderer ren in gameObject.GetComponentsInChildren<Renderer>())
			{
				ren.enabled = visible;
			}
			if (visible) {
				rigidbody.isKinematic = false;
				ChangeRotation();
				rigidbody.useGravity = true;
				animation.Play(defaultAnimName);
				transform.position = new Vector3(transform.position.x, startYPos, transform.position.z);
			} else {
				rigidbody.isKinematic = true;
				// Cancels any pending ToggleExplosion, ToggleHit or rotation coroutine, whose
				// flags are reset just below.
				StopAllCoroutines();
				rigidbody.useGravity = false;
				isHit = false;
				isExploding = false;
				animation.Stop();
				transform.position = new Vector3(transform.position.x, startYPos, transform.position.z);
			}
			collider.enabled = visible;
		}
		renderer.enabled = true;
	}

	private void ChangeRotation() {
		int rnd = Random.Range(5,10);
	}

	/// <summary>
	/// With tRotation 0 it picks an integer angle from 20 to 59 with a random sign; e.g. -30 is
	/// wrapped to 330, and the target yaw becomes the current yaw minus 330.
	/// </summary>
	private IEnumerator SetTargetRotation(float delay, float tRotation) {
		yield return new WaitForSeconds(delay);

		float targetAngle = 0;
		if (tRotation == 0) {
			targetAngle = Random.Range(20,60);
			// Determine the sign of rotation
			int sign = 1;
			// Values 0 to 4 out of 0 to 9 make the sign negative, a half chance.
			if (Random.Range(0,10) < 5) {
				sign = -1;
			}
			targetAngle = targetAngle * sign;
		} else {
			targetAngle = tRotation;
		}
		
		if (targetAngle > 360) {
			targetAngle -= 360;
		} else if (targetAngle < 0) {
			targetAngle += 360;
		}

		targetRotation = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y - targetAngle, transform.eulerAngles.z);

		ChangeRotation();
	}

	void OnCollisionEnter(Collision other) {
		if (other.gameObject.CompareTag("Player")) {
			Collide();
		}
	}
	
	private void Collide() {
		GoatController.SharedController().Hit(gameObject, false);
		canMove = false;
		rigidbody.velocity = Vector3.zero;
		// Velocity is zeroed and movement disabled before the object is destroyed in the same
		// frame.
		Destroy(gameObject);
	}


	IEnumerator ToggleHit(float delay) {
		yield return new WaitForSeconds(delay);

		isHit = false;
		// Walking resumes only while a solid, non-trigger collider exists.
		if (collider && !collider.isTrigger) {
			animation.Stop();
			animation.Play(defaultAnimName);
			rigidbody.velocity = Vector3.zero;
			canMove = true;
		}
	}

	bool IsGrounded() {
		// Casts straight down from the center for half the height plus 0.1, so only ground just
		// under the feet counts.
		return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
	}
}
