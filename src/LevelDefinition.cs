/*
 * Describes one level by its index, episode, scene name, missions and leaderboard ID, built
 * through either of two constructors.
 */
using UnityEngine;

#region Custom Classes

public class LevelDefinition
{
    public int Index;
    public EpisodeDefinition Episode;
    public string Scene;
    public MissionDefinition[] Missions;
    public LeaderboardID.ID LeaderID;

    public LevelDefinition(int index, EpisodeDefinition ep, string scene, MissionDefinition[] missions, LeaderboardID.ID leaderboardID = LeaderboardID.ID.None)
    {
        Index = index;
        Episode = ep;
        Scene = scene;
        Missions = missions;
        LeaderID = leaderboardID;
    }

    /// <summary>
    /// Sets only the scene, leaving Index at 0, the other references null and LeaderID at the
    /// enum's zero value.
    /// </summary>
    public LevelDefinition(string scene)
    {
        Scene = scene;
    }
}

#endregion
