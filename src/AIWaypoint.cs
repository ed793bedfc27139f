/*
 * A scene marker whose world position is an AI destination. Distance to it decides when AI cars
 * advance.
 */
using UnityEngine;

public class AIWaypoint : MonoBehaviour 
{
	public Vector3 Destination 
	{
		get { return transform.position; }
	}

	public float DistanceToWaypoint(Vector3 target)
	{
		return (target - transform.position).magnitude;
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 2f);
	}
}
