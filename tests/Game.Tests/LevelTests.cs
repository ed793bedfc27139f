using UnityEngine;
using Xunit;

/// <summary>
/// A walking level from the menu's Play to the goal; pause, restart, back to the menu,
/// time scale, the ads between runs and at the level end, and the level's audio.
/// </summary>
public class LevelTests
{
    [Fact]
    public void PlayFromMenuWalkPauseFinishAndUnlockNextLevel()
    {
        TestGame.Start();
        GameHost.Click("LevelButton_Ep001Level001", "Open");
        GameHost.Click("EpisodePage_KitchenI", "Play");
        LevelPlay.WaitFor(() => Engine.ActiveSceneName == "Ep001Level001" && GameManager.Instance != null, 5f);
        GameHost.Wait(0.3f);

        // The camera's intro runs with input off: a tap neither starts the level nor moves anyone.
        Assert.Equal(GameState.InCutscene, GameManager.Instance.GameState);
        Assert.True(LevelPlay.Active("Letterbox"));
        GameHost.Tap();
        LevelPlay.WaitForStartTap("Ep001Level001");
        Assert.True(LevelPlay.Active("TapToStart"));
        Assert.Equal(Vector3.zero, LevelPlay.PlayerPosition);
        Assert.Equal(0f, GameManager.Instance.PlayTimer);

        // Steps go forward, leaning to the stepping foot's side, left then right.
        LevelPlay.StartTap();
        Assert.False(LevelPlay.Active("TapToStart"));
        Transform model = PlayerCharacter.Instance.transform.GetChild(0);
        LevelPlay.Step();
        Assert.Equal(0.5f, LevelPlay.PlayerPosition.z, 3);
        Assert.Equal(7f, model.localEulerAngles.z, 1);
        LevelPlay.Step();
        Assert.Equal(1f, LevelPlay.PlayerPosition.z, 3);
        Assert.Equal(353f, model.localEulerAngles.z, 1);

        // Pause stops the play timer and the player; resume starts the timer again.
        Assert.True(GameManager.Instance.PlayTimer > 0.3f);
        GameHost.Click("IngameUIManager", "ShowPause");
        Assert.True(LevelPlay.Active("PauseContent"));
        Assert.Equal(0f, Time.timeScale);
        float pausedAt = GameManager.Instance.PlayTimer;
        GameHost.Wait(1f);
        LevelPlay.Step();
        Assert.Equal(pausedAt, GameManager.Instance.PlayTimer);
        Assert.Equal(1f, LevelPlay.PlayerPosition.z, 3);
        GameHost.Click("IngameUIManager", "ClosePause");
        Assert.Equal(1f, Time.timeScale);
        GameHost.Wait(0.5f);
        Assert.True(GameManager.Instance.PlayTimer > pausedAt + 0.4f);

        GameHost.Touch("Player", "Goal");
        GameHost.Wait(1f);
        Assert.Equal(GameState.LevelEnd, GameManager.Instance.GameState);
        Assert.True(LevelPlay.Active("NextLevelButton"));
        Assert.True(LevelPlay.Active("RestartButton"));
        Assert.False(LevelPlay.Active("MenuButton"));
        float finalTime = GameManager.Instance.PlayTimer;
        GameHost.Wait(0.5f);
        Assert.Equal(finalTime, GameManager.Instance.PlayTimer);
        Assert.False(SaveData.GetLevelSaveData(LevelDefinitions.GetLevelDefinitionByLevelName("Ep001Level002")).Locked);
        Assert.Equal(1, SaveData.GetLevelSaveData(GameManager.CurrentLevel).StarsAchieved);

        // "next level" goes back to the menu, where the unlocked level's button plays its unlock.
        GameHost.Click("IngameUIManager", "LoadNextLevel");
        LevelPlay.WaitFor(() => Engine.Find("LevelButton_Ep001Level002") != null, 5f);
        LevelButton next = TestGame.Get<LevelButton>("LevelButton_Ep001Level002");
        LevelPlay.WaitFor(() => next.m_contentLocked.activeSelf, 3f);
        LevelPlay.WaitFor(() => next.m_contentUnlocked.activeSelf && !next.m_contentLocked.activeSelf, 3f);
    }

