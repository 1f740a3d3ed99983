/*
 * Spins the object around the back axis at 50 degrees per second.
 */
using UnityEngine;

public class LoadingSprite : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.back, Time.deltaTime * 50f);
	}
}
