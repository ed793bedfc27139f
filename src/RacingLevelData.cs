using UnityEngine;

/// <summary>
/// Per-race settings set in the race scene: the lap count and the time-score formula used by
/// GameOverRacingPage (MaxPoints minus PointDeductionPerSecond for each whole second past
/// PointDeductionStartsAtSeconds).
/// </summary>
public class RacingLevelData : SingletonBehaviour<RacingLevelData>
{
    public int Laps = 3;
    public int MaxPoints = 10000;
    public int PointDeductionStartsAtSeconds = 60;
    public int PointDeductionPerSecond = 5;
}
