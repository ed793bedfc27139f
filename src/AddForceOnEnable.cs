/*
 * Applies a one-off impulse to the assigned rigidbody each time the component is enabled, along a
 * local direction or a random one.
 */
using UnityEngine;

public class AddForceOnEnable : MonoBehaviour {
	public Rigidbody m_rigidBody;

	public bool m_AddRandomForce;

	[Space(10)]
	public float m_forceStrength;
	public Vector3 m_forceDirection;
	
	void OnEnable() {
		if (m_AddRandomForce) {
			// Each axis is drawn from -1 to 1, so the vector's length ranges up to about 1.73 and
			// the impulse varies with it.
			Vector3 direction = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));

			m_rigidBody.AddForce(direction * m_forceStrength, ForceMode.Impulse);
		}
		else {
			m_rigidBody.AddForce(transform.TransformDirection(m_forceDirection) * m_forceStrength, ForceMode.Impulse);
		}
	}
}
