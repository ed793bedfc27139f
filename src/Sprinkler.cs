/*
 * A sprinkler whose stream kills the player and is cut off visually where it strikes. Start is a
 * coroutine that sphere-casts 50 units from the nozzle every 0.1 s until Stop. On a non-trigger
 * hit it kills a Player while in game, removes particles beyond the hit distance and moves the
 * splash there. Stop ends the loop and halts the animation. After 2.1 seconds it plays the head's
 * die clip, silences the audio and hides the listed objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Sprinkler : MonoBehaviour {
	public GameObject m_nozzle1;
	public GameObject m_streamSplash;
	public ParticleSystem m_waterParticleSystem;
    private ParticleSystem.Particle[] m_Particles;
    public PlayerCharacter.DeathCause m_causeOfDeath;
	public Animation m_sprinklerAnimation, m_sprinklerHeadAnimation;
	public AnimationClip m_sprinklerHeadAnimationClipDie;
	public AudioSource m_sprinklerAudioSource;
	public GameObject[] m_objectsToHideOnStop;

	public LayerMask m_LayerMask;
    private bool isAlive = true;
    // Use this for initialization
    IEnumerator Start() {
		while (isAlive) {
			RaycastHit hit;
            if (Physics.SphereCast(m_nozzle1.transform.position, 2.1f, m_nozzle1.transform.forward, out hit, 50, m_LayerMask)) {
                if (hit.collider != null && !hit.collider.isTrigger) {
                    if (hit.collider.tag == "Player" && GameManager.Instance.GameState == GameState.Ingame) {
                        PlayerCharacter.Instance.Die(m_causeOfDeath);
                    }
                    Debug.DrawLine(m_nozzle1.transform.position, hit.point);
                    // Particles are copied out, edited and written back. A remainingLifetime of 0
                    // removes them on the particle system's next update.
                    ParticleSystem.Particle[] particles = new ParticleSystem.Particle[m_waterParticleSystem.particleCount];
                    m_waterParticleSystem.GetParticles(particles);
                    for (int i = 0; i < particles.Length; ++i) {
                        if (Vector3.Distance(m_nozzle1.transform.position, particles[i].position) > Vector3.Distance(m_nozzle1.transform.position, hit.point)) {
                            particles[i].remainingLifetime = 0.0f;
                            particles[i].velocity = new Vector3(0f, 0f, 0f);
                            particles[i].startSize = 0;
                        }
                    }
                    m_waterParticleSystem.SetParticles(particles, m_waterParticleSystem.particleCount);

                    m_streamSplash.SetActive(true);
                    m_streamSplash.transform.position = hit.point;
                } else {
                    // A trigger hit hides the splash. If the cast hits nothing, the splash keeps
                    // its last state.
                    m_streamSplash.SetActive(false);
                }
            }
            yield return new WaitForSeconds(.1f);
		}
    }

	public void Stop () {
		isAlive = false;
		m_sprinklerAnimation.Stop();
		StartCoroutine(StopSequence());
	}

	IEnumerator StopSequence () {
		yield return new WaitForSeconds(2.1f);
		m_sprinklerHeadAnimation.clip = m_sprinklerHeadAnimationClipDie;
		m_sprinklerHeadAnimation.Play();
		m_sprinklerAudioSource.Stop();
		foreach(GameObject obj in m_objectsToHideOnStop) {
			obj.SetActive(false);
		}
	}


}
