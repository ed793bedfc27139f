/*
 * On hitting anything not tagged Ground, pushes its rigidbody upward and spins it around the world
 * forward axis.
 */
using UnityEngine;

public class AddAngularForceOnCollision : MonoBehaviour 
{
	Rigidbody m_rb;

	void Start()
	{
		m_rb = GetComponent<Rigidbody>();
	}

	void OnCollisionEnter(Collision col)
	{
		if (col.collider.tag != "Ground") 
		{
			m_rb.AddForce(Vector3.up * 250f);
			m_rb.AddTorque(Vector3.forward * 10000f, ForceMode.Acceleration);
		}
	}
}
