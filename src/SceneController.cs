using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour
{
    public static string InitSceneName = "Init";

    /// <summary>
    /// Sits in the Init scene beside the managers kept across scenes, and goes on to the menu once
    /// they have started.
    /// </summary>
    void Start()
    {
        LoadMainMenu();
    }

    public static void LoadSceneWithLoadingScreen(string scene)
    {
        ResetTimeScale();
        // Loads the prefab from Resources each call; it must hold a LoadingScreen component.
        GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen") as GameObject);
        loadingScreen.GetComponent<LoadingScreen>().StartLoad(scene);
    }

    public static void LoadSceneWithoutLoadingScreen(string scene)
    {
        ResetTimeScale();
        SceneManager.LoadScene(scene);
    }

    public static void RestartWithLoadingScreen()
    {
        ResetTimeScale();
        GameObject loadingScreen = Instantiate(Resources.Load("LoadingScreen") as GameObject);
        // Reloads by name.
        loadingScreen.GetComponent<LoadingScreen>().StartLoad(SceneManager.GetActiveScene().name);
    }

    public static void RestartWithoutLoadingScreen()
    {
        ResetTimeScale();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public static void LoadMainMenu()
    {
        LoadSceneWithLoadingScreen("MainMenu");
    }

    /// <summary>
    /// Pause screens may set timeScale to zero, so every transition restores it to one first or the
    /// next scene would start frozen.
    /// </summary>
    private static void ResetTimeScale()
    {
        Time.timeScale = 1f;
    }
	
    public static void WipeProgressAndRestart()
    {
        ResetTimeScale();
        // Clears every saved preference, not just progress keys, before reloading the Init scene.
        PlayerPrefs.DeleteAll();
        // A fresh save has no level just played, so the menu plays no unlock.
        GameManager.CurrentLevel = null;
        SceneManager.LoadScene(InitSceneName);
    }
}
