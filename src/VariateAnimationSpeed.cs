/*
 * Gives every animation state on this object a random playback speed at start; for example, base 1
 * with variation 0.2 gives a speed from 0.8 to 1.2. SetSpeed later overrides all the states at
 * once.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
[DisallowMultipleComponent]
public class VariateAnimationSpeed : MonoBehaviour 
{
	public float m_variation;
	public float m_baseSpeed = 1f;

	private void Start()
	{
		float speed = Random.Range(m_baseSpeed - m_variation, m_baseSpeed + m_variation);
		SetSpeed(speed);
	}

	public void SetSpeed(float speed)
	{
		Animation anim = GetComponent<Animation>();
		foreach (AnimationState state in anim)
		{
			state.speed = speed;
		}
	}
}
