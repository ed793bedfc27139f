/*
 * Wraps Unity Ads in a persistent singleton. Rewarded ads map an AdPlacement to a placement
 * string, and one shared result handler forwards the outcome to static callbacks that callers set
 * beforehand. The Should* methods gate ads on GameManager gameplay counters compared against
 * CrossPromotion intervals. The first two of them return false once any IAP has been bought.
 */
using ALVORIA.CrossPromotion;
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class AdManager : SingletonBehaviour<AdManager>
{
    public enum AdPlacement
    {
        Revive,
        Store,
        LevelEnd,
        Character,
        Spin,
        BonusSpin
    }

    public static Action OnRewardedAdFinished;
    public static Action OnRewardedAdFailed;

    /// <summary>
    /// Placement strings passed to Advertisement.Show and IsReady through GetStringWithEnum.
    /// </summary>
    private static string m_placementRewardedRevive = "revive";
    private static string m_placementRewardedStore = "rewardedStore";
    private static string m_placementRewardedLevelEnd = "rewardedLevelEnd";
    private static string m_placementRewardedCharacter = "rewardedCharacter";
    private static string m_placementRewardedSpin = "rewardedSpin";
    private static string m_placementRewardedBonusSpin = "rewardedBonusSpin";

    private void Start()
    {
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Replaces rather than adds to the handlers, so whichever caller set them last gets the result
    /// of the next rewarded ad.
    /// </summary>
    public static void SetCallbacks(Action success, Action fail)
    {
        OnRewardedAdFinished = success;
        OnRewardedAdFailed = fail;
    }

    public static void RemoveCallbacks()
    {
        OnRewardedAdFinished = null;
        OnRewardedAdFailed = null;
    }

    public static void ShowSkippableVideoAd()
    {
        // No result callback is attached here, so the outcome of this ad is never reported.
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public static void ShowRewardedAd(AdPlacement placement)
    {
        string placementString = GetStringWithEnum(placement);

        // HandleShowResult reads the static callbacks when the ad ends, not when it starts.
        ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show(placementString, options);
    }

    public static bool IsPlacementReady(AdPlacement placement)
    {
        string placementString = GetStringWithEnum(placement);

        return Advertisement.IsReady(placementString);
    }

    public static bool ShouldShowSkippableVideoAd()
    {
        if (SaveData.HasBoughtIAP())
            return false;

        // Example: with AdInterval 3, the third counted gameplay returns true and resets the
        // counter to 0, so asking twice in a row gives true then false.
        if (GameManager.GameplaysSinceLoadForSkippableAds >= CrossPromotion.AdInterval)
        {
            GameManager.GameplaysSinceLoadForSkippableAds = 0;
            return true;
        }

        return false;
    }

    public static bool ShouldShowCrossPromo()
    {
        if (SaveData.HasBoughtIAP())
            return false;

        // Unlike the skippable check, the counter is left as is, so the answer stays true until
        // something else resets it.
        if (GameManager.GameplaysSinceLastCrossPromoSquare >= CrossPromotion.SquareInterval)
        {
            return true;
        }

        return false;
    }

    public static bool ShouldShowRewardedLevelEnd()
    {
        // Needs one gameplay more than the cross-promo threshold and does not check for IAP
        // purchases.
        if (GameManager.GameplaysSinceLastCrossPromoSquare >= CrossPromotion.SquareInterval + 1)
        {
            return true;
        }

        return false;
    }
    
    static void HandleShowResult(ShowResult result)
    {
        // ShowResult.Skipped matches no case, so neither callback runs for a skipped ad.
        switch (result)
        {
            case ShowResult.Finished:
                {
                    if (OnRewardedAdFinished != null)
                        OnRewardedAdFinished.Invoke();
                }
                break;

            case ShowResult.Failed:
                {
                    if (OnRewardedAdFailed != null)
                        OnRewardedAdFailed.Invoke();
                }
                break;
        }
    }

    static string GetStringWithEnum(AdPlacement placement)
    {
        string checkStr = string.Empty;

        switch (placement)
        {
            case AdPlacement.Revive: return m_placementRewardedRevive;
            case AdPlacement.LevelEnd: return m_placementRewardedLevelEnd;
            case AdPlacement.Store: return m_placementRewardedStore;
            case AdPlacement.Character: return m_placementRewardedCharacter;
            case AdPlacement.Spin: return m_placementRewardedSpin;
            case AdPlacement.BonusSpin: return m_placementRewardedBonusSpin;

            default:
                Debug.LogWarning("Didn't find string for searched AdPlacement!");
                return checkStr;
        }
    }
}
