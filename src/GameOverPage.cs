/*
 * End-of-level popup that shows either endless-mode end content or racing content, sets which
 * buttons are visible for the outcome, and picks between a rewarded-ad button and a
 * cross-promotion square. OnLevelCompleted and OnLevelFailed call Open first; in Endless mode Open
 * reaches OpenEnd, which hides all four buttons, and only then do they enable their own pair, so
 * the order matters. In Racing mode Open shows the racing page, and OpenRacingEnd later plays the
 * disappear clip and swaps to the end content after a short delay. The Escape key acts as the menu
 * or next-level button when that button is visible and no character selection or purchase page is
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverPage : Popup
{
    public GameObject m_endContent;
    public GameObject m_racingContent;

    public GameObject m_nextLevelButton;
    public GameObject m_restartButtonBig;
    public GameObject m_restartButtonSmall;
    public GameObject m_buttonMenu;

    public ALVORIA.CrossPromotion.CrossPromotionDisplay m_crossPromoSquare;

    public GameObject m_rewardedAdButton;

    public Color m_completedTextColor;
    public Color m_failedTextColor;

    public Animation m_racingAnimator;
    public AnimationClip m_racingAppear;
    public AnimationClip m_racingDisappear;

    public Image m_screenshotImage;

    public GameOverRacingPage m_racingPage;

    IngameMissionsPage m_ingameMissionsPage;

    public override void Start()
    {
        base.Start();

        // Cached once here; OnLevelCompleted and OnLevelFailed use it to set the title text.
        m_ingameMissionsPage = FindObjectOfType<IngameMissionsPage>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PressedBackButton();
        }
    }

    /// <summary>
    /// The menu check comes first, so when both buttons are visible Escape returns to the menu;
    /// with neither visible, or an overlay open, nothing happens.
    /// </summary>
    private void PressedBackButton()
    {
        // Return to main menu.
        if (m_buttonMenu.activeSelf && !CharacterSelectionPage.Instance.m_active &&
            !InAppPurchasePage.Instance.m_content.activeSelf)
        {
            IngameUIManager.Instance.ReturnToMenus();
        }
        // Next level.
        else if (m_nextLevelButton.activeSelf && !CharacterSelectionPage.Instance.m_active &&
            !InAppPurchasePage.Instance.m_content.activeSelf)
        {
            IngameUIManager.Instance.LoadNextLevel();
        }
    }

    public override void Open () 
    {
        base.Open ();

        // Open regular popup.
        if (GameManager.GameMode == GameMode.Endless) 
        {
            OpenEnd ();
        }
        // Open racing popup.
        else if (GameManager.GameMode == GameMode.Racing) 
        {
            OpenRacing ();
        }
    }

    public void SetFinalRacingStats (float time, int rank, int pScore) 
    {
        m_racingPage.SetFinalStats (time, rank, pScore);
    }

    void OpenEnd () 
    {
        Time.timeScale = 1.0f;

        m_racingContent.SetActive (false);
        m_endContent.SetActive (true);

        // Hiding all buttons here lets the outcome methods that called Open enable just the ones
        // they need.
        m_buttonMenu.SetActive (false);
        m_nextLevelButton.SetActive (false);
        m_restartButtonBig.SetActive (false);
        m_restartButtonSmall.SetActive (false);

        m_rewardedAdButton.SetActive (false);

        FindObjectOfType<IngameCurrencyHUD> ().Show ();

        CheckAds();
    }

    // Finished racing, end game with screenshot.
    public void OpenRacingEnd () 
    {
        Time.timeScale = 1.0f;

        m_buttonMenu.SetActive (true);
        m_nextLevelButton.SetActive (false);
        m_restartButtonBig.SetActive (true);
        m_restartButtonSmall.SetActive (false);

        m_rewardedAdButton.SetActive (false);

        m_racingAnimator.Play (m_racingDisappear.name);

        // The swap to end content, the currency HUD and the ad check run in this lambda, passed
        // with a 0.1 delay after the disappear clip starts.
        StartCoroutine(CoroutineExtensions.DelayAction(() => 
        {
            m_racingContent.SetActive (false);
            m_endContent.SetActive (true);
            FindObjectOfType<IngameCurrencyHUD> ().Show ();

            CheckAds();

        }, 0.1f));
    }

    /// <summary>
    /// The rewarded path takes precedence; cross-promotion is only considered when a rewarded
    /// level-end ad is not due. The counter is reset even when the placement is not ready and the
    /// button stays hidden.
    /// </summary>
    private void CheckAds()
    {
        if (AdManager.ShouldShowRewardedLevelEnd())
        {
            if (AdManager.IsPlacementReady(AdManager.AdPlacement.LevelEnd))
                m_rewardedAdButton.SetActive(true);

            // Since we should show rewarded level end ad, we should reset this consecutive counter to zero
            GameManager.GameplaysSinceLastCrossPromoSquare = 0;
        }
        else
        {
            if (AdManager.ShouldShowCrossPromo())
                m_crossPromoSquare.Open();
        }
    }

    void OpenRacing () 
    {
        Time.timeScale = 1.0f;

        m_racingContent.SetActive (true);
        m_endContent.SetActive (false);

        m_racingPage.Activate ();
    }

    /// <summary>
    /// Open runs first because in Endless mode it hides every button; enabling these afterwards
    /// keeps them visible.
    /// </summary>
    public void OnLevelCompleted () 
    {
        Open ();

        m_ingameMissionsPage.SetTopic ("关卡完成", m_completedTextColor);

        m_nextLevelButton.SetActive (true);
        m_restartButtonSmall.SetActive (true);
    }

    public void OnLevelFailed () 
    {   
        Open ();

        m_ingameMissionsPage.SetTopic ("关卡失败！", m_failedTextColor);

        m_buttonMenu.SetActive (true);
        m_restartButtonBig.SetActive (true);
    }

    public void SetScreenshot (Sprite image) 
    {
        m_screenshotImage.sprite = image;
    }
}
