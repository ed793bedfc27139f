/*
 * Tests dying in a level and the revive page that follows, for the level's hazard and for each
 * enemy. DieBy is the shared death: it touches the player with a hazard, checks that the game now
 * waits for a revive, and gives the page time to come up. The first test pays for one revive and
 * skips the second. The second test runs short of coins, revives by ad, and dies a fourth time.
 * The theory kills the player through Kill, revives with coins, taps to start, then beats the
 * enemy through Defeat, which must complete that enemy's Defeat_ mission.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Death by the level's hazard and enemies, the revive offers and their prices, and each
/// enemy class killing and being defeated.
/// </summary>
public class LevelDeathTests
{
    /// <summary>
    /// Returns only after 1.2 s of game time, so callers can read or click the revive page straight
    /// away.
    /// </summary>
    static void DieBy(string hazard)
    {
        GameHost.Touch("Player", hazard);
        Assert.Equal(GameState.WaitingForRevive, GameManager.Instance.GameState);
        GameHost.Wait(1.2f);
    }

    [Fact]
    public void HazardOffersARevivePricedByTryThenGameOver()
    {
        TestGame.Start();
        LevelPlay.Start("Ep001Level001");
        LevelPlay.Walk(2);
        // The coin count is taken before any death, so both the first revive's cost and the
        // unchanged total after skipping are measured from it.
        int coins = ResourceManager.CurrentSCAmount;

        DieBy("Hazard");
        Assert.Contains(LevelPlay.Text("DeathCauseText"), new[] { "BURRRN!", "HOT!" });
        Assert.True(LevelPlay.Active("RevivePageContent"));
        Assert.Equal("10", LevelPlay.Text("RevivePrice"));
        Assert.True(TestGame.Get<Button>("ReviveCoinButton").interactable);

        // The revive costs 10 and puts the player back where its last step began.
        GameHost.Click("RevivePage", "ReviveWithSC");
        Assert.Equal(coins - 10, ResourceManager.CurrentSCAmount);
        Assert.Equal(GameState.WaitingForStart, GameManager.Instance.GameState);
        // The two walked steps reached 1.0, so the revive returns the player to 0.5, where the
        // second step began; one more step reaches 1.0 again.
        Assert.Equal(0.5f, LevelPlay.PlayerPosition.z, 3);
        LevelPlay.StartTap();
        LevelPlay.Step();
        Assert.Equal(1f, LevelPlay.PlayerPosition.z, 3);

        DieBy("Hazard");
        // A second death in the same run raises the price from 10 to 20.
        Assert.Equal("20", LevelPlay.Text("RevivePrice"));
        GameHost.Click("RevivePage", "SkipRevive");
        GameHost.Wait(0.6f);
        Assert.False(LevelPlay.Active("RevivePageContent"));
        Assert.True(LevelPlay.Active("GameOverPageContent"));
        Assert.True(LevelPlay.Active("RestartButtonBig"));
        Assert.True(LevelPlay.Active("MenuButton"));
        Assert.False(LevelPlay.Active("NextLevelButton"));
        // Skipping costs nothing, so the total is still the one left after the first revive.
        Assert.Equal(coins - 10, ResourceManager.CurrentSCAmount);
    }

    [Fact]
    public void TooFewCoinsDisableTheCoinReviveAndTheFourthDeathEndsTheRun()
    {
        TestGame.Start();
        // Deducting all but 5 leaves fewer coins than the first price of 10, so the coin revive
        // starts disabled.
        ResourceManager.DeductSC(ResourceManager.CurrentSCAmount - 5);
        LevelPlay.Start("Ep001Level001");

        for (int death = 1; death <= 3; death++)
        {
            // Coins for the third: the button that earlier openings turned off is on again.
            if (death == 3) ResourceManager.AddSC(100);
            DieBy("Hazard");
            Assert.True(LevelPlay.Active("RevivePageContent"));
            // Deaths one and two have 5 coins and the coin button is off; the third has 105 and it
            // is on.
            Assert.Equal(death == 3, TestGame.Get<Button>("ReviveCoinButton").interactable);
            Assert.Equal(death == 3, LevelPlay.Active("ReviveCoinButtonReady"));
            GameHost.Click("RevivePage", "ReviveWithAd");
            Assert.Equal(GameState.WaitingForStart, GameManager.Instance.GameState);
            // The ad revive takes no coins: the balance stays 5, or 105 after the top-up.
            Assert.Equal(death == 3 ? 105 : 5, ResourceManager.CurrentSCAmount);
            LevelPlay.StartTap();
        }

        // After three revives, the fourth death shows no revive page and goes straight to
        // LevelEnd.
        DieBy("Hazard");
        Assert.False(LevelPlay.Active("RevivePageContent"));
        Assert.True(LevelPlay.Active("GameOverPageContent"));
        Assert.Equal(GameState.LevelEnd, GameManager.Instance.GameState);
    }

    [Theory]
    [InlineData("Ep001Level005", "PotChaser")]
    [InlineData("Ep003Level003", "LawnMover")]
    [InlineData("Ep002Level004", "Vacuum")]
    [InlineData("Ep002Level003", "Toaster")]
    [InlineData("Ep004Level001", "TennisMachine")]
    [InlineData("Ep004Level003", "Chainsaw")]
    [InlineData("Ep007Level003", "Jackhammer")]
    [InlineData("Ep004Level004", "LeafBlower")]
    [InlineData("Ep004Level005", "Sprinkler")]
    [InlineData("Ep006Level004", "BikeWheel")]
    [InlineData("Ep008Level003", "CarWheel")]
    [InlineData("Ep007Level005", "ConreteMixer")]
    public void EnemyKillsAndIsDefeated(string scene, string enemy)
    {
        TestGame.Start();
        LevelPlay.Start(scene);
        // Enum.Parse throws if no member matches, so each row's enemy name must match a Defeat_
        // member exactly as written.
        MissionSubType subType = (MissionSubType)Enum.Parse(typeof(MissionSubType), "Defeat_" + enemy);

        // The revive uses coins from the starting balance, and the start tap returns the game to
        // Ingame before Defeat runs.
        Kill(enemy);
        Assert.Equal(GameState.WaitingForRevive, GameManager.Instance.GameState);
        GameHost.Wait(1.2f);
        GameHost.Click("RevivePage", "ReviveWithSC");
        LevelPlay.StartTap();

        Defeat(enemy);
        Assert.True(LevelPlay.Mission(MissionType.Defeat, subType).Completed);
        Assert.Equal(GameState.Ingame, GameManager.Instance.GameState);
    }

    /// <summary>
    /// Chooses the death for each enemy by name; the default case touches the player with the enemy
    /// object itself.
    /// </summary>
    static void Kill(string enemy)
    {
        switch (enemy)
        {
            case "PotChaser":
            case "LawnMover":
                // The start trigger sets the enemy going, and half a second later the enemy is
                // touched.
                GameHost.Touch("Player", enemy + "Start");
                GameHost.Wait(0.5f);
                GameHost.Touch("Player", enemy);
                break;
            case "Toaster":
                // Its turn-on animation ends, then a pre-attack animation shoots a toast.
                GameHost.Click("ToasterProxy", "Action01");
                GameHost.Click("ToasterProxy", "Action02");
                GameHost.Touch("Player", "Toast(Clone)");
                break;
            case "TennisMachine":
                // A ball has to be spawned before it can touch the player; the wait fails after 4
                // s.
                LevelPlay.WaitFor(() => Engine.Find("TennisBall(Clone)") != null, 4f);
                GameHost.Touch("Player", "TennisBall(Clone)");
                break;
            case "Chainsaw":
            case "Jackhammer":
                // The step count is the death point's z divided by the 0.5 step length and
                // rounded, so a z of 4.0 gives 8 steps.
                LevelPlay.Walk(Mathf.RoundToInt(GameHost.Find(enemy + "DeathPoint").transform.position.z / 0.5f));
                GameHost.Click(enemy + "Proxy", "Action01");
                break;
            case "LeafBlower":
                LevelPlay.WaitFor(() => LevelPlay.Active("LeafBlowerBlast"), 5f);
                GameHost.Touch("Player", "LeafBlowerBlast");
                break;
            case "Sprinkler":
                // Walking into its stream.
                for (int i = 0; i < 20 && GameManager.Instance.GameState == GameState.Ingame; i++) LevelPlay.Step();
                break;
            case "CarWheel":
                GameHost.Touch("Player", "CarWheelCar");
                break;
            case "ConreteMixer":
                GameHost.Touch("Player", "ConreteMixerStart");
                LevelPlay.WaitFor(() => Engine.Find("Concrete(Clone)") != null, 5f);
                GameHost.Touch("Player", "Concrete(Clone)");
                break;
            default:
                GameHost.Touch("Player", enemy);
                break;
        }
    }

    /// <summary>
    /// Chooses how each enemy is beaten; the default case touches the player with the enemy's
    /// Switch object.
    /// </summary>
    static void Defeat(string enemy)
    {
        switch (enemy)
        {
            case "PotChaser":
            case "LawnMover":
                // It crashes at its path's end.
                LevelPlay.WaitFor(() => GameHost.Find(enemy).GetComponent<Dreamteck.Splines.SplineFollower>() == null, 15f);
                break;
            case "Vacuum":
                GameHost.Touch("Vacuum", "VacuumObstacle1");
                GameHost.Wait(0.1f);
                // One obstacle is not enough; the second and a 1.1 s wait complete the mission.
                Assert.False(LevelPlay.Mission(MissionType.Defeat, MissionSubType.Defeat_Vacuum).Completed);
                GameHost.Touch("Vacuum", "VacuumObstacle2");
                GameHost.Wait(1.1f);
                break;
            case "Sprinkler":
                GameHost.Touch("Player", "SprinklerSwitch");
                GameHost.Wait(0.2f);
                // Six steps carry the player 3 units on at 0.5 per step.
                LevelPlay.Walk(6);
                break;
            default:
                GameHost.Touch("Player", enemy + "Switch");
                break;
        }
    }
}
