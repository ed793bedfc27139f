/*
 * Shows a reward panel with an amount and pays it out once when collected. Initialize must set the
 * amount before Collect, or zero is paid. Open and Collect play the appear and disappear clips
 * when time is running. When Time.timeScale is zero they skip the clips and set the final state at
 * once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HeyPlayRewardUI : SingletonBehaviour<HeyPlayRewardUI>
{
    public Text m_sugarAmountText;

    private int m_sugarAmount;

    public GameObject m_content;
    public Animation m_animator;
    public AnimationClip m_appearClip;
    public AnimationClip m_disappearClip;

    private bool m_isOpen = false;

    public void Initialize(int amount)
    {
        m_sugarAmount = amount;
        m_sugarAmountText.text = m_sugarAmount.ToString();
    }

    public void Open()
    {
        m_content.SetActive(true);

        // With time paused the appear clip is skipped and the scale is set straight to one.
        if (Time.timeScale > 0)
            m_animator.Play(m_appearClip.name);
        else
            m_animator.transform.localScale = Vector3.one;

        m_isOpen = true;
    }

    public void Collect()
    {
        if (!m_isOpen)
            return;
        // Closed at once, so a second tap during the disappear clip pays nothing.
        m_isOpen = false;

        // The amount stored by Initialize is passed on.
        ResourceManager.AddSC(m_sugarAmount);

        if (MainMenu.Instance != null)
            MainMenu.Instance.PlaySCParticle();

        if (Time.timeScale > 0)
            StartCoroutine(CloseRoutine());
        else
        {
            m_content.SetActive(false);
            m_isOpen = false;
        }
    }

    IEnumerator CloseRoutine()
    {
        m_animator.Play(m_disappearClip.name);

        // The panel stays visible until the disappear clip stops playing.
        while (m_animator.isPlaying)
            yield return null;

        m_content.SetActive(false);
        m_isOpen = false;
    }
}
