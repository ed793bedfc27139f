/*
 * Holds the fixed story and racing episode tables, each with an enum whose value doubles as the
 * array index. It also decides whether an episode is gated by the saved lock state of the episode
 * before it. Each definition carries a 1-based Index, so the previous episode sits at array slot
 * Index - 2.
 */
using UnityEngine;

public static class EpisodeDefinitions
{
	/// <summary>
	/// Order must match StoryEPDefs, because GetStoryEpisodeDefinition casts the value straight to
	/// an array index.
	/// </summary>
	public enum StoryEpisodeID
	{
		KitchenI,
        KitchenII,
        KitchenBoss,
        BackyardI,
        BackyardII,
        BackyardBoss,
        GymI,
        GymII,
        GymBoss,
        DrivewayI,
        DrivewayII,
        DrivewayBoss
	};
	
	public static EpisodeDefinition[] StoryEPDefs = new EpisodeDefinition[]
	{
		new EpisodeDefinition(1, "厨房冒险",   EpisodeDefinition.EpisodeType.Levels, 0),
        new EpisodeDefinition(2, "脏盘子",   EpisodeDefinition.EpisodeType.Levels, 8),
        new EpisodeDefinition(3, "BOSS：铁锤时间",  EpisodeDefinition.EpisodeType.Boss, 20),
        new EpisodeDefinition(4, "庭院麻烦", EpisodeDefinition.EpisodeType.Levels, 22),
		new EpisodeDefinition(5, "烤肉狂暴", EpisodeDefinition.EpisodeType.Levels, 32),
		new EpisodeDefinition(6, "BOSS：酒和奶酪",  EpisodeDefinition.EpisodeType.Boss, 42),
        new EpisodeDefinition(7, "超级体育健将", EpisodeDefinition.EpisodeType.Levels, 44),
        new EpisodeDefinition(8, "力量训练器", EpisodeDefinition.EpisodeType.Levels, 60),
        new EpisodeDefinition(9, "BOSS：铁幕", EpisodeDefinition.EpisodeType.Boss, 73),
        new EpisodeDefinition(10, "人行道", EpisodeDefinition.EpisodeType.Levels, 83),
        new EpisodeDefinition(11, "忙碌小镇", EpisodeDefinition.EpisodeType.Levels, 102),
        new EpisodeDefinition(12, "BOSS：车轮滚滚", EpisodeDefinition.EpisodeType.Boss, 120)
    };

    /// <summary>
    /// Order must match RacingEPDefs for the same reason.
    /// </summary>
    public enum RacingEpisodeID
	{
		RacingKitchen,
        RacingYard,
        RacingGym
	};
	
	public static EpisodeDefinition[] RacingEPDefs = new EpisodeDefinition[]
	{
        new EpisodeDefinition(1, "厨房拉力赛", EpisodeDefinition.EpisodeType.Racing, 10),
		new EpisodeDefinition(2, "庭院比赛", EpisodeDefinition.EpisodeType.Racing, 30),
        new EpisodeDefinition(3, "体育馆赛跑", EpisodeDefinition.EpisodeType.Racing, 50)
    };
	
	public static EpisodeDefinition GetStoryEpisodeDefinition(StoryEpisodeID ep)
	{
		return StoryEPDefs[(int)ep];
	}
	
	public static EpisodeDefinition GetRacingEpisodeDefinition(RacingEpisodeID ep)
	{
		return RacingEPDefs[(int)ep];
	}
	
	public static EpisodeDefinition GetChallengeEpisodeDefinition()
	{
		// Builds a fresh definition on each call rather than reading from a table.
		return new EpisodeDefinition("Challenges");
	}

    /// <summary>
    /// Example: for Index 3 the check reads StoryEPDefs[1], which is episode 2, and returns true if
    /// its save data is Locked.
    /// </summary>
    public static bool IsPreviousStoryEpisodeLocked(EpisodeDefinition epDef)
    {
        // First episode is always unlocked
        if (epDef.Index <= 1)
            return false;

        // All other episodes require the previous episode to be unlocked
        if (SaveData.GetEpisodeSaveData(EpisodeDefinitions.StoryEPDefs[epDef.Index - 2]).Locked)
            return true;
        return false;
    }

    /// <summary>
    /// Same rule as the story check but against RacingEPDefs, so racing progress is gated
    /// separately from story progress.
    /// </summary>
    public static bool IsPreviousRacingEpisodeLocked(EpisodeDefinition epDef)
    {
        // First episode is always unlocked
        if (epDef.Index <= 1)
            return false;

        // All other episodes require the previous episode to be unlocked
        if (SaveData.GetEpisodeSaveData(EpisodeDefinitions.RacingEPDefs[epDef.Index - 2]).Locked)
            return true;
        return false;
    }
}
