/*
 * Drives the racing menu with the shared click and wait helpers and asserts on the objects the
 * menu and its episode pages expose. One test pages the menu through its arrow states and closes
 * it back onto level selection. The other unlocks the kitchen race for coins, opens the yard race
 * through saved stars, then plays the kitchen race into its scene. Both start from TestGame.Start,
 * which leaves a 200-coin balance.
 */
using UnityEngine;
using Xunit;
using RacingEpisodeID = EpisodeDefinitions.RacingEpisodeID;

/// <summary>
/// The racing menu opened from the main menu (menu side): paging, unlocking an episode and
/// starting its race.
/// </summary>
public class MenuRacingTests
{
    /// <summary>
    /// Builds the page's object name from the enum value, so RacingKitchen gives
    /// RacingEpisodePage_RacingKitchen, the same name the clicks below target.
    /// </summary>
    static RacingEpisodePage Page(RacingEpisodeID id)
    {
        return TestGame.Get<RacingEpisodePage>("RacingEpisodePage_" + id);
    }

    [Fact]
    public void TheRacingMenuOpensOverTheMenuAndPagesWithItsArrows()
    {
        TestGame.Start();
        // Moves level selection off its first page first, so its left arrow is shown; the racing
        // menu must hide it, and closing the menu must bring it back.
        GameHost.Click("LevelSelection", "NextPage");
        GameHost.Wait(0.4f);

        GameHost.Click("RacingMenu", "Open");
        GameHost.Wait(0.4f);
        Assert.True(RacingMenu.Instance.m_content.activeSelf);
        Assert.False(GameHost.Find("LevelArrowLeft").activeSelf);
        Assert.False(RacingMenu.Instance.m_arrowLeft.activeSelf);
        Assert.True(RacingMenu.Instance.m_arrowRight.activeSelf);

        // The arrow buttons page and then refresh the arrows.
        GameHost.Click("RacingMenu", "NextPage");
        // The arrows are only asserted after the explicit UpdateArrows click, not after NextPage
        // alone.
        GameHost.Click("RacingMenu", "UpdateArrows");
        Assert.True(RacingMenu.Instance.m_arrowLeft.activeSelf && RacingMenu.Instance.m_arrowRight.activeSelf);
        GameHost.Click("RacingMenu", "NextPage");
        GameHost.Click("RacingMenu", "NextPage");
        GameHost.Click("RacingMenu", "UpdateArrows");
        // Three NextPage clicks from screen 0 end on screen 2, so paging stops at the last screen
        // instead of going past it, and the right arrow hides there.
        Assert.Equal(2, RacingMenu.Instance.ScrollSnap.CurrentScreen());
        Assert.False(RacingMenu.Instance.m_arrowRight.activeSelf);

        GameHost.Click("RacingMenu", "Close");
        Assert.False(RacingMenu.Instance.m_content.activeSelf);
        Assert.True(GameHost.Find("LevelArrowLeft").activeSelf);
    }

    [Fact]
    public void ARacingEpisodeOpensForCoinsOrStarsAndPlayLoadsItsRace()
    {
        TestGame.Start();
        GameHost.Click("RacingMenu", "Open");
        GameHost.Wait(0.1f);
        RacingEpisodePage kitchen = Page(RacingEpisodeID.RacingKitchen);
        Assert.True(kitchen.m_unlockableContent.activeSelf);
        // The kitchen race costs 250 against a 200 balance, so the first unlock attempt cannot
        // pay.
        Assert.Equal("250", kitchen.m_priceText.text);
        Assert.True(Page(RacingEpisodeID.RacingYard).m_lockedContent.activeSelf);

        GameHost.Click("RacingEpisodePage_RacingKitchen", "UnlockViaSC");
        Assert.True(GameHost.Find("StoreView").activeInHierarchy);
        // A short balance opens the store and keeps all 200 coins.
        Assert.Equal(200, ResourceManager.CurrentSCAmount);
        GameHost.Click("InAppPurchasePage", "Close");

        // 200 plus 50 is exactly the 250 price, so the second attempt pays and leaves 0.
        ResourceManager.AddSC(50);
        GameHost.Click("RacingEpisodePage_RacingKitchen", "UnlockViaSC");
        GameHost.Wait(0.1f);
        Assert.Equal(0, ResourceManager.CurrentSCAmount);
        Assert.True(kitchen.m_levelContent.activeSelf);
        // Opening the kitchen race moves the yard page from locked to unlockable.
        Assert.True(Page(RacingEpisodeID.RacingYard).m_unlockableContent.activeSelf);

        // 30 stars open the yard race by themselves.
        int stars = 30;
        foreach (LevelDefinition level in LevelDefinitions.StoryLevelDefinitions)
        {
            foreach (MissionDefinition mission in level.Missions)
            {
                // The post-decrement saves the first 30 missions across the story levels in order;
                // after that the loops keep walking every level but save nothing.
                if (stars-- > 0) SaveData.SaveLevelMissionCompleted(level, mission);
            }
        }
        // The stars are only written to the save; CheckLocks makes the menu re-evaluate its pages
        // before the check.
        RacingMenu.Instance.CheckLocks();
        Assert.True(Page(RacingEpisodeID.RacingYard).m_levelContent.activeSelf);

        GameHost.Click("RacingEpisodePage_RacingKitchen", "Play");
        // Play sets the current level at once, but the scene only becomes active after the
        // two-second wait.
        Assert.Equal("Racing001", GameManager.CurrentLevel.Scene);
        GameHost.Wait(2f);
        Assert.Equal("Racing001", Engine.ActiveSceneName);
    }
}
