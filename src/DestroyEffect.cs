/*
 * Removes its game object seven seconds after it starts, through a coroutine launched from Start.
 */
using UnityEngine;
using System.Collections;

public class DestroyEffect : MonoBehaviour 
{
	void Start()
	{
		StartCoroutine( DestroyObject() );
	}
	
	IEnumerator DestroyObject()
	{
		yield return new WaitForSeconds( 7 );
		Destroy( gameObject );
	}
	
}
