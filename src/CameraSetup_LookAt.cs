/*
 * Holds a camera that is switched off at Start and gives out its position and rotation as a pair
 * for a look-at shot.
 */
using UnityEngine;

public class CameraSetup_LookAt : CameraSetup {
	public Camera m_camera;

	void Start() {
		m_camera.enabled = false;

		Type = CameraType.LookAt;
	}

	public PositionRotationPair GetCameraTransformData() {
		return new PositionRotationPair(m_camera.transform.position, m_camera.transform.rotation);
	}
}
