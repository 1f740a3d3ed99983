/*
 * Walks the spider along its negative forward axis at 4 units per second until it touches a
 * Player-tagged collider. It then plays the attack animation, reports the hit to GoatController,
 * and walks again after 3 seconds.
 */
using UnityEngine;
using System.Collections;

public class SpiderScript : MonoBehaviour 
{
	private bool isHit;
	
	// Use this for initialization
	void Start () 
	{
		isHit = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(!isHit)
		{
			transform.Translate(-transform.forward * Time.deltaTime * 4, Space.World);
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.tag == "Player")
		{
			isHit = true;
			animation.Stop();
			animation.Play("attack");
			StopCoroutine("ToggleHit");
			StartCoroutine("ToggleHit");
			GoatController.SharedController().Hit(gameObject, false);
		}
	}
	
	IEnumerator ToggleHit()
	{
		yield return new WaitForSeconds(3.0f);
		isHit = false;
		animation.Play("walk");
	}
}
