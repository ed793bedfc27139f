using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A level's missions counted from its objects, the mission stars and HUD, the stars saved
/// and shown in the menu, and the dash with its cooldown, tutorial and offer.
/// </summary>
public class LevelMissionTests
{
    static int OpenStars(MissionType type)
    {
        return Object.FindObjectsOfType<MissionStar>().Count(s => s.MissionType == type);
    }

    [Fact]
    public void CubesAndCansCompleteTheirMissionsAndTheStarsStay()
    {
        TestGame.Start();
        LevelPlay.Start("Ep001Level001");
        LevelDefinition level = GameManager.CurrentLevel;
        Assert.False(LevelPlay.Active("DashTutorial"));
        int coins = ResourceManager.CurrentSCAmount;
        Assert.Equal(3, OpenStars(MissionType.Collect));
        Assert.Equal(2, OpenStars(MissionType.Physics));

        GameHost.Touch("Player", "SugarCube1");
        GameHost.Touch("Player", "SugarCube2");
        GameHost.Wait(1f);
        Assert.Equal("2/3", LevelPlay.Text("MissionItem2Count"));
        Assert.Equal(coins + 2, ResourceManager.CurrentSCAmount);
        Assert.Equal((coins + 2).ToString(), LevelPlay.Text("CoinAmount"));
        Assert.False(SaveData.IsMissionCompleted(level, level.Missions[1]));
        Assert.Equal(3, OpenStars(MissionType.Collect));

        GameHost.Touch("Player", "SugarCube3");
        GameHost.Wait(1.5f);
        Assert.Equal("3/3", LevelPlay.Text("MissionItem2Count"));
        Assert.True(LevelPlay.Active("MissionItem2Achieved"));
        Assert.True(SaveData.IsMissionCompleted(level, level.Missions[1]));
        Assert.Equal(0, OpenStars(MissionType.Collect));

        // Progress after completion is dropped.
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube));
        Assert.Equal(3, LevelPlay.Mission(MissionType.Collect, MissionSubType.Collectible_SugarCube).CurrentMission.Count);

        // Each can counts once, however often it is knocked.
        Vector3 can = GameHost.Find("SodaCan1").transform.position;
        GameHost.Touch("Player", "SodaCan1");
        GameHost.Wait(0.6f);
        GameHost.Touch("Player", "SodaCan1");
        Assert.NotEqual(can, GameHost.Find("SodaCan1").transform.position);
        Assert.Equal(1, LevelPlay.Mission(MissionType.Physics, MissionSubType.Physics_SodaCan).CurrentMission.Count);
        GameHost.Touch("Player", "SodaCan2");
        Assert.True(SaveData.IsMissionCompleted(level, level.Missions[2]));
        Assert.Equal(0, OpenStars(MissionType.Physics));

        GameHost.Touch("Player", "Goal");
        Assert.Equal(3, SaveData.GetLevelSaveData(level).StarsAchieved);
        GameHost.Click("IngameUIManager", "LoadNextLevel");
        LevelPlay.WaitFor(() => Engine.Find("LevelButton_Ep001Level001") != null, 5f);
        GameHost.Wait(0.5f);
        Assert.All(TestGame.Get<LevelButton>("LevelButton_Ep001Level001").m_levelButtonStars, s => Assert.True(s.m_active.activeSelf));

        // A replay that only reaches the goal keeps all three.
        LevelPlay.Start("Ep001Level001");
        GameHost.Touch("Player", "Goal");
        Assert.Equal(3, SaveData.GetLevelSaveData(level).StarsAchieved);
    }

    [Fact]
    public void DashCountsItsMissionAndWaitsForItsCooldownUnlessBought()
    {
        TestGame.Start();
        LevelPlay.Start("Ep002Level001");
        Assert.True(LevelPlay.Active("DashTutorial"));
        Assert.False(LevelPlay.Active("DashMeterContent"));

        // A swipe dashes 3 units and empties the meter, which shows while it fills.
        GameHost.Swipe(0f, 300f);
        GameHost.Wait(0.4f);
        Assert.Equal(3f, LevelPlay.PlayerPosition.z, 2);
        Assert.False(LevelPlay.Active("DashTutorial"));
        Assert.True(LevelPlay.Active("DashMeterContent"));
        Slider meter = TestGame.Get<Slider>("DashMeterSlider");
        Assert.InRange(meter.value, 0.01f, 0.2f);
        GameHost.Touch("Player", "CoffeeCup1");
        Assert.Equal(1, LevelPlay.Mission(MissionType.Dash, MissionSubType.Dash_CoffeeCup).CurrentMission.Count);

        // Swiped again during the cooldown: no dash, and the unlimited dash is offered.
        GameHost.Swipe(0f, 300f);
        GameHost.Wait(0.4f);
        Assert.Equal(3f, LevelPlay.PlayerPosition.z, 2);
        Assert.True(InAppPurchasePage.Instance.m_dashPopup.activeInHierarchy);
        InAppPurchasePage.Instance.Close();

        // Once the meter is full it hides and the dash works again.
        GameHost.Wait(6f);
        Assert.False(LevelPlay.Active("DashMeterContent"));
        GameHost.Swipe(0f, 300f);
        GameHost.Wait(0.4f);
        Assert.Equal(6f, LevelPlay.PlayerPosition.z, 2);

        // A bought dash has no meter and no cooldown.
        SaveData.SaveDashPurchased();
        GameHost.Click("IngameUIManager", "Restart");
        LevelPlay.Restarted("Ep002Level001");
        GameHost.Swipe(0f, 300f);
        GameHost.Wait(0.4f);
        GameHost.Swipe(0f, 300f);
        GameHost.Wait(0.4f);
        Assert.Equal(6f, LevelPlay.PlayerPosition.z, 2);
        Assert.False(LevelPlay.Active("DashMeterContent"));
    }

    [Theory]
    [InlineData("Ep002Level002", "DryRoom")]
    [InlineData("Ep007Level003", "LiftPile")]
    [InlineData("Ep006Level003", "CarryShield")]
    [InlineData("Ep005Level005", "BreakGlass")]
    [InlineData("Ep002Level001", "CoolIron")]
    [InlineData("Ep002Level002", "Lollipop")]
    public void PuzzlesAndFindsReportTheirMissionsThroughTheirOwnObjects(string scene, string goal)
    {
        TestGame.Start();
        LevelPlay.Start(scene);
        MissionManager.MissionPair mission = MissionManager.Instance.CurrentMissions.Find(m => m.InitialMission.SubType.ToString().EndsWith("_" + goal));

        switch (goal)
        {
            case "DryRoom":
                // Three rolls dropped in the room; two are not enough.
                GameHost.Touch("DryRoom", "DryRoomRoll1");
                GameHost.Touch("DryRoom", "DryRoomRoll2");
                Assert.False(mission.Completed);
                GameHost.Touch("DryRoom", "DryRoomRoll3");
                break;
            case "LiftPile":
                // Each walk into the zone adds a piece; the third completes the pile.
                GameHost.Touch("Player", "LiftPileZone");
                GameHost.Touch("Player", "LiftPileZone");
                Assert.True(LevelPlay.Active("LiftPilePiece2"));
                Assert.False(mission.Completed);
                GameHost.Touch("Player", "LiftPileZone");
                break;
            case "CarryShield":
                // Only the carried shield sets off its zone, which uses it up.
                GameHost.Touch("Player", "CarryShieldZone");
                Assert.False(mission.Completed);
                GameHost.Touch("Player", "CarryShield");
                Assert.True(PlayerCharacter.Instance.IsCarryingObject);
                GameHost.Touch("CarryShieldZone", "CarryShield");
                Assert.False(PlayerCharacter.Instance.IsCarryingObject);
                Assert.Null(Engine.Find("CarryShield"));
                break;
            case "BreakGlass":
                GameHost.Touch("Player", "BreakGlass");
                Assert.False(LevelPlay.Active("BreakGlassPane"));
                Assert.True(LevelPlay.Active("BreakGlassShards"));
                break;
            case "Lollipop":
                // Found once its pick-up animation has run.
                GameHost.Touch("Player", "Lollipop");
                GameHost.Wait(0.1f);
                Assert.False(LevelPlay.Active("Lollipop"));
                break;
            default:
                GameHost.Touch("Player", goal);
                break;
        }
        Assert.True(mission.Completed);
        Assert.True(SaveData.IsMissionCompleted(GameManager.CurrentLevel, mission.InitialMission));
    }
}
