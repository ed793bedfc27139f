/*
 * Makes its Button open the achievements view, the general leaderboards or the current level's
 * leaderboard through SocialManager, chosen by m_type.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class SocialButton : MonoBehaviour
{
    public enum Type
    {
        Achievements,
        Leaderboards,
        SpecificLeaderboard
    }

    public Type m_type;

    void Start()
    {
        // The listener is added in Start; RequireComponent guarantees that the Button exists.
        GetComponent<Button>().onClick.AddListener(Open);
    }

    void Open()
    {
        if (m_type == Type.Achievements)
        {
            SocialManager.Instance.ShowAchievementsUI();
        }
        else if (m_type == Type.Leaderboards)
        {
            SocialManager.Instance.ShowLeaderboardUI();
        }
        else if (m_type == Type.SpecificLeaderboard)
        {
            // Needs GameManager.CurrentLevel to be set, because its LeaderID picks the board.
            SocialManager.Instance.ShowLeaderboardUI(GameManager.CurrentLevel.LeaderID);
        }
    }
}
