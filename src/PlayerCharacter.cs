using UnityEngine;
using System.Collections;

/// <summary>
/// The walking player. A tap is one step forward, left and right foot in turn; holding hops on the
/// spot and turns toward the foot that steps next; a swipe dashes. It moves only while the game is
/// Ingame in a walking level. It shows the current character, dies with a cause and comes back at
/// its last revive point.
/// </summary>
public class PlayerCharacter : SingletonBehaviour<PlayerCharacter>
{
	// Stored by number in Inspector data (EnemySimpleAttack, Sprinkler, DeathObject): append only.
	public enum DeathCause { Fall, Burnt, Squished, Cut, Drown, Hit }

	[Header("Walking")]
	public float m_stepLength = 0.5f;
	public float m_stepTime = 0.15f;
	[Tooltip("Degrees per second while holding")]
	public float m_rotationSpeed = 90f;

	[Header("Dash")]
	public float m_dashLength = 3f;
	public float m_dashTime = 0.3f;
	public float m_specialCooldown = 6f;

	/// <summary>
	/// While set, steps do not save revive points, so a revive never puts the player inside a
	/// hazard. Trigger zones clear it.
	/// </summary>
	public bool IsInHazardZone { get; set; }

	public float RotationSpeed { get; private set; }

	/// <summary>
	/// Seconds since the last dash. The dash is ready once it reaches m_specialCooldown.
	/// </summary>
	public float SpecialCooldownTimer { get; private set; }

	public bool IsCarryingObject
	{
		// A carried object destroyed elsewhere compares equal to null, which ends the carry too.
		get { return m_carriedObject != null; }
	}

	private Character m_character;
	private CharacterAnimController m_animController;
	private CharacterAudioController m_audioController;
	private CarriableObject m_carriedObject;

	private PositionRotationPair m_revivePoint;
	private Transform m_origParent;
	private Transform m_ground;
	private Coroutine m_forceMoveRoutine;

	private bool m_leftFootNext = true;
	private bool m_holding;
	private bool m_swiped;
	private bool m_hasDashed;
	private bool m_dashTutorialShown;

	public override void Awake()
	{
		base.Awake();

		RotationSpeed = m_rotationSpeed;
		// Starts ready, just past the window in which SpecialCooldownTimer plays its ready animation.
		SpecialCooldownTimer = m_specialCooldown + 0.1f;
	}

	void OnEnable()
	{
		UserInput.OnDown += OnPress;
		UserInput.OnUp += OnTap;
		UserInput.OnDelayedDown += OnHoldStart;
		UserInput.OnForcedUp += OnRelease;
		UserInput.OnSwipe += OnSwipe;
	}

	void OnDisable()
	{
		UserInput.OnDown -= OnPress;
		UserInput.OnUp -= OnTap;
		UserInput.OnDelayedDown -= OnHoldStart;
		UserInput.OnForcedUp -= OnRelease;
		UserInput.OnSwipe -= OnSwipe;
	}

	/// <summary>
	/// Called by GameManager.Start; in races PlayerCar has already put the player into the car, which
	/// then stays its parent.
	/// </summary>
	public void Initialize()
	{
		m_origParent = transform.parent;

		GameObject model = Instantiate(CharacterLibrary.CurrentCharacter.gameObject, transform.position, transform.rotation);
		model.transform.SetParent(transform);

		m_character = model.GetComponent<Character>();
		m_character.InitializeIngame();

		m_animController = model.GetComponentInChildren<CharacterAnimController>();
		m_audioController = model.GetComponentInChildren<CharacterAudioController>();
		m_animController.Initialize();
		m_animController.PlayIdle();

		SaveRevivePoint();
	}

	/// <summary>
	/// The tap that starts play, at level start and again after a revive.
	/// </summary>
	public void OnGameStart()
	{
		SaveRevivePoint();

		m_animController.PlayHop(false);

		if (!m_hasDashed && IsFirstDashLevel())
		{
			SetDashTutorial(true);
		}
	}

