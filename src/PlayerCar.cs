/*
 * Physics driving for the player's car, exposed as a singleton. The left and right flags set by
 * OnInputDown and OnInputUp become turn speed and wheel angle in Update. While Driving,
 * FixedUpdate turns them into forward thrust with sideways drift, a yaw rate, downforce or lift,
 * and tilt correction. Initialize must run before the per-frame methods, and SaveRevivePoint must
 * run before Revive. Update's stuck check calls Revive after slow driving; it moves the car back
 * and pauses driving for two seconds.
 */
using UnityEngine;

public class PlayerCar : SingletonBehaviour<PlayerCar> 
{
	public float Speed { get; private set; }
	public bool Driving { get; private set; }
	public int Rank { get; private set; }

	PlayerCharacter m_player;
	Car m_car;
	Rigidbody m_rb;
	float m_turnSpeed;
	bool m_dirLeft;
	bool m_dirRight;
	Collider[] m_colliders;
	PositionRotationPair m_checkpoint;
	float m_stuckTimer;
	public AudioClipData m_reviveAudio;

	public void Initialize()
	{
		m_player = PlayerCharacter.Instance;
		m_player.transform.parent = transform;
		m_car = GetComponentInChildren<Car>();
		m_car.Initialize();
		m_rb = GetComponent<Rigidbody>();
		m_turnSpeed = m_car.TurnAcc;
	}

	public void OnInputUp(Direction dir)
	{
		switch (dir)
		{
		case Direction.Left:
			m_dirLeft = false;
			break;
		case Direction.Right:
			m_dirRight = false;
			break;
		case Direction.Straight:
		default:
			break;
		}
	}

	public void OnInputDown(Direction dir)
	{
		switch (dir)
		{
		case Direction.Left:
			m_dirLeft = true;
			break;
		case Direction.Right:
			m_dirRight = true;
			break;
		case Direction.Straight:
		default:
			break;
		}
	}

	void FixedUpdate()
	{
		if (!Driving) 
		{
			return;
		}

		Vector3 drift = Vector3.zero;
		// Drift applies only when exactly one direction is held. Holding both or neither damps
		// sideways velocity instead.
		if (m_dirLeft && !m_dirRight) 
		{
			drift = -transform.right;
		}
		else if (!m_dirLeft && m_dirRight) 
		{
			drift = transform.right;
		}
		else 
		{
			Vector3 localVel = transform.InverseTransformDirection(m_rb.velocity);
			// Each physics step keeps 95% of the sideways velocity, so 10 becomes 9.5 and then
			// 9.025, and sliding fades gradually.
			localVel.x *= 0.95f;
			m_rb.velocity = transform.TransformDirection(localVel);
			drift = Vector3.zero;
		}
		// Drift grows with speed: at speed 20 the sideways part is 1.2 against the unit forward
		// vector, before both are scaled by Acceleration.
		drift *= m_rb.velocity.magnitude * 0.06f;
		Vector3 force = (transform.forward.normalized + drift) * m_car.Acceleration;
		
		// Speed force.
		if (m_rb.velocity.magnitude < m_car.MaxSpeed) 
		{
			if (!m_car.IsGrounded()) 
			{
				force *= 0.35f;
			}

			m_rb.AddForce(force, ForceMode.Acceleration);
		}


		// Turning force.
		if (m_rb.angularVelocity.magnitude < m_car.TurnMaxSpeed) 
		{
			Vector3 angVel = m_rb.angularVelocity;
			// The yaw rate is set directly rather than added, and it is proportional to speed.
			// TurnAcc 0.1 at speed 20 gives 2 rad/s, and a zero m_turnSpeed stops the spin.
			angVel.y = m_turnSpeed * m_rb.velocity.magnitude;
			m_rb.angularVelocity = angVel;
		}


		// DownForce
		if (!m_car.IsGrounded()) 
		{
			m_rb.drag = 0f;
			m_rb.AddForceAtPosition(-Vector3.up * m_car.DownForce * Time.deltaTime, m_car.DownForceNode.position);
		}
		else 
		{
			m_rb.drag = 1f;
			m_rb.AddForceAtPosition((Vector3.up * 1000f) * Time.deltaTime, m_car.Nozzle.position);
		}


		ResistTippingOver();
	}

