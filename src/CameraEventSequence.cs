using UnityEngine;
using System.Collections;

/// <summary>
/// A timed camera move: each CameraEvent in turn gives the camera its pose and speed and holds it
/// for its m_duration. When the last one has run, the camera goes back to following the player,
/// unless m_returnToPlayer is off (then the last pose stays until another setup takes over).
/// </summary>
public class CameraEventSequence : MonoBehaviour
{
	public CameraEvent[] m_events;
	public bool m_returnToPlayer = true;

	public bool IsPlaying { get; private set; }

	private Coroutine m_routine;

	/// <summary>
	/// Activating again while running starts the sequence over from its first event.
	/// </summary>
	public void Activate()
	{
		if (m_routine != null)
		{
			StopCoroutine(m_routine);
		}

		m_routine = StartCoroutine(Sequence());
	}

	private IEnumerator Sequence()
	{
		IsPlaying = true;

		for (int i = 0; i < m_events.Length; i++)
		{
			m_events[i].Activate();

			yield return new WaitForSeconds(m_events[i].m_duration);
		}

		if (m_returnToPlayer)
		{
			CameraManager.Instance.ReturnToFollow();
		}

		IsPlaying = false;
		m_routine = null;
	}
}
