/*
 * Offers a revive after the player fails. Open prices the revive by try count, starts a countdown
 * slider and a ticking sound, and enables the currency and ad buttons only when each one is
 * usable. Reviving by ad or by currency ends in DoRevive, which marks the revive before closing;
 * any other close, from skipping or from the timer running out, shows the game over screen
 * instead. The ad callbacks are registered while the page is enabled, so a finished rewarded ad
 * calls DoRevive.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RevivePage : Popup
{
    //======================================================================
    // CONSTS & PROPERTIES
    //======================================================================
    public Slider m_timer;
    Coroutine m_timerSequence;
    public Text[] m_revivePriceTexts;
    int m_revivePrice;
    bool m_revived;
    bool m_buttonPressed;

    //======================================================================
    // MEMBERS
    //======================================================================
    public AudioClipData m_audioOnAppear;
    public AudioClipData m_audioOnDisappear;
    public AudioClipData m_tickTockAudio;
    AudioSource m_tickTockSource;

    public ObjectWithStates m_adButton;
    public ObjectWithStates m_scButton;
    //======================================================================
    // MONOBEH METHODS
    //======================================================================
    void OnEnable()
    {
        AdManager.SetCallbacks(DoRevive, OnAdFailed);
    }

    void OnDisable()
    {
        AdManager.RemoveCallbacks();
    }

    //======================================================================
    // PUBLIC METHODS
    //======================================================================
    public override void Open()
    {
        // TryCount 1 selects the first price in Constants.ReviveSCPrices; TryCount must be at
        // least 1 and within that array's length.
        int reviveIndex = GameManager.Instance.TryCount - 1;
        m_revivePrice = Constants.ReviveSCPrices[reviveIndex];
        for (int i = 0; i < m_revivePriceTexts.Length; i++)
        {
            m_revivePriceTexts[i].text = m_revivePrice.ToString();
        }
        m_revived = false;

        // Time runs at normal speed here because the timer coroutine advances with Time.deltaTime.
        Time.timeScale = 1;
        base.Open();
        m_timerSequence = StartCoroutine(TimerSequence());
        AudioManager.Instance.PlaySFX(m_audioOnAppear);
        // The returned source is kept so Close can stop the tick-tock.
        m_tickTockSource = AudioManager.Instance.PlaySFX(m_tickTockAudio, true);
        // Each opening sets both ways, as an earlier one may have turned a button off.
        if (!ResourceManager.HasEnoughSC(m_revivePrice))
        {
            m_scButton.SetReadiness(false);
            m_scButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            m_scButton.SetReadiness(true);
            m_scButton.GetComponent<Button>().interactable = true;
        }
        if (!AdManager.IsPlacementReady(AdManager.AdPlacement.Revive))
        {
            m_adButton.SetReadiness(false);
            m_adButton.GetComponent<Button>().interactable = false;
        }
        else
        {
            m_adButton.SetReadiness(true);
            m_adButton.GetComponent<Button>().interactable = true;
        }
        // Cleared last so that each opening accepts exactly one choice from the three buttons.
        m_buttonPressed = false;
    }

    public override void Close()
    {
        base.Close();
        AudioManager.Instance.PlaySFX(m_audioOnDisappear);
        if (m_tickTockSource) m_tickTockSource.Stop();
        // DoRevive sets m_revived before it calls Close, and that is what keeps the game over
        // screen from showing after a revive.
        if(!m_revived)
        {
            IngameUIManager.Instance.ShowGameover();
            AdManager.OnRewardedAdFinished = null;
            AdManager.OnRewardedAdFailed = null;
        }
    }

    public void ReviveWithAd()
    {
        if (m_buttonPressed) return;
        m_buttonPressed = true;

        AdManager.ShowRewardedAd(AdManager.AdPlacement.Revive);
    }

    public void ReviveWithSC()
    {
        if (m_buttonPressed) return;
        m_buttonPressed = true;

        // If the currency check fails, nothing else happens, and later presses stay ignored until
        // the next Open.
        if (ResourceManager.HasEnoughSC(m_revivePrice))
        {
            ResourceManager.DeductSC(m_revivePrice);
            DoRevive();
        }
    }

    public void SkipRevive()
    {
        if (m_buttonPressed) return;
        m_buttonPressed = true;

        if (m_timerSequence != null) StopCoroutine(m_timerSequence);
        Close();
    }

    //======================================================================
    // PRIVATE METHODS
    //======================================================================
    void DoRevive()
    {
        // The order matters: the flag must be set before Close, and the timer is stopped so it
        // cannot call Close again.
        m_revived = true;
        Close();
        GameManager.Instance.Revive();
        if (m_timerSequence != null) StopCoroutine(m_timerSequence);
    }

    void OnAdFailed()
    {
    }

    /// <summary>
    /// Example: when time reaches 0.5 the slider shows 0.5. Once time passes 1 the loop ends and
    /// Close runs, which shows game over unless a revive happened.
    /// </summary>
    IEnumerator TimerSequence()
    {
        float time = 0;
        while (time <= 1)
        {
            // A developer's key, left out of release builds.
            if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.S))
            {
                Close();
                yield break;
            }
            m_timer.value = Mathf.Lerp(1,0,time);
            // The slider runs from 1 to 0 over the revive time, 5 seconds of scaled time.
            time += Time.deltaTime / Constants.ReviveTime;
            yield return null;
        }
        Close();
    }

}
