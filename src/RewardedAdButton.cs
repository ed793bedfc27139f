/*
 * Grants soft currency for watching a rewarded ad at level end. ViewAd registers this button's own
 * success and failure callbacks before showing the ad, and OnEnable first clears any callbacks
 * left in AdManager.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class RewardedAdButton : MonoBehaviour
{
    const int SCReward = Constants.SCRewardedAdLevelEnd;
    public Text m_text;
    void Start()
    {
        m_text.text = "+" + SCReward.ToString();
    }

    void OnEnable()
    {
        AdManager.RemoveCallbacks();
    }
    
    void OnSuccess()
    {
        ResourceManager.AddSC(SCReward);
        // Assumes an IngameCurrencyHUD exists in the scene; the reset below restarts the count
        // used for skippable ads.
        FindObjectOfType<IngameCurrencyHUD>().CollectSC();
        GameManager.GameplaysSinceLoadForSkippableAds = 0;
        AdManager.OnRewardedAdFinished = null;
        AdManager.OnRewardedAdFailed = null;

        IngameUIManager.Instance.OnRewardedSuccess();
    }

    void OnFailed()
    {
        AdManager.RemoveCallbacks();
        IngameUIManager.Instance.OnRewardedFailed();
        Debug.Log("Something went wrong when showing rewarded video.");
    }   
    
    public void ViewAd()
    {
        AdManager.SetCallbacks(OnSuccess, OnFailed);
        AdManager.ShowRewardedAd(AdManager.AdPlacement.LevelEnd);
    }
}
