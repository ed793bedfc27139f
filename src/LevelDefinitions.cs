/*
 * Holds the game's fixed catalogue of levels: 44 story levels grouped by episode, three racing
 * levels tied to score leaderboards, and three walk challenge levels with no episode and no
 * missions. The first time the class is touched, its static constructor copies every entry from
 * the three arrays into one dictionary keyed by scene name. Almost every lookup then walks that
 * dictionary rather than the arrays. Level indices restart at 1 in each array, so an index alone
 * identifies a level only within one array, while the scene name is unique across all three.
 * Callers that need the data ready before any other access can call Initialize to force the
 * constructor to run.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class is static, meaning that it can't be an instance nor should it inherit from MonoBehaviour.
/// </summary>
public static class LevelDefinitions
{
	/// <summary>
	/// Definition of each story level is handled here
	/// </summary>
	public static readonly LevelDefinition[] StoryLevelDefinitions =
	{
		// EPISODE 001 - KITCHEN I
		new LevelDefinition(1, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenI), "Ep001Level001",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube, 3, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_SodaCan, 2, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(2, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenI), "Ep001Level002",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_MilkCarton, 2, 1f),
			new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube, 3, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(3, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenI), "Ep001Level003",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_CoffeeCup, 9, 1f),
			new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube, 5, 1f)
			}, LeaderboardID.ID.None),
		new LevelDefinition(4, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenI), "Ep001Level004",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_ArmCatapult, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_SodaCan, 4, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(5, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenI), "Ep001Level005",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_PotChaser, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_SodaCan, 5, 1f) }, LeaderboardID.ID.None),

		// EPISODE 002 - KITCHEN II
		new LevelDefinition(6, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenII), "Ep002Level001",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_CoolIron, 0, 1f),
			new MissionDefinition(MissionType.Dash, MissionSubType.Dash_CoffeeCup, 3, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(7, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenII), "Ep002Level002",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_DryRoom, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(8, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenII), "Ep002Level003",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Toaster, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(9, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenII), "Ep002Level004",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Vacuum, 0, 1f),
			new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube, 5, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(10, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenII), "Ep002Level005",
			new MissionDefinition[] { new MissionDefinition(MissionType.Custom, MissionSubType.Custom_OpenGate, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Key, 0, 1f),
			new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube, 9, 1f) }, LeaderboardID.ID.None),

		// Kitchen Boss
		new LevelDefinition(11, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.KitchenBoss), "Boss001",
			new MissionDefinition[] { new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_WineBottle, 4, 1f) }, LeaderboardID.ID.None),

		// EPISODE 003 - BACKYARD I
		new LevelDefinition(12, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.BackyardI), "Ep003Level001",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube, 9, 1f),
			new MissionDefinition(MissionType.Dash, MissionSubType.Dash_WineBottle, 2, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(13, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.BackyardI), "Ep003Level002",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_PaperRoll, 3, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_PressRemote, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(14, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.BackyardI), "Ep003Level003",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_LawnMover, 0, 1f),
			new MissionDefinition(MissionType.Dash, MissionSubType.Dash_WineBottle, 2, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(15, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.BackyardI), "Ep003Level004",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_GrillTurnOn, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(16, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.BackyardI), "Ep003Level005",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_ArmCatapult, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_SodaCan, 4, 1f) }, LeaderboardID.ID.None),

		// EPISODE 004 - BACKYARD II
		new LevelDefinition(17, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.BackyardII), "Ep004Level001",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_TennisMachine, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(18, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.BackyardII), "Ep004Level002",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_LowerBridge, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_GrillTurnOff, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(19, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.BackyardII), "Ep004Level003",
			new MissionDefinition[] { new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Chainsaw, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_Football, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(20, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.BackyardII), "Ep004Level004",
			new MissionDefinition[] { new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_LeafBlower, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f),
			new MissionDefinition(MissionType.Dash, MissionSubType.Dash_WineBottle, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(21, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.BackyardII), "Ep004Level005",
			new MissionDefinition[] { new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Sprinkler, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Key, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_OpenGate, 0, 1f) }, LeaderboardID.ID.None),

		// Backyard Boss
		new LevelDefinition(22, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.BackyardBoss), "Boss002",
			new MissionDefinition[] { new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_SodaCan, 4, 1f) }, LeaderboardID.ID.None),

		// EPISODE 005 - GYM I
		new LevelDefinition(23, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.GymI), "Ep005Level001",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_LaunchSeeSaw, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(24, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.GymI), "Ep005Level002",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_RubberBall, 6, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_WalkOnTreadmill, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(25, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.GymI), "Ep005Level003",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube, 8, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_SodaCan, 6, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(26, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.GymI), "Ep005Level004",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_GymBottle, 5, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(27, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.GymI), "Ep005Level005",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_BreakGlass, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_Football, 2, 1f) }, LeaderboardID.ID.None),

		// EPISODE 006 - GYM II
		new LevelDefinition(28, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.GymII), "Ep006Level001",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube, 5, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_AddWeight, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(29, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.GymII), "Ep006Level002",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_GymBottle, 4, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(30, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.GymII), "Ep006Level003",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_CarryShield, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(31, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.GymII), "Ep006Level004",
			new MissionDefinition[] { new MissionDefinition(MissionType.Custom, MissionSubType.Custom_MakeBridge, 0, 1f),
			new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_BikeWheel, 0, 1f),
			new MissionDefinition(MissionType.Dash, MissionSubType.Dash_CoffeeCup, 3, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(32, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.GymII), "Ep006Level005",
			new MissionDefinition[] { new MissionDefinition(MissionType.Custom, MissionSubType.Custom_OpenGate, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Key, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_GymBottle, 3, 1f) }, LeaderboardID.ID.None),

		// Gym Boss
		new LevelDefinition(33, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.GymBoss), "Boss003",
			new MissionDefinition[] { new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_GymBottle, 3, 1f) }, LeaderboardID.ID.None),

		// EPISODE 007 - DRIVEWAY I
		new LevelDefinition(34, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.DrivewayI), "Ep007Level001",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Dash, MissionSubType.Dash_BeerBottle, 4, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(35, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.DrivewayI), "Ep007Level002",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_Football, 0, 1f),
			new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube, 8, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(36, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.DrivewayI), "Ep007Level003",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Custom, MissionSubType.Custom_LiftPile, 0, 1f),
			new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Jackhammer, 0, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(37, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.DrivewayI), "Ep007Level004",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Key, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_SodaCan, 6, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(38, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.DrivewayI), "Ep007Level005",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_PaperRoll, 4, 1f),
			new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_ConreteMixer, 0, 1f) }, LeaderboardID.ID.None),

		// EPISODE 008 - DRIVEWAY II
		new LevelDefinition(39, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.DrivewayII), "Ep008Level001",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_WineBottle, 2, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_BeerBottle, 5, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(40, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.DrivewayII), "Ep008Level002",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_Football, 2, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(41, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.DrivewayII), "Ep008Level003",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_CarWheel, 0, 1f),
			new MissionDefinition(MissionType.Collect, MissionSubType.Collectible_SugarCube, 8, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(42, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.DrivewayII), "Ep008Level004",
			new MissionDefinition[] { new MissionDefinition(MissionType.FinishLevel, MissionSubType.None, 0, 1f),
			new MissionDefinition(MissionType.Physics, MissionSubType.Physics_CoffeeCup, 4, 1f),
			new MissionDefinition(MissionType.Dash, MissionSubType.Dash_WineBottle, 5, 1f) }, LeaderboardID.ID.None),
		new LevelDefinition(43, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.DrivewayII), "Ep008Level005",
			new MissionDefinition[] { new MissionDefinition(MissionType.Custom, MissionSubType.Custom_OpenGate, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Key, 0, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f) }, LeaderboardID.ID.None),

		// Driveway Boss
		new LevelDefinition(44, EpisodeDefinitions.GetStoryEpisodeDefinition(EpisodeDefinitions.StoryEpisodeID.DrivewayBoss), "Boss004",
			new MissionDefinition[] { new MissionDefinition(MissionType.Defeat, MissionSubType.Defeat_Boss, 0, 1f),
			new MissionDefinition(MissionType.Dash, MissionSubType.Dash_BeerBottle, 3, 1f),
			new MissionDefinition(MissionType.Find, MissionSubType.Find_Lollipop, 0, 1f) }, LeaderboardID.ID.None),
	};

    /// <summary>
    /// Racing entries pass null for the mission array, so code that reads missions from a level
    /// must allow for null; each racing level instead names its own leaderboard. Their indices 1 to
    /// 3 repeat the first three story indices, which matters for any search by index over the
    /// combined dictionary, such as GetNextLevel.
    /// </summary>
    public static readonly LevelDefinition[] RacingLevelDefinitions =
	{
		new LevelDefinition(1, EpisodeDefinitions.GetRacingEpisodeDefinition(EpisodeDefinitions.RacingEpisodeID.RacingKitchen), "Racing001", 
        	null, LeaderboardID.ID.KitchenScore),
		new LevelDefinition(2, EpisodeDefinitions.GetRacingEpisodeDefinition(EpisodeDefinitions.RacingEpisodeID.RacingYard), "Racing002", 
        	null, LeaderboardID.ID.BackyardScore),
		new LevelDefinition(3, EpisodeDefinitions.GetRacingEpisodeDefinition(EpisodeDefinitions.RacingEpisodeID.RacingGym), "Racing003", 
        	null, LeaderboardID.ID.GymScore)
	};

    // Challenge levels are in between levels in the level order
    public static readonly LevelDefinition[] WalkChallengeLevelDefinitions =
	{
		new LevelDefinition(1, null, "ChallengeEp001Level003", null, LeaderboardID.ID.None),
		new LevelDefinition(2, null, "ChallengeEp003Level001", null, LeaderboardID.ID.None),
		new LevelDefinition(3, null, "ChallengeEp007Level002", null, LeaderboardID.ID.None),
	};

    /// <summary>
    /// Dictionary for key = scene name, value = level definitions
    /// </summary>
	public static readonly Dictionary<string, LevelDefinition> LevelDefinitionsDict = new Dictionary<string, LevelDefinition>();

	/// <summary>
	/// Runs once, before the first use of any static member, and after the static field
	/// initializers above have built the three arrays and the empty dictionary in textual order.
	/// Dictionary.Add throws on a key that is already present, so two entries sharing a scene name,
	/// in any of the three arrays, stop this constructor; a null scene name does the same. Either
	/// surfaces as a TypeInitializationException, and the class then stays unusable. Story entries
	/// are inserted first, then racing, then challenge.
	/// </summary>
	static LevelDefinitions()
	{
		// Save the scene names to dictionary
		foreach (LevelDefinition value in StoryLevelDefinitions)
			LevelDefinitionsDict.Add(value.Scene, value);
        // Racing scenes go into the same dictionary as story scenes, so name lookups, episode
        // searches and the level count all see them too.
        foreach (LevelDefinition value in RacingLevelDefinitions)
            LevelDefinitionsDict.Add(value.Scene, value);
		// Challenge levels carry a null episode, so they never match an episode search made with a
		// real episode, but they still count toward GetLevelCount and appear in GetAllLevelsAsList
		// and GetNextLevel searches.
		foreach (LevelDefinition value in WalkChallengeLevelDefinitions)
            LevelDefinitionsDict.Add(value.Scene, value);
		
		// Runs last, after the dictionary is filled. It only logs and never throws, so a duplicate
		// story index leaves the class loaded and usable, unlike a duplicate scene name, which
		// fails in Add above before this point is reached.
		CheckForDuplicates();
	}

    /// <summary>
    /// This function is called to force the static constructor of the class.
    /// Used when we need to pick up definitions during run time
    /// for example for setting leaderboard scores from backups, etc
    /// </summary>
	public static void Initialize()
	{
		// Intentionally empty - Calling this function cause LevelDef class to initialize itself once if it's the first call
	}

	/// <summary>
	/// Gets the level definition from episode.
	/// </summary>
	/// <returns>The level definition from episode.</returns>
	/// <param name="epDef">Ep def.</param>
	public static List<LevelDefinition> GetLevelDefinitionsFromEpisode (EpisodeDefinition epDef)
	{
		// A fresh list is built on every call, so the caller may change it freely; the level
		// objects in it are the same shared entries that the arrays and the dictionary hold.
		List<LevelDefinition> ret = new List<LevelDefinition>();
		// Walks the whole dictionary, story, racing and challenge alike, because levels are not
		// grouped by episode anywhere else. The cost grows with the total level count, which is 50
		// with the shown data.
		foreach (KeyValuePair<string, LevelDefinition> levelDefinitionPair in LevelDefinitionsDict)
		{
			LevelDefinition levelDef = levelDefinitionPair.Value;
			// Matching relies on how EpisodeDefinition compares with ==. Under reference
			// comparison, epDef must be the same object that GetStoryEpisodeDefinition or
			// GetRacingEpisodeDefinition gave to the array entries. For KitchenI this collects the
			// five levels with indices 1 to 5, for KitchenBoss only Boss001, and for a racing
			// episode only its one racing level.
			if (levelDef.Episode == epDef)
			{
				// The result follows the dictionary's enumeration order, not the Index values, so
				// callers that need levels in index order have to sort the list themselves.
				ret.Add(levelDef);
			}
		}

		// Both checks only log; the list is still returned, whether it is empty or longer than
		// five. Boss episodes hold a single level, so a count of 1 passes without any message, and
		// the check says nothing about a normal episode that has fewer than five levels.
		if (ret.Count <= 0)
			Debug.LogError("Couldn't find any levels in Episode " + epDef.Name);
        else if (ret.Count > 5)
            Debug.LogError("There are more than 5 levels defined in Episode " + epDef.Name);

        // Callers get an empty list rather than null when nothing matched, so iterating the result
        // needs no null check.
        return ret;
	}

	/// <summary>
	/// Gets the level definition by level name.
	/// </summary>
	/// <returns>The level definition by level name.</returns>
	/// <param name="levelName">Level name.</param>
	public static LevelDefinition GetLevelDefinitionByLevelName(string levelName)
	{
		// The lookup is by exact scene name, using the dictionary's default string comparison,
		// which is case-sensitive. For example, "Boss002" finds the backyard boss while "boss002"
		// does not. A null levelName makes ContainsKey throw ArgumentNullException instead of
		// reaching the log below.
		if (LevelDefinitionsDict.ContainsKey(levelName))
			return LevelDefinitionsDict[levelName];

		// Any name that was not in one of the three arrays at construction ends up here, including
		// challenge and racing names that are misspelled.
		Debug.LogError(levelName + " couldn't be found from LevelDefinitions!");
		// Null is the not-found result, so every caller has to check it before reading fields from
		// the returned definition.
		return null;
	}

	/// <summary>
	/// Gets the next level in the "level order" (includes challenge levels)
	/// </summary>
	/// <returns>The next level.</returns>
	public static LevelDefinition GetNextLevel()
	{
		// With no current level there is nothing to step from, so null is returned without any
		// log, unlike the miss case at the end of the method.
		if (GameManager.CurrentLevel == null)
			return null;

		// The next level is the one whose Index is one higher. For example, finishing
		// Ep001Level005, index 5, looks for 6 and finds Ep002Level001. Story index 44 looks for
		// 45, which no entry has, so the warning below fires.
		int nextIndex = GameManager.CurrentLevel.Index + 1;

		// All three arrays are searched, and racing and challenge indices 1 to 3 overlap story
		// indices. For nextIndex 2, three entries match: Ep001Level002, Racing002 and
		// ChallengeEp003Level001. The one returned is whichever the dictionary enumeration reaches
		// first. Indices from 4 up match only story levels.
		foreach (KeyValuePair<string, LevelDefinition> levelDefinitionPair in LevelDefinitionsDict)
		{
			LevelDefinition levelDef = levelDefinitionPair.Value;
			// Returns on the first match, so later entries with the same index are never examined.
			if (levelDef.Index == nextIndex)
				return levelDef;
		}

		// A miss is logged as a warning and null is returned. With the shown data this happens
		// after the last story level, or from a racing or challenge level whose next index has no
		// entry.
		Debug.LogWarning("Couldn't find next level with index " + nextIndex);
		return null;
	}

	/// <summary>
	/// Gets all levels as list.
	/// </summary>
	/// <returns>The all levels as list.</returns>
	public static List<LevelDefinition> GetAllLevelsAsList()
	{
		// Copies the dictionary's values, so the list holds story, racing and challenge levels
		// together, 50 with the shown data, in enumeration order. The list is new on each call,
		// but its elements are the shared definitions.
		List<LevelDefinition> sep_ret = new List<LevelDefinition>();

		foreach (KeyValuePair<string, LevelDefinition> levelDefinitionPair in LevelDefinitionsDict)
			sep_ret.Add(levelDefinitionPair.Value);

		return sep_ret;
	}

	/// <summary>
	/// Gets the story levels as list.
	/// </summary>
	/// <returns>The story levels as list.</returns>
	public static List<LevelDefinition> GetStoryLevelsAsList()
	{
		// Copies straight from the array, so unlike GetAllLevelsAsList this keeps array order,
		// index 1 through 44, and leaves out racing and challenge levels. Changing the returned
		// list does not touch the array.
		List<LevelDefinition> sep_ret = new List<LevelDefinition>();

		foreach (LevelDefinition levelDefinition in StoryLevelDefinitions)
			sep_ret.Add(levelDefinition);

		return sep_ret;
	}

    /// <summary>
    /// Gets the racing levels as list.
    /// </summary>
    /// <returns>The racing levels as list.</returns>
    public static List<LevelDefinition> GetRacingLevelsAsList()
    {
        // Works like the story copy, giving the three racing levels in array order, each with a
        // null mission array and its own leaderboard ID.
        List<LevelDefinition> sep_ret = new List<LevelDefinition>();

        foreach (LevelDefinition levelDefinition in RacingLevelDefinitions)
            sep_ret.Add(levelDefinition);

        return sep_ret;
    }

	/// <summary>
	/// Gets the level count.
	/// </summary>
	/// <returns>The level count.</returns>
	public static int GetLevelCount()
	{
		// Counts every dictionary entry, story, racing and challenge, so it gives 50 with the
		// shown data rather than the number of story levels. Because Add throws on duplicates,
		// this equals the sum of the three array lengths whenever the class has loaded at all.
		return LevelDefinitionsDict.Count;
	}

	/// <summary>
	/// Gets the story level count.
	/// </summary>
	/// <returns>The story level count.</returns>
	public static int GetStoryLevelCount()
	{
		// Reads the array length directly, 44 here, and does not depend on the dictionary.
		return StoryLevelDefinitions.Length;
	}

	/// <summary>
	/// Checks for duplicates.
	/// </summary>
	private static void CheckForDuplicates()
	{
		// Only story indices are checked; racing and challenge levels reuse 1 to 3, so adding them
		// to this set would report those indices as duplicates.
		HashSet<int> hashSet = new HashSet<int>();
		foreach (LevelDefinition value in StoryLevelDefinitions)
		{
			// A duplicate is logged once per extra occurrence and the loop carries on, so three
			// entries sharing one index produce two messages.
			if (hashSet.Contains(value.Index))
			{
				Debug.LogError("Duplicate level index found: " + value.Index);
			}
			// HashSet.Add returns false for an index that is already present, so calling it after
			// the Contains check raises no error and leaves the set unchanged.
			hashSet.Add(value.Index);
		}
	}
}
