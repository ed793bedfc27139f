/*
 * Scores a finished race and animates the result screen. SetFinalStats turns time, zero-based rank
 * and physics points into three point totals, saves the level result, picks the highscore text and
 * reports to a leaderboard. Activate must come after it, because ScoreSequence reads m_finalStats.
 * ScoreSequence counts each total up in turn while Update copies m_currentTotalScore into the
 * total label every frame. It then reveals the highscore text and the buttons.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameOverRacingPage : MonoBehaviour
{
    /// <summary>
    /// Holds the three point parts; the shown total is always their sum.
    /// </summary>
    public class Stats
    {
        public int TimePoints;
        public int RankPoints;
        public int PhysicsPoints;
    }

    public GameObject m_buttons;

    public Text m_timeText;
    public Text m_rankText;

    public Text m_timePointsText;
    public Text m_rankPointsText;
    public Text m_physicsPointsText;
    public Text m_totalPointsText;
    public Text m_highscoreText;

    public AudioClipData m_finishAudio;
    public AudioClipData m_countLoop;
    public AudioClipData m_newHighscore;

    private Stats m_finalStats = new Stats();

    private int m_currentTotalScore;

    // Speed of the scroll
    private float m_scoreScrollSpeed = 1f;
    // Timer between scores
    private float m_delayBetweenScrolls = 0.5f;

    /// <summary>
    /// Set in SetFinalStats and read at the end of ScoreSequence to choose whether the highscore
    /// sound plays.
    /// </summary>
    private bool m_highscoreAchieved;

    public void SetFinalStats(float time, int rank, int pScore)
    {
        m_timeText.text = TimeFormat.GetTimeAsString(time, true, true, true);

        int timePoints = RacingLevelData.Instance.MaxPoints;

        // The cast truncates, and a finish before the deduction start gives a negative value that
        // adds points until the clamp below caps them. Example with MaxPoints 5000, start 60 and
        // 20 per second: time 75.4 gives 15, so 5000 - 300 = 4700.
        int pointsToSubtract = (int)(time - (RacingLevelData.Instance.PointDeductionStartsAtSeconds));
        timePoints -= pointsToSubtract * RacingLevelData.Instance.PointDeductionPerSecond;
        timePoints = Mathf.Clamp(timePoints, 0, RacingLevelData.Instance.MaxPoints);

        // Get rid of last zero
        timePoints /= 10;
        // Dividing and then multiplying by ten drops the last digit, so 4735 becomes 4730.
        m_finalStats.TimePoints = timePoints * 10;

        // The incoming rank is zero-based; adding one gives the place that is shown and matched
        // below.
        rank += 1;
        m_rankText.text = rank.ToString();

        switch (rank)
        {
            case 1:
                m_finalStats.RankPoints = 3000;
                break;
            case 2:
                m_finalStats.RankPoints = 2000;
                break;
            case 3:
                m_finalStats.RankPoints = 1000;
                break;
            // Any place past third keeps the default of zero rank points.
            default:
                break;
        }

        m_finalStats.PhysicsPoints = pScore;

        int totalPoints = m_finalStats.TimePoints + m_finalStats.RankPoints + m_finalStats.PhysicsPoints;

        if (GameManager.CurrentLevel != null)
        {
            // The check below runs after the save and reads the stored best back, so a total equal
            // to that best also counts as a new highscore.
            SaveData.SaveLevelData(GameManager.CurrentLevel, totalPoints, time);

            int currentBest = SaveData.GetLevelSaveData(GameManager.CurrentLevel).BestScore;

            if (totalPoints >= currentBest)
            {
                m_highscoreText.text = "NEW HIGHSCORE!";
                m_highscoreAchieved = true;
            }
            else
            {
                m_highscoreText.text = "BEST " + currentBest.ToString();
            }
        }

        // Scores are not reported to the leaderboard while running in the Windows editor.
        if (Application.platform != RuntimePlatform.WindowsEditor && GameManager.CurrentLevel != null)
        {
            // Post score to leaderboard
            SocialManager.ReportHighscore(LeaderboardID.GetPlatformSpecificID(GameManager.CurrentLevel.LeaderID), totalPoints);
        }
    }

    public void Activate()
    {
        StartCoroutine(ScoreSequence());
    }

    /// <summary>
    /// Refreshing every frame lets the counting loops only change the number.
    /// </summary>
    private void Update()
    {
        m_totalPointsText.text = m_currentTotalScore.ToString();
    }

    private IEnumerator ScoreSequence()
    {
        AudioManager.Instance.PlaySFX(m_finishAudio, false);
        // Kept hidden until all counts finish, then shown at the end of the sequence.
        m_highscoreText.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);

        float timer = 0;
        int previous = 0;

        // One looping source serves all three counts; it is stopped after each and replayed before
        // the next.
        AudioSource aSource = AudioManager.Instance.PlaySFX(m_countLoop, true);

        // With m_scoreScrollSpeed at 1, each count runs about one second. The last Lerp frame can
        // stop short of the target, so the exact value is set after the loop.
        while (timer <= 1f)
        {
            int score = (int)Mathf.Lerp(0f, m_finalStats.TimePoints, timer);
            m_currentTotalScore = score + previous;

            m_timePointsText.text = "+" + score.ToString();

            timer += Time.deltaTime * m_scoreScrollSpeed;
            yield return null;
        }

        m_currentTotalScore = previous + m_finalStats.TimePoints;
        m_timePointsText.text = "+" + m_finalStats.TimePoints.ToString();
        aSource.Stop();

        yield return new WaitForSeconds(m_delayBetweenScrolls);
        timer = 0;
        // Each later count starts from the running total, so the label keeps climbing rather than
        // restarting.
        previous = m_currentTotalScore;

        aSource.Play();
        while (timer <= 1f)
        {
            int score = (int)Mathf.Lerp(0f, m_finalStats.RankPoints, timer);
            m_currentTotalScore = score + previous;

            m_rankPointsText.text = "+" + score.ToString();

            timer += Time.deltaTime * m_scoreScrollSpeed;
            yield return null;
        }

        m_currentTotalScore = previous + m_finalStats.RankPoints;
        m_rankPointsText.text = "+" + m_finalStats.RankPoints.ToString();
        aSource.Stop();

        yield return new WaitForSeconds(m_delayBetweenScrolls);
        timer = 0;
        previous = m_currentTotalScore;

        aSource.Play();
        while (timer <= 1f)
        {
            int score = (int)Mathf.Lerp(0f, m_finalStats.PhysicsPoints, timer);
            m_currentTotalScore = score + previous;

            m_physicsPointsText.text = "+" + score.ToString();

            timer += Time.deltaTime * m_scoreScrollSpeed;
            yield return null;
        }

        m_currentTotalScore = previous + m_finalStats.PhysicsPoints;
        m_physicsPointsText.text = "+" + m_finalStats.PhysicsPoints.ToString();
        aSource.Stop();

        yield return new WaitForSeconds(1f);

        if (m_highscoreAchieved)
            AudioManager.Instance.PlaySFX(m_newHighscore, false);

        m_highscoreText.gameObject.SetActive(true);

        // The buttons appear only once the whole sequence has played.
        m_buttons.SetActive(true);
    }
}
