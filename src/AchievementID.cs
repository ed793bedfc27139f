/*
 * Maps each ID value to a platform achievement string, using the enum's integer value as the array
 * index.
 */
using UnityEngine;

public static class AchievementID
{
    public enum ID
    {
        None
    }

    // Android
    // https://play.google.com/apps/publish/
    public static readonly string[] AchievementIDs =
    {
        string.Empty,
    };

    public static string GetPlatformSpecificID(ID id)
    {
        // Array order must match the enum's order; None, value 0, reads entry 0.
        return AchievementIDs[(int)id];
    }

}
