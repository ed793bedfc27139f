/*
 * A racing score pickup. Any collision or trigger contact plays a throttled collision sound. The
 * first contact with the Player awards m_points, plays the score sound, shows a "+points" popup
 * and fires optional inspector events. A Physics object is then knocked away from the player and
 * destroyed after 5 seconds. A Destroy object plays the explosion created at Start, raises
 * OnDestroy and deactivates itself.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class RacingScoreObject : MonoBehaviour {

	public enum Type { Physics, Destroy }

	public Action OnDestroy;

	public Type m_type;
	public int m_points;
	public AudioClipData m_scoreAudio;

	public GameObject[] m_objectsToHideOnCollision;
	public AudioClipDataList m_collisionAudio;
	private Rigidbody m_rb;
	private float m_audioTimer;


	[Header ("Only used for Type Physics")]
	public float m_impactMultiplier = 1f;
	private float m_minDelayBetweenAudioClips = 0.5f;
	private float m_destroyAfterSeconds = 5f;


	[Header ("Only used for Type Destroy")]
	public ExplosionEffect m_explosionEffectPrefab;
	private ExplosionEffect m_explosionEffect;

	[Header ("Custom Events (optional)")]
	public EventTrigger.TriggerEvent m_customEvents;
	
	private bool m_activated = false;

	private void Start () {
		// Starting at infinity lets the first collision sound play without waiting out the 0.5
		// second gap.
		m_audioTimer = Mathf.Infinity;

		if (m_type == Type.Destroy) {
			InitializeDestroy ();
		} else if (m_type == Type.Physics) {
			InitializePhysics ();
		}
	}

	private void InitializeDestroy () {
		GameObject effect = Instantiate (m_explosionEffectPrefab.gameObject, transform.position, Quaternion.identity);
		effect.transform.parent = gameObject.transform;

		m_explosionEffect = effect.GetComponent<ExplosionEffect>();
	}

	private void InitializePhysics () {
		m_rb = GetComponent<Rigidbody>();
	}

	private void OnCollisionEnter (Collision col) {
		Trigger (col.gameObject);
	}

	private void OnTriggerEnter (Collider col) {
		Trigger (col.gameObject);
	}

	private void Trigger (GameObject colObject) {
		// The sound plays before the player and activation checks, so non-player hits and contacts
		// after scoring still make noise.
		PlayRandomAudioClip();

		if (colObject.tag != "Player" || m_activated) {
			return;
		}

		for (int i = 0; i < m_objectsToHideOnCollision.Length; i++) {
			m_objectsToHideOnCollision[i].SetActive (false);
		}
		
		m_activated = true;

		AddPoints ();
		AudioManager.Instance.PlaySFX (m_scoreAudio, false);
		IngameUIManager.Instance.DeathCauseEffect.AnimateRacingObject (m_points);

		StartCustomEvents ();

		if (m_type == Type.Physics) {
			Hit ();
		} else if (m_type == Type.Destroy) {
			Break();
		}
	}

	private void AddPoints () {
		GameManager.Instance.AddPoints (m_points);
	}

	private void Hit () {
		Vector3 dir = (transform.position - PlayerCharacter.Instance.transform.position).normalized;
		m_rb.AddForce (dir * m_impactMultiplier, ForceMode.Impulse);

		Destroy (gameObject, m_destroyAfterSeconds);
	}

	private void Break () {
		m_explosionEffect.Play ();

		if (OnDestroy != null) {
			OnDestroy();
		}

		gameObject.SetActive (false);
	}

	private void Update () {
		// Unscaled time keeps the audio gap counting even when the game's time scale is changed.
		m_audioTimer += Time.unscaledDeltaTime;
	}

	private void PlayRandomAudioClip () {
		if (m_collisionAudio == null || m_collisionAudio.Sets.Length <= 0 || m_audioTimer < m_minDelayBetweenAudioClips || GameManager.Instance.GameState != GameState.Ingame) {
			return;
		}

		m_audioTimer = 0f;
		AudioManager.Instance.PlaySFX (m_collisionAudio.GetRandomClipSet(), transform.position, false);
	}

	private void StartCustomEvents () {
		if (m_customEvents == null) {
			return;
		}

		// TriggerEvent.Invoke takes event data, so a new PointerEventData for the current
		// EventSystem is built to pass in.
		PointerEventData eventData = new PointerEventData (EventSystem.current);
		m_customEvents.Invoke (eventData);
	}
}
