// Stands in for the Google Play Games plugin (PlayGamesPlatform, BasicApi.PlayGamesClientConfiguration): sign-in goes through UnityEngine.Social; the board UI is logged.
using UnityEngine;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform m_instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new PlayGamesPlatform();
                }
                return m_instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            // The configuration holds no settings here; only the instance is made.
            m_instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            return Instance;
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log("PlayGames: leaderboard UI shown for " + leaderboardId);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
