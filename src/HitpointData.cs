using System;
using UnityEngine;

/// <summary>
/// Hit-point track of a chasing enemy or boss. CurrentHitpoint counts down from the last entry of
/// m_hitpoints to 0; one more hit takes it below 0, which is death. Each entry may carry the chase
/// speed for that stage.
/// </summary>
public class HitpointData : MonoBehaviour {
	[Serializable]
	public class Hitpoint {
		public float Speed = 1f;
	}

	// Read by EnemyFollower: when set, each stage's Speed replaces the follower's own speed.
	public bool UseSpeedValues;

	// One entry a hitpoint, so the enemy takes m_hitpoints.Length hits to die.
	public Hitpoint[] m_hitpoints;

	public int CurrentHitpoint { get; private set; }

	/// <summary>
	/// Exactly zero still counts as alive: the last entry is index 0.
	/// </summary>
	public bool IsDead {
		get { return CurrentHitpoint < 0; }
	}

	public void Initialize() {
		CurrentHitpoint = m_hitpoints.Length - 1;
	}

	/// <summary>
	/// Only valid while alive; callers ask for it after a hit that left the enemy at 0 or above.
	/// </summary>
	public Hitpoint GetCurrentHitpointData() {
		return m_hitpoints[CurrentHitpoint];
	}

	public void GetHit() {
		CurrentHitpoint--;
	}
}
