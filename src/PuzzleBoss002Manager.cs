/*
 * Runs a boss fight in which each hit sends the boss back to a start pose until its hitpoints drop
 * below zero. Start records the origin transform's pose. BossGetHit turns off the trap and the
 * death collider, then either lerps the boss back to that pose and re-enables the collider, or
 * starts the finish. While the trap flag is set, Update keeps the cheese objects unpickable every
 * frame. The finish locks input, plays a camera sequence, lowers the goal, switches music, reports
 * a boss-defeat mission step, then releases the goal and restores input.
 */
using UnityEngine;
using System.Collections;

public class PuzzleBoss002Manager : MonoBehaviour {

	[Header ("Boss parameters")]
	public EnemyFollower m_bossAI;
	public Transform m_origin;
	private Vector3 m_origPosition;
	private Quaternion m_origRotation;
	public Transform m_animParent;
	public Collider m_bossDeathCollider;

	[Header ("Goal parameters")]
	public Animation m_goalAnimator;
	public VariateAnimationSpeed m_goalAnimVariator;
	public AnimationClip m_goalLowerDown;
	public GameObject m_goalGameObject;

	[Header ("Misc")]
	public AudioClipData m_musicAfterWin;
	public CameraEventSequence m_endSequence;
	public GameObject m_rope;

	private void Start () {
		m_origPosition = m_origin.position;
		m_origRotation = m_origin.rotation;
	}
	
	public void BossGetHit () {
		m_bossAI.GetHit ();
		m_bossAI.ResetTargetToOrigin ();

		SetTrapActive (false);

		m_bossDeathCollider.enabled = false;

		// A hitpoint count of exactly zero still counts as alive here; only a negative value ends
		// the fight.
		if (m_bossAI.m_hitpointData.CurrentHitpoint >= 0) {
			StartCoroutine (LerpBossToOrigin ());
		} else {
			StartCoroutine (FinishSequence ());
		}
	}

	private bool m_trapIsActive = false;
	public CarriableObject[] m_cheeseObjects;
	public void SetTrapActive (bool active) {
		m_trapIsActive = active;
	}

	private void Update () {
		for (int i = 0; i < m_cheeseObjects.Length; i++) {
			if (m_cheeseObjects[i] != null) {
				m_cheeseObjects[i].SetPickable (!m_trapIsActive);
			}
		}
	}

	private IEnumerator LerpBossToOrigin () {
		m_bossAI.SetSpeed (0f);
		m_bossAI.ResetTargetToOrigin ();

		yield return new WaitForSeconds (2f);

		float moveTime = 3f;
		float timer = 0f;
		Transform t = m_bossAI.transform;

		while (timer < 1f) {
			// Each step lerps from the current pose with a growing t, so the motion eases out and
			// reaches the target as t nears 1. With moveTime 3 the loop lasts about 3 seconds.
			t.position = Vector3.Lerp (t.position, m_origPosition, timer);
			t.rotation = Quaternion.Lerp (t.rotation, m_origRotation, timer);

			Vector3 eulerTarget = new Vector3 (0f, 180f, 0f);

			m_animParent.localEulerAngles = Vector3.Lerp (m_animParent.localEulerAngles, eulerTarget, timer);

			timer += Time.deltaTime / moveTime;

			yield return null;
		}

		m_bossDeathCollider.enabled = true;
	}

	private IEnumerator FinishSequence () {
		PlayerCharacter.Instance.StopForceMove ();
		UserInput.Instance.SetInputEnabled (false);

		yield return new WaitForSeconds (1f);
		m_endSequence.Activate ();
		yield return new WaitForSeconds (0.5f);

		m_goalAnimator.Play (m_goalLowerDown.name);
		m_goalAnimVariator.SetSpeed (1f);

		m_bossDeathCollider.enabled = false;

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
}
