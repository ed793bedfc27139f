/*
 * Plays its sound on the first collision, then removes only this component, so later collisions
 * stay silent.
 */
using UnityEngine;

public class PlayAudioOnCollision : MonoBehaviour
{
	public AudioClipData m_audio;

	public void OnCollisionEnter(Collision coll)
	{
		AudioManager.Instance.PlaySFX(m_audio, gameObject.transform.position); 
		Destroy(this);
	}
}
