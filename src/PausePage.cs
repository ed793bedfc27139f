/*
 * Pauses and leaves a level: Open shows the pause panel, raises GameManager.Paused and freezes
 * time with timeScale 0. Resume, Restart and GoToMenus clear the flag and set a time scale again
 * before they hide the panel or load another scene. Restart and GoToMenus may first show a
 * skippable video ad.
 */
using UnityEngine;

public class PausePage : MonoBehaviour
{
    public GameObject m_content;

    public GameObject[] m_challengeContent;
    public GameObject[] m_regularContent;

    public void Open()
    {
        m_content.SetActive(true);

        GameManager.Paused = true;
        SetObjectsInArray(m_regularContent, true);

        Time.timeScale = 0;
    }

    public void Resume()
    {
        GameManager.Paused = false;
        // Restores the level's own time scale from LevelData rather than 1, so a level that runs
        // at a different speed resumes at that speed.
        Time.timeScale = LevelData.Instance.TimeScale;
        m_content.SetActive(false);
    }

    public void Restart()
    {
        GameManager.Paused = false;
        // Reset before loading so the next scene does not start frozen at the paused timeScale of
        // 0.
        Time.timeScale = 1;
        CheckAdRequirement();
        SceneController.RestartWithLoadingScreen();
    }

    public void GoToMenus()
    {
        GameManager.Paused = false;
        LevelSelection.ReturningWithoutCompletion = true;
        Time.timeScale = 1;
        CheckAdRequirement();
        SceneController.LoadMainMenu();
    }

    void CheckAdRequirement()
    {
        if (AdManager.ShouldShowSkippableVideoAd()) AdManager.ShowSkippableVideoAd();
    }

    void SetObjectsInArray(GameObject[] array, bool active)
    {
        for (int i = 0; i < array.Length; i++)
        {
            array[i].SetActive(active);
        }
    }
}
