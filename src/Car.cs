/*
 * Shared state for player and AI cars: tuning values, wheel steering and spin, engine pitch, and
 * lap tracking. Initialize must run before the other members are used; it gathers the child
 * wheels, starts looping engine audio and sets the lap to -1 with the midpoint set. Each frame
 * LapProgress is read from the spline projector, so TotalProgress is completed laps plus a
 * fraction, for example 2.4.
 */
using UnityEngine;
using Dreamteck.Splines;

public class Car : MonoBehaviour 
{
	public float Acceleration;
	public float MaxSpeed;
	public float TurnAcc;
	public float TurnMaxSpeed;
	public float DownForce;
	public float WheelAngle;
	public SplineProjector m_spline;
	public Transform DownForceNode;
	public Transform Nozzle;
	public CarWheel[] Wheels;
	public AudioClipData m_engineAudio;
	public Vector2 m_pitchMinMax;

	public float CurrentSpeed { get; private set; }
	public int Lap { get; private set; }
	public float LapProgress { get; private set; }
	public float TotalProgress { get { return LapProgress + Lap; } }
	public bool MidpointAchieved { get; private set; }
	public int Ranking { get; private set; }

	AudioSource m_engineSource;
	float m_groundedTimer;

	public void Initialize()
	{
		Wheels = GetComponentsInChildren<CarWheel>();
		// Starting at -1 means a single AddLap brings the count to 0.
		Lap = -1;
		SetMidpoint(true);

		m_engineSource = AudioManager.Instance.PlaySFX(m_engineAudio, transform, true);
	}


	void Update()
	{
		m_groundedTimer += Time.deltaTime;

		if (m_spline != null) 
		{
			LapProgress = (float)m_spline.projectResult.percent;
		}
	}

	public void EngineAudio(float speed)
	{
		// Pitch rises by 0.04 per unit of speed and is clamped to m_pitchMinMax; speed 25 gives
		// 1.0 before clamping.
		float pitch = speed * 0.04f;
		pitch = Mathf.Clamp(pitch, m_pitchMinMax.x, m_pitchMinMax.y);
		m_engineSource.pitch = pitch;
	}

	public void UpdateWheels(float velocity)
	{
		for (int i = 0; i < Wheels.Length; i++) 
		{
			Wheels[i].RotateThroughSpeed(velocity);
		}
	}

	public void SetDirection(Direction dir)
	{
		switch (dir)
		{
		case Direction.Left:
			// The straight wheel angle is 180 degrees, and WheelAngle is subtracted or added to
			// it. With a WheelAngle of 30, left gives 150 and right gives 210.
			SetWheelsTurnAngle(180 - WheelAngle);
			break;
		case Direction.Right:
			SetWheelsTurnAngle(180 + WheelAngle);
			break;
		case Direction.Straight:
			SetWheelsTurnAngle(180);
			break;
		}
	}

	void SetWheelsTurnAngle(float angle)
	{
		for (int i = 0; i < Wheels.Length; i++) 
		{
			Wheels[i].SetTargetRotation(angle);
		}
	}

	public void AddLap()
	{
		Lap++;
	}

	public void SetMidpoint(bool achieved)
	{
		MidpointAchieved = achieved;
	}

	public void SetRanking(int rank)
	{
		Ranking = rank;
	}

	public bool IsGrounded()
	{
		// For 0.7 s after the last all-wheels-grounded result, and for the first 0.7 s after
		// creation, the car counts as grounded without checking the wheels.
		if (m_groundedTimer < 0.7f) 
		{
			return true;
		}


		for (int i = 0; i < Wheels.Length; i++) 
		{
			if (!Wheels[i].IsGrounded) 
			{
				return false;
			}
		}
		// The window restarts only when every wheel reports ground.
		m_groundedTimer = 0f;
		return true;
	}
}
