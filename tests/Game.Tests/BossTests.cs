using UnityEngine;
using Xunit;

/// <summary>
/// The four boss fights, each won the way its manager counts hits; the win reports
/// Defeat_Boss and the lowered goal ends the level.
/// </summary>
public class BossTests
{
    static bool BossDefeated
    {
        get { return LevelPlay.Mission(MissionType.Defeat, MissionSubType.Defeat_Boss).Completed; }
    }

    static void FinishAtGoal()
    {
        GameHost.Touch("Player", "Goal");
        Assert.Equal(GameState.LevelEnd, GameManager.Instance.GameState);
        Assert.True(LevelPlay.Active("NextLevelButton"));
        Assert.True(SaveData.IsMissionCompleted(GameManager.CurrentLevel, GameManager.CurrentLevel.Missions[0]));
    }

    [Fact]
    public void Boss001IsSquishedThreeTimesByTheHammer()
    {
        TestGame.Start();
        LevelPlay.Start("Boss001");
        EnemyFollower boss = TestGame.Get<EnemyFollower>("Boss");

        // The goal is shut until the win.
        GameHost.Touch("Player", "Goal");
        Assert.Equal(GameState.Ingame, GameManager.Instance.GameState);

        // A developer's key hits nothing in the phone's build.
        for (int press = 1; press <= 3; press++)
        {
            GameHost.Key(KeyCode.Z);
            GameHost.Wait(2.5f);
        }
        Assert.False(BossDefeated);

        for (int hit = 1; hit <= 3; hit++)
        {
            Assert.False(BossDefeated);
            GameHost.Touch("Player", "Weight");
            GameHost.Touch("Weight", "WeightDropTrigger");
            GameHost.Click("HammerProxy", "Action01");
            Assert.Equal(3 - hit - 1, boss.m_hitpointData.CurrentHitpoint);
            GameHost.Wait(7f);
        }
        Assert.True(BossDefeated);

        FinishAtGoal();
    }

    [Fact]
    public void Boss001HammerMissesABossOutsideItsHitArea()
    {
        TestGame.Start();
        LevelPlay.Start("Boss001");
        EnemyFollower boss = TestGame.Get<EnemyFollower>("Boss");
        int hitpoints = boss.m_hitpointData.CurrentHitpoint;

        // Walked up to, the boss leaves its spot to chase, past the hammer.
        LevelPlay.Walk(10);
        LevelPlay.WaitFor(() => boss.transform.position.z < 5.5f, 12f);
        GameHost.Touch("Player", "Weight");
        GameHost.Touch("Weight", "WeightDropTrigger");
        GameHost.Click("HammerProxy", "Action01");
        Assert.Equal(hitpoints, boss.m_hitpointData.CurrentHitpoint);

        // Its body kills.
        GameHost.Touch("Player", "Boss");
        Assert.Equal(GameState.WaitingForRevive, GameManager.Instance.GameState);
    }

    [Fact]
    public void Boss002IsHitByTheTrapArmedWithCheese()
    {
        TestGame.Start();
        LevelPlay.Start("Boss002");

        // Unarmed, the trap's jaws are not there to snap.
        GameHost.Touch("TrapJaws", "Boss");
        Assert.False(LevelPlay.Active("TrapJaws"));

        for (int hit = 1; hit <= 3; hit++)
        {
            Assert.False(BossDefeated);
            GameHost.Touch("Player", "Cheese" + hit);
            GameHost.Touch("Trap", "Cheese" + hit);
            Assert.True(LevelPlay.Active("TrapJaws"));
            Assert.False(PlayerCharacter.Instance.IsCarryingObject);
            GameHost.Touch("TrapJaws", "Boss");
            Assert.False(LevelPlay.Active("TrapJaws"));
            // The boss walks back to its origin before it can be hit again.
            GameHost.Wait(5.5f);
        }
        Assert.True(BossDefeated);

        FinishAtGoal();
    }

    [Fact]
    public void Boss003ThrowsAtThePlayerAndDiesAfterThreeHits()
    {
        TestGame.Start();
        LevelPlay.Start("Boss003");

        // Started, it moves to its other position after 10 s of standing, throwing a dumbbell.
        GameHost.Touch("Player", "BossStart");
        LevelPlay.WaitFor(() => Engine.Find("Dumbbell(Clone)") != null, 25f);

        for (int hit = 1; hit <= 3; hit++)
        {
            Assert.False(BossDefeated);
            GameHost.Touch("Player", "BossHitZone");
        }
        // Its death event finishes the fight a second later.
        GameHost.Wait(1.1f);
        Assert.True(BossDefeated);
        GameHost.Wait(3f);

        FinishAtGoal();
    }

    [Fact]
    public void Boss004RunsOverANailFromEachBucket()
    {
        TestGame.Start();
        LevelPlay.Start("Boss004");

        // Developer's keys neither kill the boss nor end the level in the phone's build.
        GameHost.Key(KeyCode.Y);
        GameHost.Wait(0.1f);
        Assert.True(LevelPlay.Active("BossCar"));
        Assert.Equal(GameState.Ingame, GameManager.Instance.GameState);

        for (int hit = 1; hit <= 3; hit++)
        {
            Assert.False(BossDefeated);
            GameHost.Touch("Player", "NailBucket" + hit);
            Assert.Null(Engine.Find("NailBucket" + hit));
            GameHost.Touch("Boss", "Nail(Clone)");
            GameHost.Wait(0.1f);
            // Each nail counts once: it is gone after the hit.
            Assert.Null(Engine.Find("Nail(Clone)"));
        }
        Assert.True(BossDefeated);
        Assert.False(LevelPlay.Active("BossCar"));
        GameHost.Wait(5f);

        FinishAtGoal();
    }
}
