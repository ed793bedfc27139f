/*
 * Keeps a camera, switched off at Start, and a player transform, and gives out each one's position
 * and rotation as a pair for moving to a new location.
 */
using UnityEngine;

public class CameraSetup_NewLocation : CameraSetup {
	public Camera m_newCamera;
	public Transform m_newPlayerPos;

	void Start() {
		m_newCamera.enabled = false;
		Type = CameraType.NewLocation;
	}

	public PositionRotationPair GetCameraTransformData() {
		return new PositionRotationPair(m_newCamera.transform.position, m_newCamera.transform.rotation);
	}

	public PositionRotationPair GetPlayerPosData() {
		return new PositionRotationPair(m_newPlayerPos.position, m_newPlayerPos.rotation);
	}
}
