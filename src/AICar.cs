/*
 * Drives an opponent car with a NavMeshAgent around a looping list of waypoints, starting only
 * after StartRace and its delay. Each frame it feeds rigidbody speed to the child Car's engine
 * audio and wheels, advances to the next waypoint when near, and sets agent speed by distance to
 * the player car.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class AICar : MonoBehaviour 
{
	public AIWaypoint[] m_waypoints;
	public float m_delayBeforeStart;
	public float m_slowDownRadius;

	float m_origSpeed;
	Rigidbody m_rb;
	Car m_car;
	NavMeshAgent m_agent;
	AIWaypoint m_waypointTarget;
	int m_currentWaypointIndex = 0;

	void Start()
	{
		m_agent = GetComponent<NavMeshAgent>();
		// Base speed is captured once, so Update's scaling always starts from it and never
		// compounds.
		m_origSpeed = m_agent.speed;
		m_rb = GetComponent<Rigidbody>();
		m_car = GetComponentInChildren<Car>();
		m_car.Initialize();
	}

	public void StartRace()
	{
		StartCoroutine(StartRoutine());
	}

	IEnumerator StartRoutine()
	{
		yield return new WaitForSeconds(m_delayBeforeStart);
		// Needs at least one waypoint. Until this runs, Update only sets engine audio, because
		// there is no target yet.
		SetWaypoint(m_waypoints[0]);
	}

	void Update()
	{
		float speed = m_rb.velocity.magnitude;
		m_car.EngineAudio(speed);


		if (m_waypointTarget == null) 
		{
			return;
		}

		if (m_waypointTarget.DistanceToWaypoint(transform.position) < 5f) 
		{
			NextWaypoint();
		}

		// At or beyond m_slowDownRadius from the player the agent runs at 60% of base speed, and
		// inside it at full speed. For example, a base of 20 becomes 12 when far away.
		if ((transform.position - PlayerCar.Instance.transform.position).magnitude >= m_slowDownRadius) 
		{
			m_agent.speed = m_origSpeed * 0.6f;
		}
		else 
		{
			m_agent.speed = m_origSpeed;
		}

		m_car.UpdateWheels(speed);
	}

	void SetWaypoint(AIWaypoint wp)
	{
		m_waypointTarget = wp;
		m_agent.SetDestination(wp.Destination);
	}

	void NextWaypoint()
	{
		int wps = m_waypoints.Length;
		m_currentWaypointIndex++;
		// Wraps to loop the track: with 4 waypoints, index 3 becomes 4 % 4 = 0.
		m_currentWaypointIndex = m_currentWaypointIndex % wps;

		SetWaypoint(m_waypoints[m_currentWaypointIndex]);
	}

	void OnTriggerEnter(Collider col)
	{
		if (col.tag == "Player") 
		{
			// Touching a Player-tagged collider pushes this car forward and leaves the player car
			// with 85% of its velocity.
			Vector3 force = transform.forward * 300f;
			m_rb.AddForce(force, ForceMode.Acceleration);
			PlayerCar.Instance.MultiplyVelocity(0.85f);
		}
	}


	void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, m_slowDownRadius);
	}
}
