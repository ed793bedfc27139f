/*
 * Reports the configured achievement, or any given one, as fully complete (100) through the social
 * manager.
 */
using UnityEngine;


public class ReportAchievement : MonoBehaviour
{

    public AchievementID.ID m_id;

    public void ReportProgress()
    {
        DoReport(m_id);
    }

    public static void DoReport(AchievementID.ID id)
    {
        SocialManager.ReportProgress(AchievementID.GetPlatformSpecificID(id), 100.0);
    }

}
