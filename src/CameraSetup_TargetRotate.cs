/*
 * Runs the NewDefault setup, then replaces its type with TargetRotation, and adds a target.
 */
using UnityEngine;

public class CameraSetup_TargetRotate : CameraSetup_NewDefault {
	public Transform m_target;

	public override void Start() {
		base.Start();
		Type = CameraType.TargetRotation;
	}
}
