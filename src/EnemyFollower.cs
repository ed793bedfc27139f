/*
 * Moves a NavMeshAgent after a target, which is the player unless a chase target is set. Update
 * picks a destination every frame and a coroutine sends it to the agent on a fixed interval.
 * Update also enables the agent only while active and in the Ingame state, swaps loop audio and
 * idle/follow animations by movement, and saves a revive pose while the player is far away. Hits
 * go through optional HitpointData, and without it the first hit kills. InitializeChase needs
 * Start to have run first, since it uses the agent and target that Start sets up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

/// <summary>
/// Defines an enemy that chases the player.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class EnemyFollower : MonoBehaviour {
	// Events

	#region Events
	public Action OnGetHit;
	public Action OnDeath;
	#endregion

	// Public Members

	#region Public Members
	[Header("Initialization")]
	public bool m_initializeOnStart = true;
	/// <summary>
	/// When true, the enemy jumps back to its saved revive pose whenever GameManager raises
	/// OnRevive.
	/// </summary>
	public bool m_useRevive = true;

	[Header("Chase Parameters")]
	public float m_speed = 1f;

	[Header("Distance Parameters")]
	public bool m_useDistanceChasing = true;
	/// <summary>
	/// Beyond this distance from the target, Chase sends the enemy back to its start position
	/// instead.
	/// </summary>
	public float m_chaseDistance = 5f;

	[Header("Speed Up Parameters")]
	public bool m_useSpeedUp;
	/// <summary>
	/// Beyond this distance the agent runs at the original speed times m_speedMultiplier, e.g. 1 x
	/// 2 = 2.
	/// </summary>
	public float m_speedUpDistance = 10f;
	public float m_speedMultiplier = 2f;
	private float m_origSpeed;

	[Header("Hitpoint Parameters (optional)")]
	public HitpointData m_hitpointData;
	public float m_delayOnHit = 2f;
	/// <summary>
	/// Obstacles are colliders that hurt this enemy when they enter its trigger. Each one deals a
	/// single hit and, if this is set, is destroyed.
	/// </summary>
	public bool m_destroyObstaclesOnCollect;
	public Collider[] m_obstacles;
	public GameObject[] m_disableObjectsOnDeath;

	[Header("Audio Parameters (optional)")]
	public AudioClipData m_idleAudio;
	public AudioClipData m_followerAudio;
	private AudioSource m_idleAudioSource;
	private AudioSource m_followerAudioSource;

	[Header("Animation Parameters (optional)")]
	public Animation m_animParent;
	public AnimationClip m_clipIdle;
	public AnimationClip m_clipFollow;
	public AnimationClip m_clipGetHit;
	public AnimationClip m_clipDie;

	[Header("Custom Events (optional)")]
	public EventTrigger.TriggerEvent m_customEventOnDeath;

	// Public Properties

	#region Public Properties
	public bool IsMoving { get; private set; }
	public bool IsChasing { get; private set; }
	#endregion
	#endregion

	// Private Members

	#region Private Members
	private Transform m_moveTarget;

	[Tooltip("If not set, Target is Player")]
	public Transform m_chaseTarget;
	
	private NavMeshAgent m_agent;

	/// <summary>
	/// Seconds between SetDestination calls in UpdatePath, while m_destination itself can change
	/// every frame.
	/// </summary>
	private float m_pathUpdateInterval = 0.3f;

	private Vector3 m_origPosition;
	private Vector3 m_destination;

	private Vector3 m_revivePosition;
	private Quaternion m_reviveRotation;

	/// <summary>
	/// The revive pose is refreshed only while the player is farther than this, so a revive returns
	/// the enemy to a spot away from the player.
	/// </summary>
	private float m_maxDistanceToPlayerToSaveRevivePoint = 15f;
	private float m_moveCheckInterval = 0.1f;

	/// <summary>
	/// m_active gates chasing and the agent. Once DieSequence sets m_isDead, Update skips
	/// everything after the agent and movement flags.
	/// </summary>
	private bool m_active;
	private bool m_isDead;
	private float m_moveCheckTimer;
	/// <summary>
	/// Handle to the coroutine that tracks an externally set target, kept so it can be stopped
	/// before a new one starts or on reset.
	/// </summary>
	private Coroutine m_externalTargetRoutine;
	#endregion

	// Callbacks

	#region Callbacks
	private void Start() {	
		// The player is the default target, and a set m_chaseTarget overrides it.
		m_moveTarget = PlayerCharacter.Instance.transform;
		
		if (m_chaseTarget) {
			m_moveTarget = m_chaseTarget;
		}

		m_agent = GetComponent<NavMeshAgent>();
		// The agent stays off until InitializeChase. After that, Update re-enables it each frame
		// only while active and in game.
		m_agent.enabled = false;
		m_origPosition = transform.position;
		m_destination = m_moveTarget.position;
		// Snapshot of the configured speed that SpeedUp uses as its baseline.
		m_origSpeed = m_speed;

		if (m_initializeOnStart) {
			InitializeChase();
		}
	}

	private void OnEnable() {
		GameManager.OnRevive += OnRevive;
	}

	private void OnDisable() {
		GameManager.OnRevive -= OnRevive;
	}

	private void OnDrawGizmos() {
		// Line of Sight

		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(transform.position, m_chaseDistance);

		// Line of Sight Increased

		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, m_speedUpDistance);

		// Revive Distances

		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, m_maxDistanceToPlayerToSaveRevivePoint);
	}
	#endregion

	#region Public Methods
	public void InitializeChase() {
		m_agent.enabled = true;
		m_active = true;

		SetSpeed(m_speed);

		m_revivePosition = transform.position;
		m_reviveRotation = transform.rotation;

		// audio

		if (m_idleAudio.IsValid) {
			// The idle clip starts at once on a source tied to this transform, and UpdateAudio
			// later stops and restarts it according to movement.
			m_idleAudioSource = AudioManager.Instance.PlaySFX(m_idleAudio, transform, true);
		}

		// The follow source is created once and stopped right away so that UpdateAudio can start
		// it when the enemy moves. The null check keeps repeat calls from making a second source.
		if (m_followerAudio.IsValid && m_followerAudioSource == null) {
			m_followerAudioSource = AudioManager.Instance.PlaySFX(m_followerAudio, transform, true);
			m_followerAudioSource.Stop();
		}

		// animation

		CrossFadeAnimation(m_clipIdle);

		// hitpoints

		if (m_hitpointData) {
			m_hitpointData.Initialize();

			// With speed values, the speed for the current hitpoint level replaces m_speed.
			if (m_hitpointData.UseSpeedValues) {
				SetSpeed(m_hitpointData.GetCurrentHitpointData().Speed);
			}
		}

		// start

		m_destination = m_moveTarget.position;
		StartCoroutine(UpdatePath());
		IsChasing = true;
	}

	void Update() {
		// This is evaluated every frame, so leaving the Ingame state stops the agent and returning
		// to it re-enables the agent.
		m_agent.enabled = m_active && (GameManager.Instance.GameState == GameState.Ingame);
		// IsMoving is set even after death, from agent velocity with a 0.1 threshold.
		IsMoving = (m_agent.velocity.magnitude >= 0.1f);

		if (m_isDead) {
			return;
		}

		UpdateAudio();
		// The revive pose is saved even while inactive, but not after death.
		SaveRevivePosition();

		if (!m_active) {
			return;
		}

		// Chase picks the destination, SpeedUp sets the speed, and MoveCheck then picks the
		// animation.
		Chase();
		SpeedUp();
		MoveCheck();
	}

	/// <summary>
	/// Stops any earlier tracking coroutine and starts one that copies the target's position into
	/// m_destination each frame. Changing m_moveTarget also makes Chase and SpeedUp measure
	/// distance to the new target.
	/// </summary>
	public void SetTargetExternally(Transform target) {
		if (m_externalTargetRoutine != null) {
			StopCoroutine(m_externalTargetRoutine);
		}

		m_externalTargetRoutine = StartCoroutine(ExternalTarget(target));
		m_moveTarget = target;
	}

	/// <summary>
	/// This only stops external tracking and sets the destination once, and while active Chase
	/// rewrites m_destination on the next Update.
	/// </summary>
	public void ResetTargetToOrigin() {
		if (m_externalTargetRoutine != null) {
			StopCoroutine(m_externalTargetRoutine);
		}

		m_destination = m_origPosition;
	}

	private IEnumerator ExternalTarget(Transform target) {
		while (true) {
			m_destination = target.position;

			yield return null;
		}
	}

	private void SaveRevivePosition() {
		float distance = (PlayerCharacter.Instance.transform.position - transform.position).magnitude;

		if (distance > m_maxDistanceToPlayerToSaveRevivePoint) {
			m_revivePosition = transform.position;
			m_reviveRotation = transform.rotation;
		}
	}

	private void Chase() {
		if (!m_useDistanceChasing) {
			m_destination = m_moveTarget.position;

			return;
		}

		// With m_chaseDistance 5, a target 7 away sends the enemy back to m_origPosition, and one
		// 4 away draws it toward the target.
		float distance = (m_moveTarget.position - transform.position).magnitude;

		if (distance > m_chaseDistance) {
			m_destination = m_origPosition;
		}
		else {
			m_destination = m_moveTarget.position;
		}
	}

	private void SpeedUp() {
		if (!m_useSpeedUp) {
			return;
		}
		
		float distance = (m_moveTarget.position - transform.position).magnitude;

		// With speed 1 and multiplier 2, a target 12 away gives speed 2 and one 8 away gives 1.
		// Because this runs every frame, it replaces speeds set from hitpoint data while speed-up
		// is on.
		if (distance > m_speedUpDistance) {
			SetSpeed(m_origSpeed * m_speedMultiplier);
		}
		else {
			SetSpeed(m_origSpeed);
		}
	}

	private void MoveCheck() {
		// The timer keeps counting while not chasing, so the first check after a hit can run at
		// once.
		m_moveCheckTimer += Time.deltaTime;

		if (!IsChasing) {
			return;
		}

		if (m_moveCheckTimer >= m_moveCheckInterval) {
			m_moveCheckTimer = 0f;

			if (IsMoving) {
				CrossFadeAnimation(m_clipFollow);
			}
			else {
				// Without an idle clip, standing still stops every animation on the parent
				// instead.
				if (m_clipIdle) {
					CrossFadeAnimation(m_clipIdle);
				}
				else if (m_animParent) {
					m_animParent.Stop();
				}
			}
		}
	}

	/// <summary>
	/// Swaps between the follow and idle sources by IsMoving, restarting the needed one only if it
	/// is not already playing.
	/// </summary>
	private void UpdateAudio() {
		if (IsMoving) {
			if (m_followerAudioSource && !m_followerAudioSource.isPlaying) {
				m_followerAudioSource.Play();
			}

			if (m_idleAudioSource) {
				m_idleAudioSource.Stop();
			}
		}
		else {
			if (m_idleAudioSource && !m_idleAudioSource.isPlaying) {
				m_idleAudioSource.Play();
			}

			if (m_followerAudioSource) {
				m_followerAudioSource.Stop();
			}
		}
	}

	/// <summary>
	/// Runs on GameManager.OnRevive while this component is enabled, and places the enemy at the
	/// last saved revive pose.
	/// </summary>
	private void OnRevive() {
		if (!m_useRevive) {
			return;
		}

		transform.position = m_revivePosition;
		transform.rotation = m_reviveRotation;
	}

	public void GetHit() {
		// without health special

		if (!m_hitpointData) {
			// Without hitpoint data, a single hit kills.
			StartCoroutine(DieSequence());

			return;
		}

		// try damage

		if (m_hitpointData.IsDead) {
			return;
		}

		m_hitpointData.GetHit();

		// Death needs CurrentHitpoint below zero, so at exactly 0 after a hit the enemy only plays
		// the hit sequence.
		if (m_hitpointData.CurrentHitpoint < 0) {
			StartCoroutine(DieSequence());
		}
		else {
			StartCoroutine(GetHitSequence());
		}
	}

	private void CrossFadeAnimation(AnimationClip anim) {
		if (anim) {
			// The clip is looked up by name on m_animParent, so it must be added to that Animation
			// component.
			m_animParent.CrossFade(anim.name, 0.1f);
		}
	}

	public void SetActive(bool active) {
		m_active = active;
	}

	private void SetNewSpeedValues(float speed) {
		m_origSpeed = speed;
		m_speed = speed;
	}
	#endregion

	#region Sequence Methods
	/// <summary>
	/// Freezes the enemy for m_delayOnHit seconds, during which Update skips chasing. It then
	/// restores the speed for the current hitpoint level, or m_speed, and resumes.
	/// </summary>
	private IEnumerator GetHitSequence() {
		IsChasing = false;
		m_active = false;
		SetSpeed(0f);

		CrossFadeAnimation(m_clipGetHit);

		if (OnGetHit != null) {
			OnGetHit();
		}

		yield return new WaitForSeconds(m_delayOnHit);

		if (m_hitpointData.UseSpeedValues) {
			SetSpeed(m_hitpointData.GetCurrentHitpointData().Speed);
		}
		else {
			SetSpeed(m_speed);
		}

		CrossFadeAnimation(m_clipIdle);
		IsChasing = true;
		m_active = true;
	}

	/// <summary>
	/// Stops chasing, audio and the listed objects, plays the death clip and raises OnDeath at
	/// once. It invokes m_customEventOnDeath only after one second.
	/// </summary>
	private IEnumerator DieSequence() {
		IsChasing = false;
		m_active = false;
		m_isDead = true;

		if (m_idleAudioSource) {
			m_idleAudioSource.Stop();
		}

		if (m_followerAudioSource) {
			m_followerAudioSource.Stop();
		}

		for (int i = 0; i < m_disableObjectsOnDeath.Length; i++) {
			m_disableObjectsOnDeath[i].SetActive(false);
		}

		SetSpeed(0f);

		CrossFadeAnimation(m_clipDie);

		if (OnDeath != null) {
			OnDeath();
		}

		yield return new WaitForSeconds(1f);

		if (m_customEventOnDeath != null) {
			PointerEventData eventData = new PointerEventData(EventSystem.current);
			m_customEventOnDeath.Invoke(eventData);
		}
	}
	#endregion

	#region Collision
	/// <summary>
	/// Only colliders listed in m_obstacles count. The first match deals one hit and ends the loop,
	/// and all other triggers are ignored.
	/// </summary>
	private void OnTriggerEnter(Collider col) {
		for (int i = 0; i < m_obstacles.Length; i++) {
			if (m_obstacles[i] == col) {
				GetHit();

				// Disabling the collider keeps the same obstacle from hitting again.
				col.enabled = false;

				if (m_destroyObstaclesOnCollect) {
					Destroy(m_obstacles[i].gameObject);
				}

				return;
			}
		}
	}
	#endregion

	#region Pathfinding
	/// <summary>
	/// Loops for the component's lifetime, sending the current m_destination every
	/// m_pathUpdateInterval seconds, but only while the agent is enabled.
	/// </summary>
	private IEnumerator UpdatePath() {
		while (true) {
			if (m_agent.isActiveAndEnabled) {
				m_agent.SetDestination(m_destination);
			}

			yield return new WaitForSeconds(m_pathUpdateInterval);
		}
	}
	#endregion

	#region Utilities
	/// <summary>
	/// Writes the agent speed directly and leaves m_speed and m_origSpeed unchanged.
	/// </summary>
	public void SetSpeed(float speed) {
		m_agent.speed = speed;
	}

	public float GetSpeed() {
		return m_agent.speed;
	}
	#endregion
}
