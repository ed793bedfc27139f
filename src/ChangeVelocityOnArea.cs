/*
 * Overwrites the velocity of any rigidbody entering the trigger with the fixed m_velocity, unless
 * that collider's game object is listed in m_ignoreObjects.
 */
using UnityEngine;

public class ChangeVelocityOnArea : MonoBehaviour
{
	public Vector3 m_velocity;

	public GameObject[] m_ignoreObjects;

	void OnTriggerEnter(Collider col)
	{
		if (IsIgnoreObject(col.gameObject)) {
			return;
		}

		Rigidbody rigid = col.GetComponent<Rigidbody>();
		if (!rigid) {
			return;
		}

		rigid.velocity = m_velocity;
	}

	bool IsIgnoreObject(GameObject obj)
	{
		for (int i = 0; i < m_ignoreObjects.Length; i++) {
			if (obj == m_ignoreObjects[i]) {
				return true;
			}
		}

		return false;
	}
}
