/*
 * Repeats an idle-then-attack cycle on a legacy Animation and lets the attack animation decide
 * when the player dies. Events come through a child GenericAnimationProxy: action 1 runs the death
 * check, action 2 plays a pre-attack sound, and action 3 plays the attack sound and particles. The
 * check kills the player if they are within m_deathRadius of the main death point or any extra
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A simple attack manager that can be used for moving & repeatable attacks in a specific space/time.
/// </summary>
public class EnemySimpleAttack : MonoBehaviour {
    public Transform m_deathPoint;

    public Transform[] m_extraDeathPoints;

    public float m_deathRadius = 1f;
    /// <summary>
    /// Wait between attacks, and the first attack also adds m_delayBeforeFirstAttack.
    /// </summary>
    public float m_attackInterval;

    public float m_delayBeforeFirstAttack;

    public Animation m_animator;
    public AnimationClip m_clipIdle;
    public AnimationClip m_clipAttack;

    public PlayerCharacter.DeathCause m_deathCause;

    private GenericAnimationProxy m_animProxy;

    public AudioClipData m_preAttackClip;
    public AudioClipData m_attackClip;
    public ParticleSystem m_attackParticle;

    private void OnDrawGizmos() {
        Gizmos.color = Color.red;

        if (m_deathPoint) {
            Gizmos.DrawWireSphere(m_deathPoint.position, m_deathRadius);
        }

        if (m_extraDeathPoints != null && m_extraDeathPoints.Length >= 0) {
            for (int i = 0; i < m_extraDeathPoints.Length; i++) {
                Gizmos.DrawWireSphere(m_extraDeathPoints[i].position, m_deathRadius);
            }
        }
    }

    private void Start() {
        StartCoroutine(Sequence());
    }

    private void OnEnable() {
        m_animProxy = GetComponentInChildren<GenericAnimationProxy>();
        m_animProxy.OnAction01 += CheckDeath;
        m_animProxy.OnAction02 += PreAttackSound;
        m_animProxy.OnAction03 += AttackSound;
    }

    private void OnDisable() {
        m_animProxy.OnAction01 -= CheckDeath;
        m_animProxy.OnAction02 -= PreAttackSound;
        m_animProxy.OnAction03 -= AttackSound;
    }

    private IEnumerator Sequence() {
        if (m_clipIdle) {
            CrossFade(m_clipIdle);
        }

        // The first pass waits interval plus delay, e.g. 3 + 2 = 5 s. Later passes wait 3 s
        // because the delay is zeroed below.
        yield return new WaitForSeconds(m_attackInterval + m_delayBeforeFirstAttack);

        CrossFade(m_clipAttack);

        // Waits until everything on the Animation, including the attack clip, stops playing before
        // the next cycle.
        while (m_animator.isPlaying) {
            yield return null;
        }

        m_delayBeforeFirstAttack = 0f;

        // Each cycle starts a new coroutine instead of looping, and it begins only after this
        // one's work is done.
        StartCoroutine(Sequence());
    }

    /// <summary>
    /// Uses &lt;=, so a player exactly at the radius dies. Die can be called more than once in one
    /// check if several points are in range.
    /// </summary>
    public void CheckDeath() {
        float distance = (PlayerCharacter.Instance.transform.position - m_deathPoint.transform.position).magnitude;

        if (distance <= m_deathRadius) {
            PlayerCharacter.Instance.Die(m_deathCause);
        }

        for (int i = 0; i < m_extraDeathPoints.Length; i++) {
            distance = (PlayerCharacter.Instance.transform.position - m_extraDeathPoints[i].transform.position).magnitude;

            if (distance <= m_deathRadius) {
                PlayerCharacter.Instance.Die(m_deathCause);
            }
        }
    }

    /// <summary>
    /// The clip is found by name on m_animator, so it must be added to that Animation component.
    /// </summary>
    private void CrossFade(AnimationClip clip, float fadeTime = 0.2f) {
        m_animator.CrossFade(clip.name, fadeTime);
    }

    private void PreAttackSound() {
		if (m_preAttackClip != null) {
			// Unlike AttackSound, this passes the transform rather than its position.
			AudioManager.Instance.PlaySFX(m_preAttackClip, transform, false);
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
