/*
 * Shows or hides the main menu currency display by playing the appear or disappear clip by name on
 * one Animation component, which must hold both clips.
 */
using UnityEngine;

public class MainMenuCurrencyHUD : MonoBehaviour
{
    public Animation m_animator;
    public AnimationClip m_appearClip;
    public AnimationClip m_disappearclip;

    public void Show()
    {
        m_animator.Play(m_appearClip.name);
    }
    public void Hide()
    {
        m_animator.Play(m_disappearclip.name);
    }
}
