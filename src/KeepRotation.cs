/*
 * Reapplies every frame the world Euler rotation captured in Start.
 */
using UnityEngine;

public class KeepRotation : MonoBehaviour
{
	private Vector3 m_orig;

	private void Start()
	{
		m_orig = transform.eulerAngles;
	}

	private void Update()
	{
		transform.eulerAngles = m_orig;
	}
}
