using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in is one world per process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the host does, with a save of its own, and keeps the log of the run.
/// </summary>
public static class TestGame
{
    public static readonly List<string> Log = new List<string>();
    static bool s_listening;

    public static void Start()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        if (!s_listening)
        {
            Application.logMessageReceived += (message, stack, type) => { lock (Log) Log.Add(message); };
            s_listening = true;
        }
        Log.Clear();
        // Statics that a run of the game keeps, as a fresh process would have them.
        GameManager.CurrentLevel = null;
        GameManager.GameplaysSinceLoadForSkippableAds = 0;
        GameManager.GameplaysSinceLastCrossPromoSquare = 0;
        MainMenu.NextLevel = null;
        Advertisement.NextResult = ShowResult.Finished;
        GameHost.Start();
    }

    /// <summary>Runs the action with the ad stand-in reporting a failed ad.</summary>
    public static void WithFailedAd(Action action)
    {
        Advertisement.NextResult = ShowResult.Failed;
        try
        {
            action();
        }
        finally
        {
            Advertisement.NextResult = ShowResult.Finished;
        }
    }

    public static bool Logged(string text)
    {
        lock (Log) return Log.Exists(l => l.Contains(text));
    }

    public static T Get<T>(string objectName) where T : Component
    {
        return GameHost.Find(objectName).GetComponent<T>();
    }
}
