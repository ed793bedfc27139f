/*
 * Gives out another transform's current rotation as the new Y rotation target.
 */
using UnityEngine;

public class CameraSetup_NewYRotation : CameraSetup {
	public Transform m_takeRotationFrom;

	void Start() {
		Type = CameraType.NewYRotation;
	}

	public Quaternion GetTargetRotation() {
		return m_takeRotationFrom.rotation;
	}
}
