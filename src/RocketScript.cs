/*
 * Launches a rocket on Activate: turns on particle, frees the rigidbody to move only along y and
 * plays audio, then pushes it up with 1400 each physics step until it passes y = 100 and is
 * destroyed.
 */
using UnityEngine;

public class RocketScript : MonoBehaviour
{
	public GameObject particle;
	private bool isActivated;

    void Start()
    {
    	isActivated = false;
    }

    void FixedUpdate() {
    	if(isActivated) {
    		rigidbody.AddForce (Vector3.up * 1400);
    	}
    }

    void Update()
    {
    	if(isActivated) {
    		if(transform.position.y > 100) {
    			Destroy (gameObject);
    		}
    	}
    }

    public void Activate() {
    	if(!isActivated) {
    		isActivated = true;
    		particle.SetActive(true);
    		rigidbody.isKinematic = false;
    		rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
    		if(gameObject.GetComponent<AudioSource>()) {
    			gameObject.GetComponent<AudioSource>().Play();
    		}
    	}
    }
}
