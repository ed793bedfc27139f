/*
 * Holds start and end nodes and a rotation speed that defaults to one.
 */
using UnityEngine;

public class CameraSetup_SmoothRotation : CameraSetup {
	public Transform m_startNode, m_endNode;
	public float m_rotateSpeed = 1.0f;

	void Start() {
		Type = CameraType.SmoothRotation;
	}
}
