/*
 * Walks an animal in a fixed local direction every frame until it touches a Player-tagged object.
 * It then stops, plays an attack animation chosen by its type, reports the hit to GoatController,
 * and walks again three seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnimalScript : MonoBehaviour {
	public enum AnimalType
	{
		kStag,
		kLion,
		kElephant
	};
	public AnimalType animalType;
	private bool isHit;

	// Use this for initialization
	void Start () {
		isHit = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(!isHit){
			Vector3 dir = transform.TransformDirection(Vector3.right);
			// Stags move along local right, elephants along local back and lions along local left,
			// all at 4 units per second in world space.
			if(animalType == AnimalType.kElephant)
				dir = transform.TransformDirection(Vector3.back); 
			else if(animalType == AnimalType.kLion){
				dir = transform.TransformDirection(Vector3.left); 
			}
			transform.Translate(dir * Time.deltaTime * 4, Space.World);
		}
	}

	void OnCollisionEnter(Collision other) {
		if (other.gameObject.CompareTag("Player")) {
			isHit = true;
			this.animation.Stop();
			string animName = "hornAttack1";
			if(animalType == AnimalType.kElephant){
				animName = "TuskComboAttack";
			}else if(animalType == AnimalType.kLion){
				animName = "roar";
			}
			this.animation.Play(animName);
			// Stopping before restarting resets the three-second timer, so on repeated contact
			// movement resumes three seconds after the latest hit.
			StopCoroutine("ToggleHit");
			StartCoroutine("ToggleHit");
			GoatController.SharedController().Hit(transform.gameObject, false);
		}
	}

	IEnumerator ToggleHit(){
		yield return new WaitForSeconds(3);
		isHit = false;
		this.animation.Play("walk");
	}
}