    [Fact]
    public void RestartAndMenuResetTimeScaleAndShowAnAdEveryIntervalUnlessPaid()
    {
        TestGame.Start();
        LevelPlay.Start("Ep001Level001");

        // Resuming brings back the level's own time scale; a restart starts at the scale again.
        GameHost.Click("IngameUIManager", "ShowPause");
        LevelData.Instance.TimeScale = 0.5f;
        GameHost.Click("IngameUIManager", "ClosePause");
        Assert.Equal(0.5f, Time.timeScale);
        GameHost.Click("IngameUIManager", "Restart");
        LevelPlay.Restarted("Ep001Level001");
        Assert.Equal(1f, Time.timeScale);

        // Every run but each AdInterval-th ends without an ad, from the pause page or not.
        for (int run = 2; run < ALVORIA.CrossPromotion.CrossPromotion.AdInterval; run++)
        {
            GameHost.Click("IngameUIManager", "ShowPause");
            GameHost.Click("PausePage", "Restart");
            LevelPlay.Restarted("Ep001Level001");
            Assert.False(GameManager.Paused);
        }
        Assert.False(TestGame.Logged("Advertisement shown"));
        GameHost.Click("IngameUIManager", "ShowPause");
        GameHost.Click("PausePage", "GoToMenus");
        Assert.True(TestGame.Logged("Advertisement shown"));
        LevelPlay.WaitFor(() => Engine.ActiveSceneName == "MainMenu", 5f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameManager.Paused);

        // After a purchase, no ad however many runs.
        SaveData.SaveHasBoughtIAP();
        TestGame.Log.Clear();
        LevelPlay.Load("Ep001Level001");
        GameManager.GameplaysSinceLoadForSkippableAds = ALVORIA.CrossPromotion.CrossPromotion.AdInterval;
        GameHost.Click("IngameUIManager", "ReturnToMenus");
        LevelPlay.WaitFor(() => Engine.ActiveSceneName == "MainMenu", 5f);
        Assert.False(TestGame.Logged("Advertisement shown"));
    }

    [Fact]
    public void LevelEndOffersThePromoSquareThenTheRewardedButton()
    {
        TestGame.Start();
        LevelPlay.WaitForPromoData();
        int interval = ALVORIA.CrossPromotion.CrossPromotion.SquareInterval;
        LevelPlay.Start("Ep001Level001");
        for (int run = 1; run < interval; run++)
        {
            GameHost.Touch("Player", "Goal");
            Assert.False(LevelPlay.Active("CrossPromoSquareContent"));
            Assert.False(LevelPlay.Active("RewardedAdButton"));
            GameHost.Click("IngameUIManager", "Restart");
            LevelPlay.Restarted("Ep001Level001");
        }

        // The interval's run ends with the promo square of another game, which opens its link.
        GameHost.Touch("Player", "Goal");
        Assert.True(LevelPlay.Active("CrossPromoSquareContent"));
        Assert.False(LevelPlay.Active("RewardedAdButton"));
        // Hidden and shown again, as the race end does, it opens anew and one click opens one link.
        GameObject square = GameHost.Find("CrossPromoSquare");
        square.SetActive(false);
        square.SetActive(true);
        square.GetComponent<ALVORIA.CrossPromotion.CrossPromotionDisplay>().Open();
        Assert.True(LevelPlay.Active("CrossPromoSquareContent"));
        GameHost.Click("CrossPromoSquare", "onClick");
        Assert.Single(TestGame.Log.FindAll(l => l == "OpenURL: https://store.example/android/promo-game-a"));

        // The next with the rewarded button instead, which pays 150 coins.
        GameHost.Click("IngameUIManager", "Restart");
        LevelPlay.Restarted("Ep001Level001");
        GameHost.Touch("Player", "Goal");
        Assert.False(LevelPlay.Active("CrossPromoSquareContent"));
        Assert.True(LevelPlay.Active("RewardedAdButton"));
        Assert.Equal(0, GameManager.GameplaysSinceLastCrossPromoSquare);
        int coins = ResourceManager.CurrentSCAmount;
        GameHost.Click("RewardedAdButton", "ViewAd");
        Assert.Equal(coins + 150, ResourceManager.CurrentSCAmount);
        Assert.True(LevelPlay.Active("LevelVideoResultContent"));
    }

    [Fact]
    public void LevelPlaysItsStartClipThenMusicWithAmbientAndTheSavedMutes()
    {
        TestGame.Start();
        SaveData.SetMusicMuted(true);
        GameManager.CurrentLevel = LevelDefinitions.GetLevelDefinitionByLevelName("Ep001Level001");
        SceneController.LoadSceneWithLoadingScreen("Ep001Level001");
        LevelPlay.WaitFor(() => Engine.ActiveSceneName == "Ep001Level001" && AudioManager.Instance != null && AudioManager.Instance.m_ambientSourcePrimary.isPlaying, 5f);

        // The start clip plays first; the music waits for its end.
        AudioManager audio = AudioManager.Instance;
        Assert.Equal("Ambient", audio.m_ambientSourcePrimary.clip.name);
        Assert.True(audio.m_sfxSourceFlat.isPlaying);
        Assert.False(audio.m_musicSourcePrimary.isPlaying);
        GameHost.Wait(0.6f);
        Assert.Equal("Music", audio.m_musicSourcePrimary.clip.name);
        Assert.True(audio.m_musicSourcePrimary.isPlaying);

        Assert.True(audio.m_musicSourcePrimary.mute);
        Assert.False(audio.m_ambientSourcePrimary.mute);
        Assert.False(audio.m_sfxSourceFlat.mute);

        // A character with its step list left empty still steps.
        LevelPlay.WaitForStartTap("Ep001Level001");
        LevelPlay.StartTap();
        PlayerCharacter.Instance.GetComponentInChildren<CharacterAudioController>().AudioSet.Steps.Sets = new AudioClipData[0];
        LevelPlay.Step();
        Assert.Equal(0.5f, LevelPlay.PlayerPosition.z, 3);
    }
}
