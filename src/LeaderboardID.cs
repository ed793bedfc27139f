/*
 * Maps leaderboard enum values to ID strings by array position.
 */
using UnityEngine;

public static class LeaderboardID
{
    public enum ID
    {
        None,
        KitchenScore,
        BackyardScore,
        GymScore
    }

    // Android
    // https://play.google.com/apps/publish/
    public static readonly string[] LeaderboardIDs =
    {
        string.Empty,
        "LEADERBOARD_ID_KITCHEN_SCORE",
        "LEADERBOARD_ID_BACKYARD_SCORE",
        "LEADERBOARD_ID_GYM_SCORE",
    };

    /// <summary>
    /// Relies on the LeaderboardIDs entries following ID order, so None maps to the first entry.
    /// </summary>
    public static string GetPlatformSpecificID(ID id)
    {
        return LeaderboardIDs[(int)id];
    }

}
