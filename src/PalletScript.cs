/*
 * Moves a pallet on the y axis and switches heli: a static pallet activates heli while the player
 * stands on it, while a moving pallet rises 0.1 per frame after Elevate until StopElevate, and
 * sinks back once the player steps off.
 */
using UnityEngine;

public class PalletScript : MonoBehaviour
{
	public bool movingPallet = false;
	public Huey heli;
	private bool shouldMove;
	private bool moveUp;
	private float standTime;

    void Start()
    {
    	standTime = 0.0f;
        shouldMove = false;
        moveUp = false;
    }

    void Update()
    {
    	if(movingPallet) {
	    	if(shouldMove) {
	    		if(moveUp) {
	    			transform.position = new Vector3(transform.position.x, transform.position.y + 0.1f, transform.position.z);
	    		}
	    	} else {
	    		// Sinks 0.6 per frame and clamps at zero: from y = 0.4 one step gives -0.2, which
	    		// is set to 0.
	    		if(transform.position.y > 0.0f) {
	    			transform.position = new Vector3(transform.position.x, transform.position.y - 0.6f, transform.position.z);
	    			if(transform.position.y < 0.0f) {
	    				transform.position = new Vector3(transform.position.x, 0.0f, transform.position.z);
	    			}
	    		}
	    	}
	    }
    }


     void OnCollisionEnter(Collision other)
    {
    	if(other.gameObject.tag == "Player") {
    		if(!movingPallet) {
    			heli.Activate();
    		}
    	}
    }

    void OnCollisionExit(Collision other)
    {
    	if(other.gameObject.tag == "Player") {
    		if(movingPallet) {
    			shouldMove = false;
    			moveUp = false;
    			standTime = 0.0f;
    			shouldMove = false;
    		} else {
	    		heli.Deactivate();
	    	}
    	}
    }

    public void Elevate() {
    	// Ignored while already moving, so repeated calls do not restart the rise.
    	if(!shouldMove) {
    		shouldMove = true;
    		moveUp = true;
    	}
    }

    public void StopElevate() {
    	moveUp = false;
    }
}
