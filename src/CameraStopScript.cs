using UnityEngine;

public class CameraStopScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
}
