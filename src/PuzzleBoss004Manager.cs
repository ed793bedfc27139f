/*
 * Drives a boss car fight. Each frame, the car's wheels and engine sound follow the nav agent's
 * speed. The hit and death callbacks of the sibling EnemyFollower play effects. Death hides the
 * car, restores the normal music, reports the boss mission and runs a timed end sequence.
 * Obstacles such as launched nails are collected here and passed to the follower as an array.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;
using System.Collections.Generic;

public class PuzzleBoss004Manager : MonoBehaviour 
{
	public Car m_bossCar;

	private EnemyFollower m_enemyFollower;

	public Animation m_bossAnimator;
	public AnimationClip m_bossDeathClip;

	public Animation m_goalAnimator;
	public AnimationClip m_goalLowerClip;
	public VariateAnimationSpeed m_goalAnimVariator;

	public GameObject m_rope;
	public Animation m_shakeAnimator;

	public ParticleSystem m_getHitParticle;
	public AudioClipData m_getHitAudio;

	public ParticleSystem m_deathParticle;
	public AudioClipData m_deathAudio;

	public AudioClipData m_normalMusic;

	public TriggerEventSimple m_endTrigger;

	private NavMeshAgent m_agent;
	private float m_speed;

	private List<Collider> m_obstacles = new List<Collider>();

	void Start () 
	{
		m_agent = GetComponent<NavMeshAgent>();
		m_bossCar.Initialize();

		m_enemyFollower = GetComponent<EnemyFollower>();
		// Plain assignment replaces any callback set earlier on the follower.
		m_enemyFollower.OnGetHit = OnGetHit;
		m_enemyFollower.OnDeath = OnDeath;
	}

	private void Update()
	{
		m_speed = m_agent.velocity.magnitude;
		m_bossCar.UpdateWheels(m_speed);
		m_bossCar.EngineAudio(m_speed);

		// A developer's key, left out of release builds.
		if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Y))
		{
			OnDeath();
		}
	}

	public void AddObstacle(Collider col)
	{
		m_obstacles.Add(col);
		// Rebuilt from the whole list on each call, so the follower holds every obstacle added so
		// far.
		m_enemyFollower.m_obstacles = m_obstacles.ToArray();
	}

	private void OnGetHit()
	{
		AudioManager.Instance.PlaySFX(m_getHitAudio);
		m_getHitParticle.Play();
	}

	private void OnDeath()
	{
		AudioManager.Instance.PlaySFX(m_deathAudio);
		m_getHitParticle.Play();
		m_deathParticle.Play();

		m_bossAnimator.Play(m_bossDeathClip.name);
		m_bossCar.gameObject.SetActive(false);
		m_shakeAnimator.Stop();

		AudioManager.Instance.PlayMusic(m_normalMusic);
		StartCoroutine(EndSequence());

		ReportMissionProgress();
	}

	private IEnumerator EndSequence()
	{
		// Timeline: the end trigger fires at 1 s, the goal starts lowering at 1.5 s, and the rope
		// is hidden at 4.5 s.
		yield return new WaitForSeconds(1);
		m_endTrigger.Trigger();
		yield return new WaitForSeconds(0.5f);
		m_goalAnimVariator.SetSpeed(1f);
		m_goalAnimator.Play(m_goalLowerClip.name);
		yield return new WaitForSeconds(3);
		m_rope.SetActive(false);
	}

	private void ReportMissionProgress()
	{
		MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss, 0, 1f), 1);
	}
}
