/*
 * Drives a bomb that slides along the goat's facing direction, counts down on a label, then spawns
 * an effect, plays a sound and damages nearby objects and humans. Set must run first because it
 * fetches the label and the effect clone is made from the hidden template.
 */
using UnityEngine;
using System.Collections;

public class GoatBombScript : MonoBehaviour
{
	[HideInInspector]
	public UILabel counterLabel;
	public GameObject effect;
	int counter;
	bool shouldMove;
	
	IEnumerator ToggleMove()
	{
		yield return new WaitForSeconds(1.0f);
		shouldMove = false;
	}
	
	public void Set()
	{
		// With a start of 2, the first StartCount shows 1 and the second reaches 0 and detonates.
		counter = 2;
		counterLabel = GameController.SharedController().countingLabel;
		
		
		counterLabel.text = counter.ToString();
		
		// Hidden so only the clones made at detonation are visible.
		effect.SetActive(false);
		
		shouldMove = true;
	}
	
	void FixedUpdate () 
	{
		if(shouldMove)
			rigidbody.AddForce(GoatController.SharedController().transform.TransformDirection(Vector3.forward) * 250.0f * Time.deltaTime);
	}
	
	void StartCount()
	{
		counter--;
		counterLabel.text = counter.ToString();
		if(counter == 0)
		{
			counterLabel.text = string.Empty;
			// Stops any repeating invoke of this method so it cannot count below zero.
			CancelInvoke("StartCount");
			shouldMove = false;
			{
				GameObject eff = Instantiate(effect) as GameObject;
				eff.transform.position = transform.position;
				eff.transform.parent = transform.parent;
				eff.SetActive(true);
				// The bomb is removed 1.5 seconds after reaching zero, while the damage lands at
				// 1.0 seconds (two 0.5 second waits), so pushing these delays past the removal
				// would stop the damage coroutine.
				StartCoroutine(RemoveObject(1.5f));
				Destroy(eff, 2.5f);
			}
			StartCoroutine(StartExplosion());
		}
	}
	
	IEnumerator SetupExplosion()
	{
		yield return new WaitForSeconds(2.0f);
		shouldMove = false;
		GameObject eff = Instantiate(effect) as GameObject;
		eff.transform.position = transform.position;
		eff.transform.parent = transform.parent;
		eff.SetActive(true);
		StartCoroutine(RemoveObject(1.5f));
		Destroy(eff, 2.5f);
		StartCoroutine(StartExplosion());
	}
	
	IEnumerator StartExplosion()
	{
		yield return new WaitForSeconds(0.5f);
		shouldMove = false;
		SoundManager.SharedController().PlayExplosionSound();
		StartCoroutine(ExplosionDamage(collider.bounds.center, 15.0f));
	}
	
	IEnumerator ExplosionDamage(Vector3 center, float radius)
    {
		yield return new WaitForSeconds(0.5f);
        Collider[] hitColliders = Physics.OverlapSphere(center, radius);
        
        for(int i = 0; i < hitColliders.Length; ++i)
        {
			if(hitColliders[i].gameObject != gameObject)
			{
				if(hitColliders[i].tag != "TerrainTag")
        		{
					// Only objects carrying ObjectScript or HumanScript are pushed and reported as
					// hit.
					if(hitColliders[i].gameObject.GetComponent<ObjectScript>() || hitColliders[i].gameObject.GetComponent<HumanScript>())
					{
						hitColliders[i].SendMessage("AddExplosionForce",transform.position,SendMessageOptions.DontRequireReceiver);
						GoatController.SharedController().Hit(hitColliders[i].gameObject,true);
					}
				}
			}
        }
    }
	
	IEnumerator RemoveObject(float delay)
    {
        yield return new WaitForSeconds(delay);
		GameController.SharedController().TogglePlaceBomb();
        Destroy(gameObject);
    }
	
	IEnumerator EndExplosion(float delay, GameObject eff)
    {
        yield return new WaitForSeconds(delay);
        Destroy(eff);
    }
}
