/*
 * Sends progress for one mission type and subtype to the mission manager, with m_count as the
 * amount reported.
 */
using UnityEngine;


public class ReportMission : MonoBehaviour
{
    public MissionType m_missionType;
    public MissionSubType m_missionSubType;
    public int m_count = 0;
    
	
    public void ReportProgress()
    {
        MissionManager.Instance.ReportProgress(new MissionDefinition(m_missionType, m_missionSubType, 0, 1f), m_count);
    }
}
