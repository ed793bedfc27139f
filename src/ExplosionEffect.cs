using UnityEngine;
using System.Collections;

/// <summary>
/// Explosion built as a child of a breakable object. Play detaches it, so it keeps playing after
/// its owner hides itself, plays every particle system in it and removes it once they are done.
/// </summary>
public class ExplosionEffect : MonoBehaviour {

	private ParticleSystem[] m_particles;

	public void Play () {
		// RacingScoreObject deactivates itself right after this call, which would hide a child.
		transform.parent = null;

		m_particles = GetComponentsInChildren<ParticleSystem> ();

		for (int i = 0; i < m_particles.Length; i++) {
			m_particles[i].Play ();
		}

		StartCoroutine (DestroyWhenFinished ());
	}

	private IEnumerator DestroyWhenFinished () {
		// One frame first, so systems that just started count as playing.
		yield return null;

		while (IsPlaying ()) {
			yield return null;
		}

		Destroy (gameObject);
	}

	private bool IsPlaying () {
		for (int i = 0; i < m_particles.Length; i++) {
			if (m_particles[i].isPlaying) {
				return true;
			}
		}

		return false;
	}
}
