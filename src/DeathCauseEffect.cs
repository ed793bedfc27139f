/*
 * Shows a short animated text popup. A death cause becomes a randomly chosen exclamation, a racing
 * pickup becomes a "+points" label, and the final lap uses a fixed message. Each entry point
 * writes the same string into every Text in m_texts, shows m_content, plays the Animation and
 * starts a coroutine that hides m_content once the animation is no longer playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeathCauseEffect : MonoBehaviour {
	public GameObject m_content;
	public Animation m_animator;
	public Text[] m_texts;

	private string[] m_fallDeathTexts = new string[] {
		"OH NO!",
		"UH OH!",
		"NOOOO!"
	};

	private string[] m_burnDeathTexts = new string[] {
		"BURRRN!",
		"HOT!"
	};

	private string[] m_cutDeathTexts = new string[] {
		"SLICED!",
		"CUT!"
	};

	private string[] m_drownDeathTexts = new string[] {
		"GRPLBLPR!",
		"AIR?!"
	};

	private string[] m_squishDeathTexts = new string[] {
		"SPLAT!",
		"SQUISH!"
	};

	private string[] m_hitDeathTexts = new string[] {
		"OUCH!",
		"WHY?!"
	};

	private string m_finalLapText = "FINAL LAP!";

	public void Animate(PlayerCharacter.DeathCause cause) {
		// A cause that matches none of the branches below leaves this empty, so the popup still
		// appears and animates with blank text.
		string s = string.Empty;

		if (cause == PlayerCharacter.DeathCause.Fall) {
			s = GetRandomStringFromArray (m_fallDeathTexts);
		} else if (cause == PlayerCharacter.DeathCause.Burnt) {
			s = GetRandomStringFromArray (m_burnDeathTexts);
		} else if (cause == PlayerCharacter.DeathCause.Drown) {
			s = GetRandomStringFromArray (m_drownDeathTexts);
		} else if (cause == PlayerCharacter.DeathCause.Cut) {
			s = GetRandomStringFromArray (m_cutDeathTexts);
		} else if (cause == PlayerCharacter.DeathCause.Squished) {
			s = GetRandomStringFromArray (m_squishDeathTexts);
		} else if (cause == PlayerCharacter.DeathCause.Hit) {
			s = GetRandomStringFromArray (m_hitDeathTexts);
		}

		for (int i = 0; i < m_texts.Length; i++) {
			m_texts [i].text = s;
		}

		m_content.SetActive (true);
		m_animator.Play ();

		StartCoroutine (WaitAndHide());
	}

	public void AnimateRacingObject (int points) {
		string s = "+" + points.ToString();

		for (int i = 0; i < m_texts.Length; i++) {
			m_texts[i].text = s;
		}

		// Turning the content off and on again restarts it if an earlier popup is still visible;
		// Animate does not do this.
		m_content.SetActive (false);
		m_content.SetActive (true);

		m_animator.Play();

		StartCoroutine (WaitAndHide());
	}

	public void AnimateFinalLap () {
		for (int i = 0; i < m_texts.Length; i++) {
			m_texts[i].text = m_finalLapText;
		}

		m_content.SetActive (false);
		m_content.SetActive (true);

		m_animator.Play();

		StartCoroutine (WaitAndHide());
	}

	/// <summary>
	/// The int overload of Random.Range excludes the upper bound, so three fall texts give an index
	/// of 0, 1 or 2. An empty array makes the index access throw.
	/// </summary>
	private string GetRandomStringFromArray (string[] texts) {
		int i = Random.Range (0, texts.Length);
		return texts[i];
	}

	/// <summary>
	/// Polls once per frame. Each call to an Animate method starts its own coroutine, and each one
	/// hides m_content when the animation stops.
	/// </summary>
	private IEnumerator WaitAndHide () {
		while (m_animator.isPlaying) {
			yield return null;
		}

		m_content.SetActive (false);
	}
}
