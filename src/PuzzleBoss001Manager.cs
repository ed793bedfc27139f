/*
 * Runs a hammer-and-weight boss fight. The weight's trigger starts HammerSequence, which freezes
 * and shakes the boss, swings the hammer and later recharges it. The hammer's animation proxy
 * calls CheckBossDeath; if the boss is inside the hit radius it is squished, and BossReset moves
 * it back to the start at a higher speed. After the last squish, FinishSequence lowers the goal,
 * enables the win colliders, switches the music and reports the boss mission.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PuzzleBoss001Manager : MonoBehaviour 
{
	[Header("Hammer parameters:")]
	public Animation m_hammerAnimator;
	public AnimationClip m_hammerHitClip, m_hammerRechargeClip;
	public TriggerEvent m_hammerTrigger;
	public GenericAnimationProxy m_hammerAnimProxy;
	public Transform m_hitAreaCenter;
	public float m_hitAreaRadius;

	[Header("Rope parameters:")]
	public LineRenderer m_ropeRenderer;
	public Transform m_ropeStartNode, m_ropeEndNode;

	[Header("Weight parameters:")]
	public OnCollisionProxy m_weightDropTrigger;
	public OnCollisionProxy m_weightCollision;
	public Rigidbody m_weightRigidbody;
	public Animation m_weightAnimator;

	public Transform m_startPos;
	public EnemyFollower m_bossAI;
	public EnemyBossController m_bossController;
	public GenericAnimationProxy m_startAnimProxy;
	public GameObject[] m_showObjectsOnStartChase;
	public GameObject[] m_hideObjectsOnStartChase;
	public Collider m_bossDeathCollider;
	[Header("Boss parameters:")]
	public float m_speedIncreaseOnHit = 0.1f;
	/// <summary>
	/// Decremented by each reset. A squish that arrives with 1 or fewer left ends the fight, so
	/// from 3 the count goes 3 to 2, then 2 to 1, and the third squish finishes.
	/// </summary>
	private int m_hitsNeeded = 3;

	[Header("Goal parameters:")]
	public Animation m_goalAnimator;
	public VariateAnimationSpeed m_goalAnimVariator;
	public AnimationClip m_goalLowerDown;
	public GameObject m_goalGameObject;

	[Header("Misc:")]
	public AudioClipData m_musicAfterWin;
	public Collider[] m_collidersToEnableAfterWin;

	/// <summary>
	/// Set by BossReset so HammerSequence does not restore the old speed over the raised one;
	/// cleared at the end of HammerSequence.
	/// </summary>
	private bool m_bossHit;
	private float m_prevSpeed;

	private void Start()
	{
		// The win colliders stay off until FinishSequence enables them.
		for (int i = 0; i < m_collidersToEnableAfterWin.Length; i++)
		{
			m_collidersToEnableAfterWin[i].enabled = false;
		}
	}

	private void OnEnable()
	{
		m_weightDropTrigger.OnTrigger += StartHammerSequence;
		m_weightCollision.OnCollision += OnPlayerHitWeight;
		m_startAnimProxy.OnAction01 += StartChase;
		m_hammerAnimProxy.OnAction01 += CheckBossDeath;
	}

	private void OnDisable()
	{
		m_weightDropTrigger.OnTrigger -= StartHammerSequence;
		m_weightCollision.OnCollision -= OnPlayerHitWeight;
		m_startAnimProxy.OnAction01 -= StartChase;
		m_hammerAnimProxy.OnAction01 -= CheckBossDeath;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(m_hitAreaCenter.position, m_hitAreaRadius);
	}

	private void Update()
	{
		SetRopePoints();

		// A developer's key, left out of release builds.
		if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Z))
		{
			m_bossAI.gameObject.SetActive(true);
			StartCoroutine(BossReset());
		}
	}

	public void StartChase()
	{
		for (int i = 0; i < m_showObjectsOnStartChase.Length; i++)
		{
			m_showObjectsOnStartChase[i].SetActive(true);
		}

		for (int i = 0; i < m_hideObjectsOnStartChase.Length; i++)
		{
			m_hideObjectsOnStartChase[i].SetActive(false);
		}

		m_bossController.Walk();
	}

	private void SetRopePoints()
	{
		m_ropeRenderer.SetPosition(0, m_ropeStartNode.position);

		// Only the first and last rope points are moved; any points between them keep their set
		// positions.
		int lastPoint = m_ropeRenderer.positionCount - 1;
		m_ropeRenderer.SetPosition(lastPoint, m_ropeEndNode.position);
	}

	private void OnPlayerHitWeight(Collision col)
	{
		// A fixed impulse along world +x, whichever side the player hit.
		m_weightRigidbody.AddForce(Vector3.right * 70f, ForceMode.Impulse);
	}

	private void StartHammerSequence(Collider col)
	{
		StartCoroutine(HammerSequence());
	}

	// called by animation proxy
	private void CheckBossDeath()
	{
		// if boss is still in hit area -> squish boss and reset it
		if ((m_bossController.transform.position - m_hitAreaCenter.position).magnitude <= m_hitAreaRadius)
		{
			m_bossController.Squish();
			StartCoroutine(BossReset());
			m_bossAI.GetHit();
		}
	}

	// the resetting boss sequence
	private IEnumerator BossReset()
	{
		m_bossHit = true;

		yield return new WaitForSeconds(1f);

		float lerpTime = 1f;
		float timer = 0f;

		// Checked after the one-second pause; with 1 or fewer hits left, this squish ends the
		// fight and the boss is not moved back.
		if (m_hitsNeeded <= 1)
		{
			m_hitsNeeded = 0;
			StartCoroutine(FinishSequence());
			yield break;
		}

		// lerp boss to start pos
		while (timer <= 1f)
		{
			// Lerps from the boss's current position each frame, so it eases toward the start
			// point over about one second.
			Vector3 bossPos = Vector3.Lerp(m_bossAI.transform.position, m_startPos.position, timer);
			m_bossAI.transform.position = bossPos;
			timer += Time.deltaTime / lerpTime;
			yield return null;
		}

		m_hitsNeeded--;
		m_bossController.Walk();
		// Uses the speed stored before the hammer froze the boss; for example, 2 plus the default
		// 0.1 gives 2.1.
		m_bossAI.SetSpeed(m_prevSpeed + m_speedIncreaseOnHit);
	}

	// the level finishing sequence
	private IEnumerator FinishSequence()
	{
		m_goalAnimator.CrossFade(m_goalLowerDown.name, 0.5f);
		// Resets the goal's random animation speed to 1 so the lowering plays at normal pace.
		m_goalAnimVariator.SetSpeed(1f);

		for (int i = 0; i < m_collidersToEnableAfterWin.Length; i++)
		{
			m_collidersToEnableAfterWin[i].enabled = true;
		}

		m_bossDeathCollider.enabled = false;

		AudioManager.Instance.PlayMusic(m_musicAfterWin);
		ReportMissionProgress();

		// wait for goal to go down
		yield return new WaitForSeconds(2f);

		// unparent goal gameObject (if element movement is enabled it should stay at its position)
		m_goalGameObject.transform.parent = null;
	}

	private void FinishLevel()
	{
		GameManager.Instance.OnLevelCompleted();
	}

	private void ReportMissionProgress()
	{
		MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss, 0, 1f), 1);
	}

	// activation-timing of hammer and weight
	private IEnumerator HammerSequence()
	{
		// stop boss
		m_prevSpeed = m_bossAI.GetSpeed();
		m_bossAI.SetSpeed(0);
		m_bossController.Shake();

		m_hammerAnimator.Play(m_hammerHitClip.name);
		m_hammerTrigger.Trigger();

		yield return new WaitForSeconds(3f);

		// no boss hits left - just stay
		if (m_hitsNeeded <= 0)
		{
			yield break;
		}

		// The weight is held kinematic while its animation plays for three seconds, then handed
		// back to physics.
		m_weightRigidbody.isKinematic = true;
		m_weightAnimator.Play();

		m_hammerAnimator.Play(m_hammerRechargeClip.name);

		// If the boss was squished, BossReset restarts it at a raised speed instead.
		if (!m_bossHit)
		{
			m_bossController.Walk();
			m_bossAI.SetSpeed(m_prevSpeed);
		}

		yield return new WaitForSeconds(3f);

		m_weightRigidbody.isKinematic = false;
		m_bossHit = false;
	}
}
