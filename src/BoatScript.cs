/*
 * Holds a boat completely still until a Player-tagged object hits it. It then lets the boat slide
 * and turn, and sets the listed objects falling away from the player's position.
 */
using UnityEngine;

public class BoatScript : MonoBehaviour {
	public ObjectScript[] fallingObjects;
	private bool isHit;
	
	// Use this for initialization
	void Start () {
		if(rigidbody){
			rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
		}
	}
	
	void OnCollisionEnter(Collision other) {
		if (other.transform.tag.Equals("Player")) {
			isHit = true;
			// After the hit the boat can move in X and Z and turn about Y, but keeps its height
			// and cannot tip.
			rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
			if(fallingObjects.Length > 0){
				for(int i = 0; i < fallingObjects.Length; i++){
					// Null entries are skipped. Legacy-animated objects fall only if their
					// animation is playing; Animator-driven ones have their controller cleared and
					// the Animator disabled first.
					if(fallingObjects[i]){
						if(fallingObjects[i].animation){
							if(fallingObjects[i].animation.isPlaying){
								fallingObjects[i].animation.Stop();
								fallingObjects[i].SetupForFall(other.transform.position);
							}
						}else if(fallingObjects[i].GetComponent<Animator>()){
							fallingObjects[i].GetComponent<Animator>().runtimeAnimatorController = null;
							fallingObjects[i].GetComponent<Animator>().enabled = false;
							fallingObjects[i].SetupForFall(other.transform.position);
						}
					}
				}
			}
		}
	}

}
