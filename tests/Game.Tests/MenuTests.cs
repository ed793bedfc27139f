/*
 * Plays the main menu through clicks, waits and direct save-data calls, and asserts on both the
 * save and the menu objects. The tests cover first and repeated launches, paging level selection
 * and its saved page, opening episodes by coins or stars, level buttons and the mission preview,
 * and the unlock animation after a completed level. They also cover settings restore and mute,
 * wiping progress, the rate prompt and the reward popup. GameHost.Start relaunches the game on the
 * current save, which is how the tests check what persists. The helpers find episode pages and
 * level definitions by name, and save stars by completing missions in order.
 */
using UnityEngine;
using Xunit;
using StoryEpisodeID = EpisodeDefinitions.StoryEpisodeID;

/// <summary>
/// The main menu: first launch, the story level selection, settings, the wipe, the rate
/// prompt and the reward popup.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Builds the page's object name from the enum value, for example EpisodePage_KitchenII, which
    /// the clicks below also use.
    /// </summary>
    static EpisodePage Page(StoryEpisodeID id)
    {
        return TestGame.Get<EpisodePage>("EpisodePage_" + id);
    }

    static LevelDefinition Level(string scene)
    {
        // Looks up a level definition by its scene name, the same name the level buttons carry in
        // their object names.
        return LevelDefinitions.LevelDefinitionsDict[scene];
    }

    /// <summary>Saves every mission of the first story levels as done, up to the given star count.</summary>
    static void EarnStars(int stars)
    {
        foreach (LevelDefinition level in LevelDefinitions.StoryLevelDefinitions)
        {
            foreach (MissionDefinition mission in level.Missions)
            {
                // The check comes before the save, so exactly the requested number of missions is
                // saved, and zero or less saves none; the return leaves both loops at once.
                if (stars-- <= 0) return;
                SaveData.SaveLevelMissionCompleted(level, mission);
            }
        }
    }

    [Fact]
    public void FirstLaunchUnlocksTheStartAndASecondLaunchChangesNothing()
    {
        TestGame.Start();

        // A first launch lands on the main menu with the first level, the first kitchen episode
        // and the first character open, and 200 coins shown on the indicator.
        Assert.Equal("MainMenu", Engine.ActiveSceneName);
        Assert.False(SaveData.GetLevelSaveData(Level("Ep001Level001")).Locked);
        Assert.True(SaveData.GetLevelSaveData(Level("Ep001Level002")).Locked);
        Assert.False(SaveData.GetEpisodeSaveData(EpisodeDefinitions.GetStoryEpisodeDefinition(StoryEpisodeID.KitchenI)).Locked);
        Assert.True(SaveData.IsCharacterUnlocked(CharacterLibrary.Instance.Characters[0]));
        Assert.False(SaveData.IsCharacterUnlocked(CharacterLibrary.Instance.Characters[1]));
        Assert.Equal(200, ResourceManager.CurrentSCAmount);
        Assert.Equal("200", TestGame.Get<ResourceIndicator>("ResourceIndicator").m_text.text);

        // After spending 150 and relaunching, the balance stays at 50 instead of starting over at
        // 200, and the first level stays open.
        ResourceManager.DeductSC(150);
        GameHost.Start();

        Assert.Equal("MainMenu", Engine.ActiveSceneName);
        Assert.Equal(50, ResourceManager.CurrentSCAmount);
        Assert.False(SaveData.GetLevelSaveData(Level("Ep001Level001")).Locked);
    }

    [Fact]
    public void LevelSelectionPagesThroughTheEpisodesWithItsArrowsAndSavesThePage()
    {
        TestGame.Start();
        LevelSelection selection = TestGame.Get<LevelSelection>("LevelSelection");
        GameObject left = GameHost.Find("LevelArrowLeft"), right = GameHost.Find("LevelArrowRight");

        // Screens are indexed 0 to 12; on screen 0 both arrows are hidden.
        Assert.Equal(13, selection.ScrollSnap.ScreenCount);
        Assert.False(left.activeSelf || right.activeSelf);

        // One page on, both arrows and the racing button show, and the page index is already saved
        // as the last selected episode.
        GameHost.Click("LevelSelection", "NextPage");
        GameHost.Wait(0.4f);
        Assert.True(left.activeSelf && right.activeSelf);
        Assert.True(GameHost.Find("RacingButton").activeSelf);
        Assert.Equal(1, SaveData.GetLastSelectedEpisode());

        // Twelve clicks from screen 1 would pass the end; paging stops at 12, the last screen,
        // where only the left arrow shows.
        for (int i = 0; i < 12; i++) GameHost.Click("LevelSelection", "NextPage");
        GameHost.Wait(0.4f);
        Assert.Equal(12, selection.ScrollSnap.CurrentScreen());
        Assert.True(left.activeSelf);
        Assert.False(right.activeSelf);

        GameHost.Click("LevelSelection", "PreviousPage");
        GameHost.Wait(0.4f);
        // Going back one page saves 11.
        Assert.Equal(11, SaveData.GetLastSelectedEpisode());

        // The next launch opens on the saved page.
        GameHost.Start();
        // The relaunched menu opens on the saved screen 11.
        Assert.Equal(11, TestGame.Get<LevelSelection>("LevelSelection").ScrollSnap.CurrentScreen());
    }

    [Fact]
    public void AnEpisodeOpensWithItsStarsOrForCoinsOnceThePreviousOneIsOpen()
    {
        TestGame.Start();
        EpisodePage kitchen2 = Page(StoryEpisodeID.KitchenII), boss = Page(StoryEpisodeID.KitchenBoss);

        // Only the episode right after an open one is unlockable, here for 200; the boss after it
        // stays locked.
        Assert.True(kitchen2.m_unlockableContent.activeSelf);
        Assert.False(kitchen2.m_levelContent.activeSelf);
        Assert.Equal("200", kitchen2.m_priceText.text);
        Assert.True(boss.m_lockedContent.activeSelf);
        Assert.False(boss.m_unlockableContent.activeSelf);

        // One coin short: the store opens and nothing is bought.
        ResourceManager.DeductSC(1);
        // 199 coins against a 200 price: the click opens the store, the episode stays locked in
        // the save, and the balance is untouched.
        GameHost.Click("EpisodePage_KitchenII", "UnlockViaSC");
        Assert.True(GameHost.Find("StoreView").activeInHierarchy);
        Assert.True(SaveData.GetEpisodeSaveData(EpisodeDefinitions.GetStoryEpisodeDefinition(StoryEpisodeID.KitchenII)).Locked);
        Assert.Equal(199, ResourceManager.CurrentSCAmount);
        GameHost.Click("InAppPurchasePage", "Close");

        // Back to exactly 200: the unlock spends all of it, shows the episode's levels and makes
        // the boss unlockable at 500.
        ResourceManager.AddSC(1);
        GameHost.Click("EpisodePage_KitchenII", "UnlockViaSC");
        GameHost.Wait(0.1f);
        Assert.Equal(0, ResourceManager.CurrentSCAmount);
        Assert.True(kitchen2.m_levelContent.activeSelf);
        Assert.False(kitchen2.m_unlockableContent.activeSelf);
        Assert.True(boss.m_unlockableContent.activeSelf);
        Assert.Equal("500", boss.m_priceText.text);

        // 21 stars open the boss (20) but not the next episode (22), which now costs 1 x 25.
        EarnStars(21);
        // The stars are only written to the save; CheckLocks makes level selection re-evaluate its
        // pages from it before the checks.
        TestGame.Get<LevelSelection>("LevelSelection").CheckLocks();
        GameHost.Wait(0.1f);
        Assert.True(boss.m_levelContent.activeSelf);
        Assert.True(Page(StoryEpisodeID.BackyardI).m_unlockableContent.activeSelf);
        Assert.Equal("25", Page(StoryEpisodeID.BackyardI).m_priceText.text);
        Assert.True(Page(StoryEpisodeID.BackyardII).m_lockedContent.activeSelf);
    }

    [Fact]
    public void LevelButtonsShowLockAndStarsAndOpenTheMissionsThenPlayLoadsTheLevel()
    {
        TestGame.Start();
        // Only the second mission of the first level is completed, yet the first star lights: the
        // button shows how many stars there are, not which missions earned them.
        SaveData.SaveLevelMissionCompleted(Level("Ep001Level001"), Level("Ep001Level001").Missions[1]);
        TestGame.Get<LevelSelection>("LevelSelection").CheckLocks();
        LevelButton first = TestGame.Get<LevelButton>("LevelButton_Ep001Level001");
        LevelButton second = TestGame.Get<LevelButton>("LevelButton_Ep001Level002");
        EpisodePage page = Page(StoryEpisodeID.KitchenI);

        Assert.True(first.m_contentUnlocked.activeSelf);
        Assert.True(first.m_levelButtonStars[0].m_active.activeSelf);
        Assert.False(first.m_levelButtonStars[1].m_active.activeSelf);
        Assert.True(second.m_contentLocked.activeSelf);
        // The locked second level's button is also not interactable.
        Assert.False(second.GetComponent<UnityEngine.UI.Button>().interactable);

        // Calling Open on the locked level's button directly still starts no prewarm and shows no
        // mission preview.
        GameHost.Click("LevelButton_Ep001Level002", "Open");
        GameHost.Wait(0.2f);
        Assert.False(LevelSelection.InPrewarm);
        Assert.False(page.m_prewarmContent.activeSelf);

        // The open first level enters prewarm: the mission preview replaces the level grid.
        GameHost.Click("LevelButton_Ep001Level001", "Open");
        GameHost.Wait(0.2f);
        Assert.True(LevelSelection.InPrewarm);
        Assert.True(page.m_prewarmContent.activeSelf);
        Assert.False(page.m_levelContent.activeSelf);
        MissionUIItem[] missions = page.m_missionsParent.GetComponentsInChildren<MissionUIItem>();
        // The preview lists the level's three missions in order, with the completed second one
        // marked achieved and the third not.
        for (int i = 0; i < 3; i++) Assert.Equal(Level("Ep001Level001").Missions[i].Text, missions[i].m_descText[0].text);
        Assert.True(missions[1].m_contentAchieved.activeSelf);
        Assert.False(missions[2].m_contentAchieved.activeSelf);

        // Play makes this level current at once; its scene is active after the two-second wait.
        GameHost.Click("EpisodePage_KitchenI", "Play");
        Assert.Same(Level("Ep001Level001"), GameManager.CurrentLevel);
        GameHost.Wait(2f);
        Assert.Equal("Ep001Level001", Engine.ActiveSceneName);
    }

    [Fact]
    public void BackFromACompletedLevelTheNextLevelsButtonPlaysItsUnlock()
    {
        TestGame.Start();
        // What a first completion of Ep001Level001 leaves behind.
        GameManager.CurrentLevel = Level("Ep001Level001");
        MainMenu.NextLevel = Level("Ep001Level002");
        // Both flags false describe a return from a completed level whose next level was not open
        // before.
        LevelSelection.NextLevelWasUnlockedAlready = false;
        LevelSelection.ReturningWithoutCompletion = false;
        // The save already has the next level open, as a completion would leave it.
        SaveData.SaveLevelLocked(MainMenu.NextLevel, false);

        SceneController.LoadMainMenu();
        GameHost.Wait(1f);
        LevelButton next = TestGame.Get<LevelButton>("LevelButton_Ep001Level002");
        // One second after the menu loads, the button still shows its lock although the save has
        // it open, and the input blocker is up.
        Assert.True(next.m_contentLocked.activeSelf);
        Assert.True(MainMenu.Instance.m_inputBlocker.activeSelf);

        // One more second and the unlock has played: the button shows unlocked and the blocker is
        // gone.
        GameHost.Wait(1f);
        Assert.True(next.m_contentUnlocked.activeSelf);
        Assert.False(next.m_contentLocked.activeSelf);
        Assert.False(MainMenu.Instance.m_inputBlocker.activeSelf);
    }

    [Fact]
    public void SettingsRestoreShowsItsResultAndMuteSurvivesARestart()
    {
        TestGame.Start();
        SettingsPopup settings = TestGame.Get<SettingsPopup>("SettingsPopup");

        GameHost.Click("SettingsPopup", "Open");
        Assert.True(settings.m_content.activeSelf);
        // Nothing was bought, so the restore succeeds with nothing restored, after the store's answer.
        GameHost.Click("SettingsPopup", "RestorePurchases");
        // While the restore runs, the restoring view replaces the buttons.
        Assert.True(settings.m_restoringContent.activeSelf);
        Assert.False(settings.m_restoreSuccessContent.activeSelf);
        Assert.False(settings.m_buttonsContent.activeSelf);
        // After the store's delayed answer the success view replaces the restoring one.
        GameHost.Wait(0.6f);
        Assert.True(settings.m_restoreSuccessContent.activeSelf);
        Assert.False(settings.m_restoringContent.activeSelf);
        Assert.False(settings.m_restoreFailedContent.activeSelf);
        // The success view hides itself within two seconds and the buttons come back.
        GameHost.Wait(2f);
        Assert.False(settings.m_restoreSuccessContent.activeSelf);
        Assert.True(settings.m_buttonsContent.activeSelf);
        GameHost.Click("SettingsPopup", "Close");
        GameHost.Wait(0.6f);
        Assert.False(settings.m_content.activeSelf);

        // Music mute is read back from the save after the relaunch and covers both music sources,
        // while sound effects stay on.
        GameHost.Click("AudioManager", "SetAudioMusicMuted", "true");
        GameHost.Start();

        AudioManager audio = AudioManager.Instance;
        Assert.True(audio.m_musicSourcePrimary.mute);
        Assert.True(audio.m_musicSourceSecondary.mute);
        Assert.False(audio.m_sfxSourceFlat.mute);

        // SFX mute is saved at once and also mutes the ambient source.
        GameHost.Click("AudioManager", "SetAudioSFXMuted", "true");
        Assert.True(SaveData.IsSFXMuted());
        Assert.True(audio.m_sfxSourceFlat.mute);
        Assert.True(audio.m_ambientSourcePrimary.mute);
    }

    [Fact]
    public void DeleteProgressWipesTheSaveAndStartsOverAtInit()
    {
        TestGame.Start();
        // Puts changes into the save that the wipe must undo: coins spent, KitchenII opened and
        // music muted.
        ResourceManager.DeductSC(200);
        SaveData.SaveEpisodeLocked(EpisodeDefinitions.GetStoryEpisodeDefinition(StoryEpisodeID.KitchenII), false);
        SaveData.SetMusicMuted(true);
        // A level just finished: the next level is unlocked and the menu would play its unlock.
        LevelPlay.Start("Ep001Level001");
        // Touching the goal ends the level; LoadNextLevel then has five seconds to return to the
        // main menu.
        GameHost.Touch("Player", "Goal");
        GameHost.Wait(1f);
        GameHost.Click("IngameUIManager", "LoadNextLevel");
        LevelPlay.WaitFor(() => Engine.ActiveSceneName == "MainMenu", 5f);

        // DeleteProgress first switches to the init scene, which moves on to the main menu within
        // the two-second wait.
        GameHost.Click("DebugFunctions", "DeleteProgress");
        Assert.Equal(SceneController.InitSceneName, Engine.ActiveSceneName);
        GameHost.Wait(2f);

        Assert.Equal("MainMenu", Engine.ActiveSceneName);
        // The save now looks like a first launch: 200 coins, KitchenII locked and unlockable
        // again, and music on.
        Assert.Equal(200, ResourceManager.CurrentSCAmount);
        Assert.True(SaveData.GetEpisodeSaveData(EpisodeDefinitions.GetStoryEpisodeDefinition(StoryEpisodeID.KitchenII)).Locked);
        Assert.False(SaveData.IsMusicMuted());
        Assert.True(Page(StoryEpisodeID.KitchenII).m_unlockableContent.activeSelf);
        LevelButton next = TestGame.Get<LevelButton>("LevelButton_Ep001Level002");
        // The unlock queued by the finished level does not play after the wipe: two seconds later
        // the next level's button is still locked.
        GameHost.Wait(2f);
        Assert.True(next.m_contentLocked.activeSelf);
        Assert.False(next.m_contentUnlocked.activeSelf);
    }

    [Fact]
    public void RateThisAppOpensOnceAfterEnoughLevelPlays()
    {
        TestGame.Start();
        // One play short of the threshold, a menu visit shows no prompt.
        PlayerPrefs.SetInt("LevelPlayCount", Constants.ShowRateAppAfterLevelPlays - 1);
        SceneController.LoadMainMenu();
        GameHost.Wait(1.5f);
        Assert.False(GameHost.Find("RateThisAppPageContent").activeSelf);

        // Saving one more play reaches the threshold, so the next visit opens the prompt.
        SaveData.SaveLevelPlayCount();
        SceneController.LoadMainMenu();
        GameHost.Wait(1.5f);
        Assert.True(GameHost.Find("RateThisAppPageContent").activeSelf);

        // A third visit opens nothing: the prompt shows only once.
        SceneController.LoadMainMenu();
        GameHost.Wait(1.5f);
        Assert.False(GameHost.Find("RateThisAppPageContent").activeSelf);
    }

    [Fact]
    public void HeyPlayRewardAddsItsCoinsOnlyWhenOpen()
    {
        TestGame.Start();
        HeyPlayRewardUI reward = TestGame.Get<HeyPlayRewardUI>("HeyPlayRewardUI");

        // Initialize only sets the amount; Collect before Open pays nothing.
        GameHost.Click("HeyPlayRewardUI", "Initialize", "120");
        GameHost.Click("HeyPlayRewardUI", "Collect");
        Assert.Equal(200, ResourceManager.CurrentSCAmount);

        GameHost.Click("HeyPlayRewardUI", "Open");
        Assert.True(reward.m_content.activeSelf);
        Assert.Equal("120", reward.m_sugarAmountText.text);
        // Collect while the popup is open adds 120 to 200 and starts the coin particles.
        GameHost.Click("HeyPlayRewardUI", "Collect");
        Assert.Equal(320, ResourceManager.CurrentSCAmount);
        Assert.True(MainMenu.Instance.m_scParticle.isPlaying);
        // A second tap while it leaves pays nothing.
        GameHost.Click("HeyPlayRewardUI", "Collect");
        Assert.Equal(320, ResourceManager.CurrentSCAmount);
        // After the close animation the content is off, and Collect still pays nothing.
        GameHost.Wait(0.6f);
        Assert.False(reward.m_content.activeSelf);

        GameHost.Click("HeyPlayRewardUI", "Collect");
        Assert.Equal(320, ResourceManager.CurrentSCAmount);
    }
}
