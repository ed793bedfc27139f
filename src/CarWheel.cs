/*
 * Front wheels steer by easing their parent's local Y angle toward a target. The tire mesh spins
 * by a given amount, and collision callbacks set a grounded flag.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour {
	public enum Position { Front, Rear }
	public Position m_position;

	public bool IsGrounded { get; private set; }

	float m_turnTarget;
	float m_turnSpeed = 10.0f;

	public Transform m_rotateParent;

	private Transform m_tireMesh;

	void Start() {
		m_tireMesh = GetComponentInChildren<MeshRenderer>().transform;
		SetTargetRotation(180.0f);
	}

	void Update() {
		if(m_position == Position.Rear) return;

		Vector3 euler = m_rotateParent.localEulerAngles;
		// With the factor speed times frame time, at 60 fps about a sixth of the remaining gap
		// closes each frame.
		euler.y = Mathf.Lerp(euler.y, m_turnTarget, m_turnSpeed * Time.deltaTime);
		m_rotateParent.localEulerAngles = euler;
	}

	public void SetTargetRotation(float target) {
		m_turnTarget = target;
	}

	public void RotateThroughSpeed(float velocity) {
		Vector3 euler = m_tireMesh.localEulerAngles;
		// The value is added straight to the Z angle, so it works as degrees per call.
		euler.z += velocity;
		m_tireMesh.localEulerAngles = euler;
	}

	void OnCollisionEnter() {
		IsGrounded = true;
	}

	void OnCollisionStay() {
		IsGrounded = true;
	}

	void OnCollisionExit() {
		IsGrounded = false;
	}
}
