/*
 * Shows and hides the cutscene letterbox. Appear activates the content and plays its appear clip,
 * while Disappear plays the disappear clip and deactivates the content once the Animation stops
 * playing.
 */
using UnityEngine;
using System.Collections;

public class CutsceneUI : MonoBehaviour 
{	public GameObject m_content;

	public Animation m_animator;

	public AnimationClip m_letterboxAppear;
	public AnimationClip m_letterboxDisappear;

	public void Appear()
	{
		m_content.SetActive(true);
		m_animator.Play(m_letterboxAppear.name);
	}

	public void Disappear()
	{
		m_animator.Play(m_letterboxDisappear.name);
		StartCoroutine(WaitAndHide());
	}

	IEnumerator WaitAndHide()
	{
		while(m_animator.isPlaying)
			yield return null;

		m_content.SetActive(false);
	}
}
