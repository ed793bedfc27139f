/*
 * At Start, sets the default clip's time to m_offset times its length, so 0.5 starts it halfway.
 */
using UnityEngine;

public class SetAnimationStartTime : MonoBehaviour {
    [Range(0.0f, 1.0f)]
    public float m_offset = 0.0f;

    private Animation m_anim;

    void Start() {
        m_anim = GetComponent<Animation>();
        AnimationState anim = m_anim[m_anim.clip.name];
        anim.time = anim.length * m_offset;
    }
}
