/*
 * Sets up Google Play Games as the backend of Unity's Social API at start and signs the player in.
 * Static helpers post achievement progress and leaderboard scores, and instance methods open the
 * platform screens. Every report and UI call does nothing while the local user is not
 * authenticated. The sign-in result is stored in PlayerPrefs, so a failed sign-in stops automatic
 * attempts on later launches.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;


public class SocialManager : SingletonBehaviour<SocialManager>
{
	// Use this for initialization
	void Start () {
        // Keeps the manager alive across scene loads.
        DontDestroyOnLoad(this);

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);
        // Activate makes Play Games the platform behind Unity's Social API, so the Social calls
        // below go to it.
        PlayGamesPlatform.Activate();

        if (!Social.localUser.authenticated)
        {
            // If the player has previously chosen not to auto login after app start, don't try again
            if (PlayerPrefs.HasKey("AuthenticationChoise") && PlayerPrefs.GetString("AuthenticationChoise") == "false")
                return;

            Social.localUser.Authenticate(
                (bool success) =>
                {
                    if (success)
                    {
                        Debug.Log("Authentication successful");
                        PlayerPrefs.SetString("AuthenticationChoise", "true");
                    }
                    else
                    {
                        Debug.Log("Authentication failed");
                        // A stored "false" makes Start return before authenticating on every later
                        // launch, until the key is set to something else.
                        PlayerPrefs.SetString("AuthenticationChoise", "false");
                    }
                }
                );
        }
    }

    
    public static void ReportProgress(string id, double progress)
    {
        if (!Social.localUser.authenticated)
            return;

        // In the Windows editor the report is only logged and is never sent.
        if(Application.platform == RuntimePlatform.WindowsEditor)
        {
            Debug.Log("Reported achievement with ID: " + id);
            return;
        }

        Social.ReportProgress(
            id,
            progress,
            (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Reported achievement: " + id + " with progress: " + progress);
                }
                else
                {
                    Debug.Log("Failed to report achievement: " + id);
                }
            }
            );
    }

    public static void ReportHighscore(string id, long score)
    {
        if (!Social.localUser.authenticated)
            return;


        // Social.ReportScore takes the score before the leaderboard ID, the reverse of this
        // method's own parameters.
        Social.ReportScore(
            score,
            id,
            (bool success) =>
            {
                if (success)
                {
                    Debug.Log("Reported leaderboard: " + id);
                }
                else
                {
                    Debug.Log("Failed to report leaderboard: " + id);
                }
            }
            );
    }

    public void ShowAchievementsUI()
    {
        if(Social.localUser.authenticated)
            Social.ShowAchievementsUI();
    }

    public void ShowLeaderboardUI()
    {
        if (Social.localUser.authenticated)
            Social.ShowLeaderboardUI();
    }

    public void ShowLeaderboardUI(LeaderboardID.ID id)
    {
        if (!Social.localUser.authenticated)
            return;

        // Opens one particular leaderboard through the Play Games instance, using the
        // platform-specific string that the ID maps to.
        PlayGamesPlatform.Instance.ShowLeaderboardUI(LeaderboardID.GetPlatformSpecificID(id));
    }
    
}
