/*
 * On contact with an object tagged Player, plays an explosion at this object and reports the hit
 * to GoatController.
 */
using UnityEngine;

public class ExplosiveScript : MonoBehaviour 
{
	
	void Start()
	{

	}

	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.CompareTag( "Player" )) 
		{
			GameController.SharedController().PlayExplosion(gameObject);
			GoatController.SharedController().Hit(gameObject, false);
		}
	}
}
