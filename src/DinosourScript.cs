/*
 * Walks the creature along its left axis, or right for kDinosour2, at four units per second until
 * it touches the player. It then stops walking, plays an attack or bite animation, reports the hit
 * to GoatController, and resumes walking after three seconds.
 */
using UnityEngine;
using System.Collections;

public class DinosourScript : MonoBehaviour 
{
    public enum DinosourType
    { 
        kDinosour1,
        kDinosour2
    }
	
	public DinosourType type = DinosourType.kDinosour1;
	
    bool isHit;

    void Start()
	{
	    isHit = false;
	}

	void Update() 
	{
	    if (!isHit) 
		{
	        Vector3 dir = transform.TransformDirection(Vector3.left);;

	        if (type == DinosourType.kDinosour2) 
			{
	            dir = transform.TransformDirection(Vector3.right);
	        }

	        transform.Translate(dir * Time.deltaTime * 4, Space.World);
	    }
	}
    
    void OnCollisionEnter(Collision other)
    {
	    if (other.gameObject.CompareTag("Player")) 
		{
            isHit = true;
		    animation.Stop();
		    if (type == DinosourType.kDinosour2) 
			{
		        animation.Play("attack");
		    }
			else 
			{
		        animation.Play("bite");
		    }

		    // Each new contact with the player restarts the timer.
		    StopCoroutine( "ToggleHit" );
		    StartCoroutine( "ToggleHit" );
		    GoatController.SharedController().Hit(gameObject, false);
		}
	}
	
	IEnumerator ToggleHit()
	{
		yield return new WaitForSeconds( 3 );
		isHit = false;
		animation.Play("walk");
	}
}