	void Update()
	{
		Speed = m_rb.velocity.magnitude;
		Rank = m_car.Ranking;

		if (m_dirLeft && !m_dirRight) 
		{
			m_turnSpeed = -m_car.TurnAcc;
			m_car.SetDirection(Direction.Left);
		}
		else if (!m_dirLeft && m_dirRight) 
		{
			m_turnSpeed = m_car.TurnAcc;
			m_car.SetDirection(Direction.Right);
		}
		else 
		{
			m_turnSpeed = 0f;
			m_car.SetDirection(Direction.Straight);
		}

		m_car.UpdateWheels(Speed);
		m_car.EngineAudio(Speed);
		StuckCheck();
	}

	void ResistTippingOver()
	{
		float resist = 2f;
		Quaternion current = m_rb.rotation;
		Quaternion rot = Quaternion.Euler(new Vector3(0f, transform.localEulerAngles.y, 0f));
		// Eases toward a rotation that keeps only the current yaw, so pitch and roll drift back to
		// level at a factor of 2 times deltaTime per step.
		m_rb.MoveRotation(Quaternion.Lerp(current, rot, resist * Time.deltaTime));
	}

	void StuckCheck()
	{
		if (GameManager.Instance.GameState != GameState.Ingame || !Driving) 
		{
			return;
		}

		// Staying below speed 10 for more than 1.25 s in a row triggers a revive, and any faster
		// frame resets the count.
		if (Speed < 10f) 
		{
			m_stuckTimer += Time.deltaTime;

			if (m_stuckTimer > 1.25f) 
			{
				Revive();
				m_stuckTimer = 0f;
			}
		}
		else 
		{
			m_stuckTimer = 0f;
		}
	}

	public void Revive()
	{
		// This guard also blocks a second revive while one is running, because driving stays off
		// until the 2 s callback.
		if (!Driving) 
		{
			return;
		}

		SetDriving(false);
		m_rb.velocity *= 0f;
		m_rb.angularVelocity *= 0f;

		transform.position = m_checkpoint.Position;
		transform.rotation = m_checkpoint.Rotation;
		CameraManager.Instance.SetCameraFollowerSpeed(5f);
		CameraManager.Instance.Shake(new CameraShakeValues(0.2f, 1f));
		AudioManager.Instance.PlaySFX(m_reviveAudio, false);
		// The teleport and the zeroed velocities are applied again after 0.02 s.
		StartCoroutine(CoroutineExtensions.DelayAction(() => 
			{
				transform.position = m_checkpoint.Position;
				transform.rotation = m_checkpoint.Rotation;
				m_rb.velocity *= 0f;
				m_rb.angularVelocity *= 0f;
			}, 0.02f));
		StartCoroutine(CoroutineExtensions.DelayAction(() =>
			{
				// The camera follower speed changes from 5 back to 2.6 after half a second.
				CameraManager.Instance.SetCameraFollowerSpeed(2.6f);
			}, 0.5f));
		StartCoroutine(CoroutineExtensions.DelayAction(() => 
			{
				SetDriving(true);
			}, 2f));
	}

	public void SaveRevivePoint(Transform t)
	{
		m_checkpoint = new PositionRotationPair(t.position, t.rotation);
	}

	public void MultiplyVelocity(float multiplier)
	{
		m_rb.velocity *= multiplier;
	}

	public void SetDriving(bool drive)
	{
		Driving = drive;
	}

	public void OnGameStart()
	{
		SetDriving(true);
	}

	public void OnGameOver()
	{
		// Drag stays at 1 afterwards, because FixedUpdate stops setting it once driving is off.
		m_rb.drag = 1f;
		SetDriving(false);
	}
}
