/*
 * Counts trigger entries by objects whose identifier is 55. From the third one on, it reports one
 * custom mission step for that and every further entry.
 */
using UnityEngine;

public class PuzzleDryRoom : MonoBehaviour
{
	private int m_paperRollsDropped = 0;
	private int m_triggerID = 55;
	private int m_paperRollsNeeded = 3;

	private void OnTriggerEnter (Collider col)
	{
		TriggerableObject t = col.GetComponent<TriggerableObject> ();
		if (t == null) {
			return;
		}

		if (t.m_identifierIndex == m_triggerID) {
			ReportMissionProgress ();
		}
	}

	private void ReportMissionProgress ()
	{
		m_paperRollsDropped++;

		if (m_paperRollsDropped >= m_paperRollsNeeded) {
			MissionManager.Instance.ReportProgress (new MissionDefinition (MissionType.Custom, MissionSubType.Custom_DryRoom), 1);
		}
	}
}
