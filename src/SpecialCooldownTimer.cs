/*
 * Shows the special move's cooldown as a slider during play, and plays a ready animation and sound
 * when the cooldown completes. If the dash is purchased, Start hides the display and Update does
 * nothing. m_canAnimate keeps the ready sequence from starting again until the previous one has
 * finished or been skipped outside play.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SpecialCooldownTimer : MonoBehaviour
{
    public GameObject m_content;
    public Slider m_timer;
    public Animation m_readyAnimation;
    bool m_dashPurchased;
    bool m_canAnimate;
    public AudioClipData m_dashReadyAudio;

    void Start()
    {
        m_canAnimate = true;
        if (SaveData.IsDashPurchased())
        {
            m_dashPurchased = true;
            m_content.SetActive(false);
            return;
        }
    }

    void Update()
    {
        if (m_dashPurchased) return;
        float maxTime = PlayerCharacter.Instance.m_specialCooldown;
        float currentTime = PlayerCharacter.Instance.SpecialCooldownTimer;
        // Example: a cooldown of 4 with the timer at 2 gives 0.5. The display shows only while the
        // value is below 1 and the game state is Ingame.
        m_timer.value = currentTime / maxTime;
        m_content.SetActive(m_timer.value < 1 && GameManager.Instance.GameState == GameState.Ingame);

        // The ready check fires only inside a 0.1-wide window just after the cooldown ends, for
        // example between 4 and 4.1 for a cooldown of 4.
        if (currentTime > maxTime && currentTime < maxTime + 0.1f && m_canAnimate)
        {
            m_canAnimate = false;
            AnimateReady();
        }
    }

    //======================================================================
    // PRIVATE METHODS
    //======================================================================
    private void AnimateReady()
    {
        StartCoroutine(ReadySequence());
    }

    private IEnumerator ReadySequence()
    {
        // Outside play the sequence re-arms and stops, with no sound or animation.
        if (GameManager.Instance.GameState != GameState.Ingame)
        {
            m_canAnimate = true;
            yield break;
        }
        AudioManager.Instance.PlaySFX(m_dashReadyAudio);
        m_readyAnimation.gameObject.SetActive(true);
        m_readyAnimation.Play();

        while (m_readyAnimation.isPlaying)
        {
            yield return null;
        }

        m_readyAnimation.gameObject.SetActive(false);
        m_canAnimate = true;
    }
}
