/*
 * Shows the popup before a race starts. Initialize fills in the best time and score for
 * GameManager.CurrentLevel, shows the tutorial and opens the popup. StartGame hides the popup
 * content and runs a coroutine that fades the tutorial and arrows, shakes the camera and counts 3,
 * 2, 1, GO, with a sound for each step.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RacingPrewarm : Popup
{
    //======================================================================
    // CONSTS & PROPERTIES
    //======================================================================
    public GameObject m_contentNormal;
    public GameObject m_buttonLeaderboard;
    public Text m_bestTimeText;
    public Text m_bestScoreText;
    public GameObject m_countdownContent;
    public Text m_countdown;
    public GameObject m_tutorialContent;
    public ColorFadeEffect m_tutorialFade;
    public ColorFadeEffect m_arrowsFade;
    public AudioClipData m_countdownAudio3;
    public AudioClipData m_countdownAudio2;
    public AudioClipData m_countdownAudio1;
    public AudioClipData m_countdownAudioGo;

    //======================================================================
    // PUBLIC METHODS
    //======================================================================
    public void Initialize()
    {
        m_contentNormal.SetActive(true);
        m_buttonLeaderboard.SetActive(true);

        if (GameManager.CurrentLevel != null)
        {
            float bestTime = SaveData.GetLevelSaveData(GameManager.CurrentLevel).BestTime;
            int bestScore = SaveData.GetLevelSaveData(GameManager.CurrentLevel).BestScore;
            // A best time of zero or less shows dashes for both time and score, as does having no
            // current level.
            if (bestTime <= 0)
            {
                m_bestTimeText.text = "-";
                m_bestScoreText.text = "-";
            }
            else
            {
                m_bestTimeText.text = TimeFormat.GetTimeAsString(bestTime, true, true, true);
                m_bestScoreText.text = bestScore.ToString();
            }
        }
        else
        {
            m_bestTimeText.text = "-";
			m_bestScoreText.text = "-";
        }
        m_tutorialContent.SetActive(true);

        Open();
    }

    public void ShowTutorial()
    {
        m_tutorialContent.SetActive(true);
    }

    public void StartGame()
    {
        m_content.SetActive(false);
        StartCoroutine(Countdown());
    }

    /// <summary>
    /// Each step waits one second with WaitForSeconds, which counts scaled time, so the four steps
    /// take about four seconds at timeScale 1 before the countdown display hides.
    /// </summary>
    IEnumerator Countdown()
    {
        m_tutorialFade.StartSequence();
        m_arrowsFade.StartSequence();

        CameraManager.Instance.Shake(new CameraShakeValues(0.03f, 2.0f));
        m_countdownContent.SetActive(true);
        float delay = 1;
        m_countdown.text = "3";
        AudioManager.Instance.PlaySFX(m_countdownAudio3);
        yield return new WaitForSeconds(delay);
        m_countdown.text = "2";
        AudioManager.Instance.PlaySFX(m_countdownAudio2);
        yield return new WaitForSeconds(delay);
        m_countdown.text = "1";
        AudioManager.Instance.PlaySFX(m_countdownAudio1);
        yield return new WaitForSeconds(delay);
        m_countdown.text = "GO";
        AudioManager.Instance.PlaySFX(m_countdownAudioGo);
        yield return new WaitForSeconds(delay);
        m_countdownContent.SetActive(false);
    }
}
