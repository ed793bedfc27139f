/*
 * Runs an endless attack loop, started in Start. After an initial delay, each cycle enables the
 * death object and starts the attack sound and every water particle system for m_attackDuration
 * seconds. It then stops them all and waits m_attackInterval seconds before the next cycle.
 */
using UnityEngine;
using System.Collections;

public class FireHydrantHenchman : MonoBehaviour {

	public GameObject m_deathObject;
	public ParticleSystem[] m_waterParticleSystems;
	public AudioClipData m_attackAudio;
	private AudioSource m_attackAudioSource;
	public float m_attackDuration;
	public float m_attackInterval;
	public float m_delayBeforeFirstAttack;

	// Use this for initialization
	void Start ()
	{
		StartCoroutine (Sequence ());
	}

	IEnumerator Sequence ()
	{
		yield return new WaitForSeconds (m_delayBeforeFirstAttack);

		while (true) 
		{
			m_deathObject.SetActive (true);
			// The returned source is kept so this cycle's sound can be stopped when the attack
			// phase ends.
			m_attackAudioSource = AudioManager.Instance.PlaySFX (m_attackAudio, transform, true);
			foreach (var waterParticle in m_waterParticleSystems) 
			{
				waterParticle.Play ();
			}
			yield return new WaitForSeconds (m_attackDuration);

			foreach (var waterParticle in m_waterParticleSystems) 
			{
				waterParticle.Stop ();
			}
			m_deathObject.SetActive (false);
			m_attackAudioSource.Stop ();
			yield return new WaitForSeconds (m_attackInterval);
		}
	}
}
