/*
 * Once initialized, either at Start or through Initialize, eases this object's rotation toward the
 * target's rotation each frame. Lerp clamps its factor, so m_speed times deltaTime above 1 snaps
 * fully.
 */
using UnityEngine;

public class RotateTowardsTarget : MonoBehaviour {
    public Transform m_target;
    private bool m_initialized;

    public bool m_initializeOnStart = true;
    public float m_speed = 15.0f;

    void Start() {
        if (m_initializeOnStart) {
            m_initialized = true;
        }
    }

    public void Initialize() {
        m_initialized = true;
    }

    void Update() {
        if (!m_initialized) {
            return;
        }

        transform.rotation = Quaternion.Lerp(transform.rotation, m_target.rotation, m_speed * Time.deltaTime);
    }
}
