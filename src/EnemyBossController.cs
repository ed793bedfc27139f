/*
 * Each public method fires one trigger on the assigned Animator, so callers drive the boss's state
 * machine without knowing its parameter names.
 */
using UnityEngine;

public class EnemyBossController : MonoBehaviour {
	public Animator m_animator;

	/// <summary>
	/// These strings must match the Animator's trigger parameter names exactly, or SetTrigger has
	/// no effect.
	/// </summary>
	private string m_animIDWalk = "Walk";
	private string m_animIDIdle = "Idle";
	private string m_animIDAttack = "BeginAttack";
	private string m_animIDShake = "Shake";
	private string m_animIDSquish = "Squish";

	public void Idle() {
		m_animator.SetTrigger(m_animIDIdle);
	}
	
	public void Walk() {
		m_animator.SetTrigger(m_animIDWalk);
	}
	
	public void Attack() {
		m_animator.SetTrigger(m_animIDAttack);
	}
	
	public void Shake() {
		m_animator.SetTrigger(m_animIDShake);
	}
	
	public void Squish() {
		m_animator.SetTrigger(m_animIDSquish);
	}
}
