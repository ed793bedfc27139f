// Stands in for UnityEngine.Social: the user signs in, and reported scores and achievement progress are kept and logged.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static LocalUser m_localUser = new LocalUser();

        /// <summary>
        /// Stand-in only: the last progress reported for each achievement id.
        /// </summary>
        public static Dictionary<string, double> ReportedProgress = new Dictionary<string, double>();

        /// <summary>
        /// Stand-in only: the last score reported for each leaderboard id.
        /// </summary>
        public static Dictionary<string, long> ReportedScores = new Dictionary<string, long>();

        public static ILocalUser localUser
        {
            get { return m_localUser; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            ReportedProgress[achievementID] = progress;
            Debug.Log("Social: achievement " + achievementID + " progress " + progress);
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            ReportedScores[board] = score;
            Debug.Log("Social: leaderboard " + board + " score " + score);
            callback(true);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: achievements UI shown");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: leaderboard UI shown");
        }

        private class LocalUser : ILocalUser
        {
            private bool m_authenticated;

            public bool authenticated
            {
                get { return m_authenticated; }
            }

            public void Authenticate(Action<bool> callback)
            {
                m_authenticated = true;
                Debug.Log("Social: user signed in");
                callback(true);
            }
        }
    }
}