	void Update()
	{
		SpecialCooldownTimer += Time.deltaTime;

		if (!m_holding)
		{
			return;
		}

		if (!CanMove())
		{
			m_holding = false;
			return;
		}

		// Pivots on the planted foot, toward the side of the foot that steps next.
		float direction = m_leftFootNext ? -1f : 1f;
		transform.Rotate(new Vector3(0f, direction * RotationSpeed * Time.deltaTime, 0f));

		if (!m_animController.IsHopping())
		{
			m_animController.PlayHop(false);
		}
	}

	bool CanMove()
	{
		return GameManager.GameMode == GameMode.Walking && GameManager.Instance.GameState == GameState.Ingame;
	}

	// ---------------------------------------------------------------- input

	void OnPress()
	{
		m_swiped = false;
	}

	/// <summary>
	/// UserInput also sends a release after a quick swipe; that press was the dash, not a step.
	/// </summary>
	void OnTap()
	{
		if (m_swiped || !CanMove())
		{
			return;
		}

		Step();
	}

	void OnHoldStart()
	{
		if (!CanMove())
		{
			return;
		}

		m_holding = true;
		m_animController.PlayHop(false);
	}

	void OnRelease()
	{
		m_holding = false;
	}

	/// <summary>
	/// The dash goes where the player faces; the swipe only starts it.
	/// </summary>
	void OnSwipe(Vector3 direction)
	{
		m_swiped = true;

		if (!CanMove())
		{
			return;
		}

		if (SpecialCooldownTimer < m_specialCooldown && !SaveData.IsDashPurchased())
		{
			OfferUnlimitedDash();
			return;
		}

		Dash();
	}

	// ---------------------------------------------------------------- movement

	void Step()
	{
		// The spot a step starts from is safe ground, unlike where it may end.
		SaveRevivePoint();

		if (m_leftFootNext)
		{
			m_animController.PlayWalkLeft();
		}
		else
		{
			m_animController.PlayWalkRight();
		}

		m_animController.PlayHop(true);
		m_audioController.PlayStep();

		SetTilt(m_leftFootNext);
		m_leftFootNext = !m_leftFootNext;

		ForceMove(transform.forward * m_stepLength, m_stepTime);
	}

	void Dash()
	{
		SaveRevivePoint();

		SpecialCooldownTimer = 0f;
		m_hasDashed = true;

		m_animController.PlayHop(true);
		AudioManager.Instance.PlaySFX(m_audioController.AudioSet.Dash.GetRandomClipSet(), false);

		ForceMove(transform.forward * m_dashLength, m_dashTime);

		if (m_dashTutorialShown)
		{
			SetDashTutorial(false);
		}
	}

	void ForceMove(Vector3 offset, float time)
	{
		StopForceMove();

		m_forceMoveRoutine = StartCoroutine(ForceMoveRoutine(offset, time));
	}

	/// <summary>
	/// Stops a step or dash where it is; trigger zones call it to hold the player at their edge.
	/// </summary>
	public void StopForceMove()
	{
		if (m_forceMoveRoutine != null)
		{
			StopCoroutine(m_forceMoveRoutine);
			m_forceMoveRoutine = null;
		}
	}

	/// <summary>
	/// Adds the move frame by frame rather than setting positions, so a moving parent or a push
	/// area still carries the player during the move.
	/// </summary>
	IEnumerator ForceMoveRoutine(Vector3 offset, float time)
	{
		float done = 0f;

		while (done < 1f)
		{
			float next = Mathf.Min(1f, done + Time.deltaTime / time);
			transform.position += offset * (next - done);
			done = next;

			yield return null;
		}

		m_forceMoveRoutine = null;
	}

	public void SetRotationSpeed(float speed)
	{
		RotationSpeed = speed;
	}

	/// <summary>
	/// Leans the character model to the side of the stepping foot by its step tilt.
	/// </summary>
	void SetTilt(bool leftFoot)
	{
		float tilt = leftFoot ? m_character.m_stepTilt : -m_character.m_stepTilt;
		m_character.transform.localRotation = Quaternion.Euler(0f, 0f, tilt);
	}

	public void ResetTilt()
	{
		m_character.transform.localRotation = Quaternion.identity;
	}

	// ---------------------------------------------------------------- ground

