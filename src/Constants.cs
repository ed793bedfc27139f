/*
 * Fixed economy and timing values; StartSCAmount is the coin default SaveData returns for a new
 * player.
 */
using UnityEngine;

public class Constants {

    public const int StartSCAmount = 200;
    public const float ReviveTime = 5f;
    public const int CharacterSCPrice = 200;

    public const int SingleStarSCValue = 25;

    public const int SCRewardedAd = 50;
    public const int SCRewardedAdLevelEnd = 150;

    public const int ShowRateAppAfterLevelPlays = 40;

    /// <summary>
    /// Static rather than const, so the array contents can be changed at runtime.
    /// </summary>
    public static int[] ReviveSCPrices = new int[] { 10, 20, 30 };

}
