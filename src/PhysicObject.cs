/*
 * Makes a rigidbody prop react to collisions once a short startup delay has passed. Any collision
 * hides and shows the configured objects. A player hit also unparents transforms, fires the custom
 * events, plays a sound and pushes the prop away from the player; other hits only play a sound.
 * m_canAct gates all of this and is cleared for a short spell after each sound. Mission progress
 * is reported at most once.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Collider))]
[RequireComponent(typeof(Rigidbody))]
public class PhysicObject : MonoBehaviour
{
	public float m_impactMultiplier = 1f;
	public float m_minDelayBetweenAudioClips = 0.5f;
	public float m_missionStarOffset = 3f;
	/// <summary>
	/// Read only in OnEnable and OnDisable, so a runtime change has no effect until the component
	/// is re-enabled.
	/// </summary>
	public bool m_rewindOnRevive;

	[Space(20)]
	[Header("Requires a non-trigger collider and a rigidbody. Activates on Player-collision.")]
	[Space(20)]
	public GameObject[] m_objectsToHideOnCollision;
	public GameObject[] m_objectsToShowOnCollision;

	[Space(20)]
	public AudioClipDataList m_collisionAudio;

	public MissionSubType m_missionObjectType;
	public Transform m_missionStarParent;
	private GameObject m_missionStar;

	public Transform[] m_unparentTransformsOnCollision;
	public EventTrigger.TriggerEvent m_customEventsOnCollision;

	private Rigidbody m_rb;
	private bool m_canAct;
	private Vector3 m_startPos;
	private Quaternion m_startRot;
	private bool m_activated;

	private IEnumerator Start()
	{
		m_rb = GetComponent<Rigidbody>();
		m_startPos = transform.position;
		m_startRot = transform.rotation;
		yield return new WaitForSeconds(0.2f);  // small delay to lose unavoidable collisions due to close objects
		m_canAct = true;
		Initialize();
	}

	private void OnEnable()
	{
		if (m_rewindOnRevive)
		{
			GameManager.OnRevive += OnRevive;
		}
	}

	private void OnDisable()
	{
		if (m_rewindOnRevive)
		{
			GameManager.OnRevive -= OnRevive;
		}
	}

	private void Initialize()
	{
		// handle mission star stuff
		if (MissionManager.Instance.IsValidForMissionStar(MissionType.Physics, m_missionObjectType))
		{
			CreateMissionStar();
		}
	}

	private void CreateMissionStar()
	{
		// Places the star m_missionStarOffset above the object, 3 units by default. It is parented
		// to the given transform, or else to this object's parent, so the star stays put when the
		// prop is knocked away.
		m_missionStar = MissionManager.Instance.CreateMissionStar(MissionType.Physics, m_missionObjectType);
		m_missionStar.transform.position = transform.position;
		Vector3 pos = m_missionStar.transform.position;
		pos.y += m_missionStarOffset;
		m_missionStar.transform.position = pos;

		// take over default if no parent is set
		if (m_missionStarParent == null)
		{
			m_missionStarParent = transform.parent;
		}
		m_missionStar.transform.parent = m_missionStarParent;
	}

	private void OnRevive()
	{
		transform.position = m_startPos;
		transform.rotation = m_startRot;
		// Zeroes linear velocity only; angular velocity is left as it is.
		m_rb.velocity *= 0f;

		// activate/deactivate VIPS
		for (int i = 0; i < m_objectsToHideOnCollision.Length; i++)
		{
			// Reverses TriggerCollision: hidden objects come back and shown ones are hidden again.
			m_objectsToHideOnCollision[i].SetActive(true);
		}
		for (int i = 0; i < m_objectsToShowOnCollision.Length; i++)
		{
			m_objectsToShowOnCollision[i].SetActive(false);
		}
	}

	private void OnCollisionEnter(Collision col)
	{
		if (!m_canAct)
		{
			return;
		}

		// Runs for every collision that passes the gate, not only for player hits.
		TriggerCollision();

		if (col.collider.tag == "Player")
		{
			Collide(col);
		}
		else
		{
			PlayRandomAudioClip(col);
		}

		// Fast impacts from anything count toward the mission as well; ReportMissionProgress
		// ignores every call after the first.
		if (col.relativeVelocity.magnitude > 3f)
		{
			ReportMissionProgress();
		}
	}

	private void TriggerCollision()
	{
		// activate/deactivate VIPS
		for (int i = 0; i < m_objectsToHideOnCollision.Length; i++)
		{
			m_objectsToHideOnCollision[i].SetActive(false);
		}
		for (int i = 0; i < m_objectsToShowOnCollision.Length; i++)
		{
			m_objectsToShowOnCollision[i].SetActive(true);
		}
	}

	private void PlayRandomAudioClip(Collision col, bool ignoreVelocity = false)
	{
		// m_canAct is false both during the startup delay and during the delay after each sound.
		if (m_collisionAudio == null || m_collisionAudio.Sets.Length <= 0 || !m_canAct)
		{
			return;
		}

		// Player hits pass ignoreVelocity, which uses a fixed 100 in place of the measured
		// relative speed.
		float magnitude = 100f;
		if (!ignoreVelocity)
		{
			magnitude = col.relativeVelocity.magnitude;
		}
			
		PlayAudioClip(magnitude);
	}

	private void PlayAudioClip(float velocity)
	{
		AudioManager.Instance.PlaySFX(m_collisionAudio.GetRandomClipSet(), transform.position, false);

		// Unity cannot start a coroutine on an inactive object, so the throttle is applied only
		// while the object is active.
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(AudioDelay());
		}
	}

	private IEnumerator AudioDelay()
	{
		// Blocks OnCollisionEnter and audio for m_minDelayBetweenAudioClips seconds, 0.5 by
		// default.
		m_canAct = false;
		yield return new WaitForSeconds(m_minDelayBetweenAudioClips);
		m_canAct = true;
	}

	private void Collide(Collision col)
	{
		m_canAct = true;

		// make objects float again that came into contact with player's collider
		for (int i = 0; i < m_unparentTransformsOnCollision.Length; i++)
		{
			m_unparentTransformsOnCollision[i].parent = null;
		}

		ReportMissionProgress();
		StartCustomEvents();
		PlayRandomAudioClip(col, true);
		AddImpulse();
	}

	private void AddImpulse()
	{
		// A unit direction from the player to the prop, so the impulse has magnitude
		// m_impactMultiplier whatever the distance.
		Vector3 addedVelocity = (transform.position - PlayerCharacter.Instance.transform.position).normalized;
		m_rb.AddForce(addedVelocity * m_impactMultiplier, ForceMode.Impulse);
	}

	private void ReportMissionProgress()
	{
		// m_activated is set even when there is no star, so the first qualifying hit uses up the
		// report either way.
		if (m_activated)
		{
			return;
		}

		if (m_missionStar != null)
		{
			m_missionStar.GetComponent<MissionStar>().Hide();
			MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Physics, m_missionObjectType, 0, 1f), 1);
		}

		m_activated = true;
	}

	private void StartCustomEvents()
	{
		if (m_customEventsOnCollision == null)
		{
			return;
		}

		// The trigger event needs an event-data argument; a pointer event built for the current
		// event system fills that role.
		PointerEventData ped = new PointerEventData(EventSystem.current);
		m_customEventsOnCollision.Invoke(ped);
	}
}
