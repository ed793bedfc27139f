/*
 * Once SetActive(true) is called, each frame passes the follow target's rotation to the camera
 * manager's rotation interpolator and then calls its ResetAxis with true, false, true.
 */
using UnityEngine;

public class CameraSetup_ThirdPerson : CameraSetup {
	public Transform m_followTarget;
	public float m_rotateSpeed;

	bool m_active = false;

	void Start() {
		Type = CameraType.ThirdPerson;
	}

	public void SetActive(bool active) {
		m_active = active;
	}

	void Update() {
		if(!m_active) return;

		CameraManager.Instance.RotationInterpolator.SetNewRotationTarget(m_followTarget.rotation);
		CameraManager.Instance.RotationInterpolator.ResetAxis(true, false, true);
	}
}
