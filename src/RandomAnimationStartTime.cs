/*
 * Starts the object's default animation clip at a random time within its length.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class RandomAnimationStartTime : MonoBehaviour
{
    private Animation m_anim;

    private void Start()
    {
        m_anim = GetComponent<Animation>();

        AnimationState state = m_anim[m_anim.clip.name];
        state.time = Random.Range(0.0f, state.length);
    }
}
