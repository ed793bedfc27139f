using UnityEngine;

/// <summary>
/// Marker on MissionManager.m_missionStarPrefab, placed above a pickup or prop whose mission is still
/// open. MissionManager matches it to its mission by type and subtype and hides it on completion.
/// </summary>
public class MissionStar : MonoBehaviour
{
    public MissionType MissionType { get; private set; }
    public MissionSubType MissionSubType { get; private set; }

    public void SetMission(MissionType type, MissionSubType subType)
    {
        MissionType = type;
        MissionSubType = subType;
    }

    /// <summary>
    /// Called by the prop on its first hit and again by MissionManager once the mission completes,
    /// so it must be safe to call twice.
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
