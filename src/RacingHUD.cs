using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the in-race heads-up display, writing points, time, rank and lap to its texts each frame
/// while the game mode is Racing. It subscribes to GameManager events while enabled to play the
/// points and laps animations.
/// </summary>
public class RacingHUD : MonoBehaviour
{
    public GameObject m_content;
    public GameObject m_contentRegular;
    public GameObject m_contentChallenge;

    public Text m_pointsText;
    public Text[] m_rankTexts;
    public Text[] m_timerTexts;
    public Text[] m_lapTexts;

    public GameObject m_contentPoints;
    public GameObject m_contentTimer;
    public GameObject m_contentLaps;
    public GameObject m_contentRank;

    public Animation m_pointsAnimator;
    public Animation m_lapsAnimator;

    /// <summary>
    /// Subscribing here and removing the same handlers in OnDisable keeps a disabled HUD from
    /// reacting.
    /// </summary>
    void OnEnable()
    {
        GameManager.OnPointsAdded += AnimatePoints;
        GameManager.OnLapAdded += AnimateLaps;
    }

    void OnDisable()
    {
        GameManager.OnPointsAdded -= AnimatePoints;
        GameManager.OnLapAdded -= AnimateLaps;
    }

    public void SetActive(bool active)
    {
        m_content.SetActive(active);
        // The regular layout is always turned on, even when hiding; m_contentChallenge is never
        // changed here.
        m_contentRegular.SetActive(true);
    }

    void Update()
    {
        if (GameManager.GameMode != GameMode.Racing)
            return;

        m_pointsText.text = GameManager.Instance.Points.ToString();

        string tStr = TimeFormat.GetTimeAsString(GameManager.Instance.PlayTimer, true, true, true);
        SetStringToText(tStr, m_timerTexts);

        string rStr = string.Empty;
        // Rank is zero-based; any rank past 2 leaves the text empty.
        switch (PlayerCar.Instance.Rank)
        {
            case 0:
                rStr = "1st";
                break;
            case 1:
                rStr = "2nd";
                break;
            case 2:
                rStr = "3rd";
                break;
        }
        SetStringToText(rStr, m_rankTexts);

        int currentLap = GameManager.Instance.Lap;
        // Keeps the display in range: with 3 laps, lap 0 shows "1/3" and lap 4 shows "3/3".
        currentLap = Mathf.Clamp(currentLap, 1, RacingLevelData.Instance.Laps);
        string lapsStr = currentLap + "/" + RacingLevelData.Instance.Laps;

        SetStringToText(lapsStr, m_lapTexts);
    }

    public void OnGameOver()
    {
        m_contentPoints.SetActive(false);
        m_contentTimer.SetActive(false);
        m_contentLaps.SetActive(false);
        m_contentRank.SetActive(false);
    }

    void AnimatePoints()
    {
        m_pointsAnimator.Play();
    }

    void AnimateLaps()
    {
        // Reaching the last lap number also starts the final lap effect.
        if (GameManager.Instance.Lap == RacingLevelData.Instance.Laps)
            IngameUIManager.Instance.DeathCauseEffect.AnimateFinalLap();
        
        m_lapsAnimator.Play();
    }

    void SetStringToText(string str, Text[] texts)
    {
        for (int i = 0; i < texts.Length; i++)
        {
            texts[i].text = str;
        }
    }
}
