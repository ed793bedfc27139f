using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Steps the level tests share: loading a level as the episode page's Play does, starting it,
/// walking, and reading the mission state.
/// </summary>
public static class LevelPlay
{
    /// <summary>Loads the level as the menu's Play does and runs until it waits for the start tap.</summary>
    public static void Load(string scene)
    {
        GameManager.CurrentLevel = LevelDefinitions.GetLevelDefinitionByLevelName(scene);
        SceneController.LoadSceneWithLoadingScreen(scene);
        WaitForStartTap(scene);
    }

    public static void WaitForStartTap(string scene)
    {
        WaitFor(() => Engine.ActiveSceneName == scene && GameManager.Instance != null && GameManager.Instance.GameState == GameState.WaitingForStart, 6f);
    }

    /// <summary>Loads the level and taps to start.</summary>
    public static void Start(string scene)
    {
        Load(scene);
        StartTap();
    }

    /// <summary>After a restart: waits for the reloaded level, then taps to start.</summary>
    public static void Restarted(string scene)
    {
        WaitForStartTap(scene);
        StartTap();
    }

    /// <summary>
    /// The promo data comes over real HTTP while frames run much faster than the clock, so frames
    /// are paced until it is there (CrossPromotion gives up after 10 s of frames).
    /// </summary>
    public static void WaitForPromoData()
    {
        WaitForDownload(() => ALVORIA.CrossPromotion.CrossPromotion.IsInitialized);
    }

    /// <summary>Frames paced in real time, up to 500, until a download's condition holds.</summary>
    public static void WaitForDownload(Func<bool> condition)
    {
        for (int i = 0; i < 500 && !condition(); i++)
        {
            System.Threading.Thread.Sleep(10);
            GameHost.Frames(1);
        }
        Assert.True(condition(), "not downloaded");
    }

    public static void StartTap()
    {
        GameHost.Tap();
        GameHost.Wait(0.1f);
        Assert.Equal(GameState.Ingame, GameManager.Instance.GameState);
    }

    /// <summary>Runs frames until the condition holds, failing after the given seconds.</summary>
    public static void WaitFor(Func<bool> condition, float seconds)
    {
        for (float t = 0f; !condition(); t += Engine.FrameTime)
        {
            Assert.True(t < seconds, "timed out");
            GameHost.Frames(1);
        }
    }

    /// <summary>A tap, then the step's time.</summary>
    public static void Step()
    {
        GameHost.Tap();
        GameHost.Wait(0.2f);
    }

    public static void Walk(int steps)
    {
        for (int i = 0; i < steps; i++) Step();
    }

    public static Vector3 PlayerPosition
    {
        get { return PlayerCharacter.Instance.transform.position; }
    }

    public static MissionManager.MissionPair Mission(MissionType type, MissionSubType subType)
    {
        return MissionManager.Instance.CurrentMissions.Find(m => m.InitialMission.Type == type && m.InitialMission.SubType == subType);
    }

    public static bool Active(string objectName)
    {
        return GameHost.Find(objectName).activeInHierarchy;
    }

    public static string Text(string objectName)
    {
        return TestGame.Get<UnityEngine.UI.Text>(objectName).text;
    }
}
