/*
 * Marks the end of a track. When a collider tagged checkTag enters by trigger or collision, every
 * sibling under that collider's parent gets VehicleScript.Stop(1), which sends the whole group
 * back the other way.
 */
using UnityEngine;

public class TrainEndScript : MonoBehaviour {
	
	public string checkTag;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag(checkTag))
		{
			for(int i=0; i<other.transform.parent.childCount; i++)
			{
				GameObject obj = other.transform.parent.GetChild(i).gameObject;
				obj.gameObject.GetComponent<VehicleScript>().Stop(1);
			}
		}
	}
	
	void OnCollisionEnter(Collision other)
	{
		if(other.gameObject.CompareTag(checkTag))
		{
			for(int i=0; i<other.transform.parent.childCount; i++)
			{
				GameObject obj = other.transform.parent.GetChild(i).gameObject;
				obj.gameObject.GetComponent<VehicleScript>().Stop(1);
			}
		}
	}
}
