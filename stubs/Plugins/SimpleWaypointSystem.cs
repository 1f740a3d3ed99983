// Stands in for Simple Waypoint System's hoMove: moves its object along its waypoints, from the
// first one, at a steady speed, round and round, from StartMove() (or Start, if onStart) until Stop().
using UnityEngine;

public class hoMove : MonoBehaviour
{
	public Transform[] waypoints;
	public float speed = 5f;
	/// <summary>Starts moving on Start, without a script calling StartMove.</summary>
	public bool onStart;

	bool moving;
	int next;

	void Start()
	{
		if (onStart)
			StartMove();
	}

	public void StartMove()
	{
		next = 0;
		moving = waypoints != null && waypoints.Length > 0;
	}

	public void Stop()
	{
		moving = false;
	}

	void Update()
	{
		if (!moving || waypoints[next] == null)
			return;
		Vector3 to = waypoints[next].position - transform.position;
		float step = speed * Time.deltaTime;
		if (to.magnitude <= step)
		{
			transform.position = waypoints[next].position;
			next = (next + 1) % waypoints.Length;
		}
		else
			transform.position = transform.position + to.normalized * step;
	}
}
