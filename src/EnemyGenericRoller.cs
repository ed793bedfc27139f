/*
 * Starts the roller's Animation once, attackDelay seconds after Start. Through the child
 * GenericAnimationProxy's events, action 2 plays a pre-attack sound and action 3 plays the attack
 * sound and particle burst.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Triggers attack and audio clips for the roller enemy.
/// </summary>
public class EnemyGenericRoller : MonoBehaviour {
	private GenericAnimationProxy m_animProxy;

	public AudioClipData m_preAttackClip;
	public AudioClipData m_attackClip;
	public ParticleSystem m_attackParticle;
	public float attackDelay;

	public Animation rollerAnimation;

	private void Start() {
		StartCoroutine(WaitBeforeAnimation());
	}

	private IEnumerator WaitBeforeAnimation() {
		yield return new WaitForSeconds(attackDelay);

		rollerAnimation.Play();
	}

	/// <summary>
	/// The proxy is looked up in children on every enable, so one must exist there. Handlers are
	/// removed in OnDisable so re-enabling does not attach them twice.
	/// </summary>
	private void OnEnable() {
		m_animProxy = GetComponentInChildren<GenericAnimationProxy>();

		m_animProxy.OnAction02 += PreAttackSound;
		m_animProxy.OnAction03 += AttackSound;
	}

	private void OnDisable() {
		m_animProxy.OnAction02 -= PreAttackSound;
		m_animProxy.OnAction03 -= AttackSound;
	}

	private void PreAttackSound() {
		if (m_preAttackClip != null) {
			AudioManager.Instance.PlaySFX(m_preAttackClip, transform.position, false);
		}
	}

	private void AttackSound() {
		if (m_attackClip != null) {
			AudioManager.Instance.PlaySFX(m_attackClip, transform.position, false);
		}

		if (m_attackParticle != null) {
			m_attackParticle.Play();
		}
	}
}
