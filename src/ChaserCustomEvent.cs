/*
 * Inspector-callable hooks: one plays a sound, and the other activates and starts the chaser, then
 * deactivates this object.
 */
using UnityEngine;

public class ChaserCustomEvent : MonoBehaviour
{
	public AudioClipData audioSet;
	public ChaserGeneric chaserGeneric;

	public void PlayAudio()
	{
        AudioManager.Instance.PlaySFX(audioSet, false);
	}

	public void InitializeChaser()
	{
		chaserGeneric.gameObject.SetActive(true);
		chaserGeneric.InitializeFollow();
		this.gameObject.SetActive(false);
	}
}
