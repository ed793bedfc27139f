using UnityEngine;

/// <summary>
/// Describes one story or racing episode: its 1-based position, its name (also its save key), its
/// type and the stars needed to open it.
/// </summary>
public class EpisodeDefinition
{
    // Story episodes are built as Levels and their pages set up as Category: one value.
    public enum EpisodeType { Levels, Boss, Racing, Category = Levels }

    public int Index;
    public string Name;
    public EpisodeType Type;
    public int StarsRequired;

    public EpisodeDefinition(int index, string name, EpisodeType type, int starsRequired)
    {
        Index = index;
        Name = name;
        Type = type;
        StarsRequired = starsRequired;
    }

    /// <summary>
    /// Sets only the name, which is all a save key needs.
    /// </summary>
    public EpisodeDefinition(string name)
    {
        Name = name;
    }
}
