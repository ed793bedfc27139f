/*
 * Drives a boss that alternates between two positions and fires at the player on each switch.
 * Start creates a dummy GameObject that serves as a movable AI target. Initialize starts the loop,
 * which waits 3 seconds and then keeps the death trigger active only while the boss is chasing.
 * The loop counts time only while the boss stands still in game. After m_positionChangeInterval
 * such seconds, it flips sides, moves the dummy there, fires a projectile and pauses 2 seconds.
 * Finish lowers the goal, changes music, reports mission progress and restores input after 3
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class PuzzleBoss003Manager : MonoBehaviour {

	public Transform[] m_bossPositions;
	private GameObject m_positionDummy;

	public EnemyFollower m_bossAI;
	[Header ("Boss parameters:")]
	public float m_positionChangeInterval = 10f;

	public Collider m_bossDeathCollider;
	public GameObject m_bossDeathTrigger;

	public ProjectileSpawner m_projectileSpawner;

	[Header ("Other:")]
	public Animation m_goalAnimator;
	public VariateAnimationSpeed m_goalAnimVariator;
	public AnimationClip m_goalLowerDown;
	public GameObject m_goalGameObject;
	public GameObject m_rope;
	public AudioClipData m_musicAfterWin;

	private int m_currentPositionIndex = 1; //Identifying whether the boss is on the left or the right side. Values 0 or 1

	private void Start () {
		m_positionDummy = new GameObject ("BossPositionDummy");
		m_positionDummy.transform.position = m_bossPositions[0].transform.position;
	}

	public void Initialize () {
		StartCoroutine (MovementSequence ());
	}
	
	private IEnumerator MovementSequence () {
		yield return new WaitForSeconds (3f);

		SetBossTargetPerIndex (m_currentPositionIndex);

		float timer = 0;
		while (true) {
			if (m_bossAI.IsChasing) {
				m_bossDeathTrigger.SetActive (true);
			} else {
				m_bossDeathTrigger.SetActive (false);
				yield return null;
				continue;
			}

			if (timer < m_positionChangeInterval) {
				if (m_bossAI.IsMoving || GameManager.Instance.GameState != GameState.Ingame) {
					yield return null;
					continue;
				} else {
					timer += Time.deltaTime;
					yield return null;
				}
			} else {
				m_currentPositionIndex++;
				// Modulo 2 flips the index: 1 becomes 2 and then 0, and 0 becomes 1. Only the
				// first two entries of m_bossPositions are used.
				m_currentPositionIndex = m_currentPositionIndex % 2;
				SetBossTargetPerIndex (m_currentPositionIndex);
				m_projectileSpawner.ShootWithForce (CalculateProjectileForce());
				timer = 0f;
				yield return new WaitForSeconds (2f);
			}
		}
	}

	public void GetHit () {
		m_bossAI.GetHit ();
	}

	public void Finish () {
		StartCoroutine (FinishSequence ());
	}

	private IEnumerator FinishSequence () {
		PlayerCharacter.Instance.StopForceMove ();
		UserInput.Instance.SetInputEnabled (false);

		m_goalAnimator.Play (m_goalLowerDown.name);
		m_goalAnimVariator.SetSpeed (1f);

		AudioManager.Instance.PlayMusic (m_musicAfterWin);

		ReportMissionProgress();

		yield return new WaitForSeconds (3f);

		m_rope.SetActive (false);
		m_goalGameObject.transform.parent = null;
		UserInput.Instance.SetInputEnabled (true);
	}

	private void ReportMissionProgress () {
		MissionManager.Instance.ReportProgress (new MissionDefinition (MissionType.Defeat, MissionSubType.Defeat_Boss), 1);
	}

	private Vector3 CalculateProjectileForce () {
		float playerDistance = (PlayerCharacter.Instance.transform.position - m_projectileSpawner.m_projectileSpawnNode.position).magnitude;
		Vector3 direction = (m_projectileSpawner.m_projectileSpawnNode.position - PlayerCharacter.Instance.transform.position).normalized;

		float controlParameter = 0.94f;
		float playerDistMultiplier = playerDistance * controlParameter;

		// After the final negation, x and z point from the spawn node toward the player. The y
		// part becomes 1.88 times the spawn-minus-player y, so a spawn node above the player gives
		// an upward launch. All components are scaled by 0.94 times the distance; a player 10
		// units away on level ground gets a force of magnitude 9.4.
		direction.y = -(direction.y * controlParameter * 2f);

		return -direction * playerDistMultiplier;
	}

	private void SetBossTargetPerIndex (int index) {
		m_positionDummy.transform.position = m_bossPositions[index].transform.position;
		m_bossAI.SetTargetExternally (m_positionDummy.transform);
	}
}