	void OnCollisionEnter(Collision col)
	{
		// In races the car is the parent, whatever the player touches.
		if (GameManager.GameMode != GameMode.Walking || col.collider.tag != "Ground")
		{
			return;
		}

		m_ground = col.transform;
		UpdateParentingGround();
	}

	void OnCollisionExit(Collision col)
	{
		if (m_ground == null || col.transform != m_ground)
		{
			return;
		}

		m_ground = null;
		UpdateParentingGround();
	}

	/// <summary>
	/// Rides on the ground last touched, so moving ground carries the player; off any ground it goes
	/// back to its own parent.
	/// </summary>
	public void UpdateParentingGround()
	{
		transform.SetParent(m_ground != null ? m_ground : m_origParent);
	}

	// ---------------------------------------------------------------- carrying

	public void StartCarry(CarriableObject obj)
	{
		m_carriedObject = obj;
	}

	/// <summary>
	/// The carried object has been delivered (a level event calls this): it is used up and goes.
	/// Death does not end a carry, since an ended carry destroys the object and nothing brings it
	/// back on revive.
	/// </summary>
	public void EndCarry()
	{
		if (!IsCarryingObject)
		{
			return;
		}

		m_carriedObject.SetUsed(true);
		m_carriedObject.EndCarry();
		m_carriedObject = null;
	}

	// ---------------------------------------------------------------- death and revive

	/// <summary>
	/// Only the first death counts: OnLevelFailed leaves Ingame at once, so later calls return.
	/// </summary>
	public void Die(DeathCause cause)
	{
		if (GameManager.Instance.GameState != GameState.Ingame)
		{
			return;
		}

		StopForceMove();
		m_holding = false;

		if (m_dashTutorialShown)
		{
			SetDashTutorial(false);
		}

		m_animController.PlayDie(cause);
		m_audioController.PlayDead(cause);

		GameManager.Instance.OnLevelFailed(cause);
	}

	/// <summary>
	/// Puts the player back at its last revive point, undoes the death on the character and waits
	/// for a tap to go on, as at level start. GameManager.OnRevive then rewinds the level.
	/// </summary>
	public void Revive()
	{
		StopForceMove();
		m_holding = false;

		m_ground = null;
		transform.SetParent(m_origParent);
		transform.position = m_revivePoint.Position;
		transform.rotation = m_revivePoint.Rotation;

		m_leftFootNext = true;
		ResetTilt();
		m_animController.Revive();
		m_animController.PlayIdle();

		GameManager.Instance.SetGameState(GameState.WaitingForStart);
		IngameUIManager.Instance.OnStartPrewarm();
	}

	void SaveRevivePoint()
	{
		if (IsInHazardZone)
		{
			return;
		}

		m_revivePoint = new PositionRotationPair(transform.position, transform.rotation);
	}

	// ---------------------------------------------------------------- dash tutorial and offer

	/// <summary>
	/// The first level with a dash mission, until a level from there on is completed
	/// (GameManager.OnLevelCompleted saves that).
	/// </summary>
	bool IsFirstDashLevel()
	{
		if (SaveData.HasDashLevelCompleted() || GameManager.CurrentLevel == null)
		{
			return false;
		}

		MissionDefinition[] missions = GameManager.CurrentLevel.Missions;
		for (int i = 0; i < missions.Length; i++)
		{
			if (missions[i].Type == MissionType.Dash)
			{
				return true;
			}
		}

		return false;
	}

	void SetDashTutorial(bool shown)
	{
		m_dashTutorialShown = shown;
		IngameUIManager.Instance.SetDashTutorial(shown);
	}

	/// <summary>
	/// The unlimited-dash offer opens once ever, the first time a dash is refused for its cooldown
	/// from the first dash level on. HasDashAdBeenShown records the showing as it answers, so it is
	/// asked last.
	/// </summary>
	void OfferUnlimitedDash()
	{
		if (!IsFirstDashLevel() && !SaveData.HasDashLevelCompleted())
		{
			return;
		}

		if (!SaveData.HasDashAdBeenShown())
		{
			InAppPurchasePage.Instance.OpenDashPopup();
		}
	}
}
