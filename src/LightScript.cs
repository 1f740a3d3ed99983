/*
 * Calls Activate on the linked helicopter when a collider tagged Player hits this object.
 */
using UnityEngine;

public class LightScript : MonoBehaviour {
	
    public HelicopterScript copter;

	// Use this for initialization
	void Start () 
    {
	
	}
	
	void OnCollisionEnter(Collision other) 
    {
	    if (other.transform.gameObject.tag == "Player")
        {
            copter.Activate();
        }
	}
}
