/*
 * Plays the character's sound effects through AudioManager: entries from the step and bump lists,
 * and one fixed clip for each death cause.
 */
using UnityEngine;

[System.Serializable]
public class CharacterAudioSet
{
	public AudioClipDataList Steps;
	public AudioClipDataList Bumps;
	public AudioClipDataList Dash;
	public AudioClipData DeathByFalling;
	public AudioClipData DeathByBurnt;
	public AudioClipData DeathBySquished;
	public AudioClipData DeathByCut;
	public AudioClipData DeathByDrown;
	public AudioClipData DeathByHit;
}

public class CharacterAudioController : MonoBehaviour
{
	/// <summary>
	/// Public and serialized, so the clip lists are assigned in the inspector and other scripts can
	/// read them.
	/// </summary>
	[SerializeField]
	public CharacterAudioSet AudioSet;

	public void PlayStep()
	{
        AudioManager.Instance.PlaySFX(AudioSet.Steps.GetRandomClipSet(), false);
	}

	public void PlayBump()
	{
        AudioManager.Instance.PlaySFX(AudioSet.Bumps.GetRandomClipSet(), false);
	}

	public void PlayDead(PlayerCharacter.DeathCause cause)
	{
		// Each cause maps to one clip in AudioSet; a cause not listed here plays no sound.
		if (cause == PlayerCharacter.DeathCause.Fall) {
            AudioManager.Instance.PlaySFX(AudioSet.DeathByFalling, false);
		} else if (cause == PlayerCharacter.DeathCause.Burnt) {
            AudioManager.Instance.PlaySFX(AudioSet.DeathByBurnt, false);
		} else if (cause == PlayerCharacter.DeathCause.Squished) {
            AudioManager.Instance.PlaySFX(AudioSet.DeathBySquished, false);
		} else if (cause == PlayerCharacter.DeathCause.Cut) {
            AudioManager.Instance.PlaySFX(AudioSet.DeathByCut, false);
		} else if (cause == PlayerCharacter.DeathCause.Drown) {
            AudioManager.Instance.PlaySFX(AudioSet.DeathByDrown, false);
		} else if (cause == PlayerCharacter.DeathCause.Hit) {
            AudioManager.Instance.PlaySFX(AudioSet.DeathByHit, false);
		}
	}

	AudioClip GetRandomClipFromArray(AudioClip[] clips)
	{
		// Random.Range with integer bounds excludes the maximum, so the index stays inside the
		// array; an empty array makes the indexing throw.
		int index = Random.Range(0, clips.Length);
		return clips[index];
	}
}
