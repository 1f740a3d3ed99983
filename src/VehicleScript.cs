/*
 * Moves one car of a train group back and forth and knocks the whole group loose when the player
 * touches it. MoveTrain waits, then locks the body to X-only trigger movement so that FixedUpdate
 * drives it at 30 units per second. End markers call Stop(1) to reverse; a player hit calls
 * Stop(-1) on every sibling, which drops the physics locks and starts Reset. canCheckForEnd and
 * canCheckForHit are cooldowns so that one contact isn't handled repeatedly.
 */
using UnityEngine;
using System.Collections;

public class VehicleScript : MonoBehaviour 
{
	/// <summary>
	/// Seconds to wait before the first move, and again after each reversal from Stop(1).
	/// </summary>
	public int startTime;
	private bool isBeingHit;
	private bool shouldStop = true;
	private bool canCheckForHit = true;
	private int destination;
	private Vector3 startPos;
	private Vector3 startRotation;
	private bool canCheckForEnd;
	private bool createNewOne;

	// Use this for initialization
	void Start () 
	{
        createNewOne = false;
        canCheckForEnd = true;
		destination = 1;
		
		startPos = transform.position;
		startRotation = transform.eulerAngles;
		
		StartCoroutine(MoveTrain(startTime));
		
	}
	
	void FixedUpdate()
	{
		if(!shouldStop)
		{
			// An odd destination moves along local left and an even one along local right; Start
			// sets 1, each Stop(1) adds one, and Reset subtracts one.
			if(destination % 2 != 0)
			{
				rigidbody.velocity = transform.TransformDirection(Vector3.left)*30f;
			}
			else
			{
				rigidbody.velocity = transform.TransformDirection(Vector3.right)*30f;
			}
		}
	}
	
	IEnumerator MoveTrain(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(!isBeingHit)
		{
			collider.isTrigger = true;
			rigidbody.useGravity = false;
			// Only X movement stays free, so the car slides along one world axis and cannot turn.
			rigidbody.constraints = RigidbodyConstraints.FreezePositionY|RigidbodyConstraints.FreezePositionZ|RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ;
			
			shouldStop = false;
			
			if(gameObject.GetComponent<AudioSource>())
			{
				gameObject.GetComponent<AudioSource>().Play();
			}
			
			canCheckForEnd = false;
			
			StartCoroutine(ToggleCheckForEnd());
		}
	}
	
	public void Stop(int dest)
	{	
		// Ignored for one second after a move starts or a reversal, so a single end contact isn't
		// counted twice.
		if(!canCheckForEnd)
			return;
		
		if(dest == 1)
		{
			if(!canCheckForEnd)
				return;
			
			destination++;
			isBeingHit = false;
			shouldStop = true;
			StartCoroutine(MoveTrain(startTime));
			canCheckForEnd = false;
			shouldStop = true;
			rigidbody.velocity = Vector3.zero;
			StartCoroutine(ToggleCheckForEnd());
			
			
			
			return;
		}
		
		// A player hit cancels any pending Reset and restarts its five-second countdown, then the
		// car falls freely with no constraints.
		if(dest == 2 || dest == -1)
		{	
			StopCoroutine("MoveTrain");
			StopCoroutine("Reset");
			StartCoroutine("Reset");
			isBeingHit = true;
			shouldStop = true;
		}
		
		rigidbody.velocity = Vector3.zero;
		collider.isTrigger = false;
		rigidbody.useGravity = true;
		rigidbody.constraints = RigidbodyConstraints.None;
		
		
	}
	
	IEnumerator ToggleCheckForEnd()
	{
		yield return new WaitForSeconds(1.0f);
		canCheckForEnd = true;
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.CompareTag("Player") && canCheckForHit)
		{
			canCheckForHit = false;
			GoatController.SharedController().Hit(gameObject, false);
			// Every car under the same parent is knocked loose, not just the one touched.
			for(int i=0; i<transform.parent.childCount; i++)
			{
				GameObject obj = transform.parent.GetChild(i).gameObject;
				obj.gameObject.GetComponent<VehicleScript>().Stop(-1);
			}
			
			if(animation)
			{
				collider.isTrigger = true;
			    animation.Stop();
			}
			else if(gameObject.GetComponent<Animator>())
			{
				collider.isTrigger = true;
				Destroy(gameObject.GetComponent<Animator>());
			}
			
			StartCoroutine(ToggleHit());
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag("Player") && canCheckForHit)
		{
			
			canCheckForHit = false;
			
			GoatController.SharedController().Hit(gameObject, false);
			for(int i=0; i<transform.parent.childCount; i++)
			{
				GameObject obj = transform.parent.GetChild(i).gameObject;
				obj.gameObject.GetComponent<VehicleScript>().Stop(-1);
			}
			Stop(-1);
			
            if (animation)
            {
                collider.isTrigger = true;
                animation.Stop();
            }
            else if (gameObject.GetComponent<Animator>())
            {
                collider.isTrigger = true;
                Destroy(gameObject.GetComponent<Animator>());
            }
			
			StartCoroutine(ToggleHit());
		}
	}
	
	IEnumerator Reset()
	{
		yield return new WaitForSeconds(5f);
		// createNewTrain is shared on GameController, so when several cars reset together only the
		// first spawns a new trainGroup; ToggleNewTrain clears the flag after 0.1 s and destroys
		// this group.
		if(!GameController.SharedController().createNewTrain)
		{
			GameController.SharedController().createNewTrain = true;
			
			Instantiate(GameController.SharedController().trainGroup);
			StartCoroutine(ToggleNewTrain());
		}
		
		isBeingHit = false;
		
		transform.eulerAngles = Vector3.zero;
		transform.position = startPos;
		collider.isTrigger = true;
		
		rigidbody.useGravity = false;
		rigidbody.constraints = RigidbodyConstraints.FreezePositionY|RigidbodyConstraints.FreezePositionZ|RigidbodyConstraints.FreezeRotationX|RigidbodyConstraints.FreezeRotationY|RigidbodyConstraints.FreezeRotationZ;
		
		// Flips destination's parity, so after returning to startPos the car moves opposite to its
		// direction at the time of the hit.
		destination--;
		StartCoroutine(MoveTrain(1f));
		
		
	}
	
	IEnumerator ToggleNewTrain()
	{
		yield return new WaitForSeconds(0.1f);
		GameController.SharedController().createNewTrain = false;
		Destroy(transform.parent.gameObject);
	}
	
	IEnumerator ToggleHit()
	{
		yield return new WaitForSeconds(1f);
		canCheckForHit = true;
	}
}
