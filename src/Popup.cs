using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the game's popups. Open shows m_content and plays the appear clip; Close plays the
/// disappear clip and hides the content once it has run, so the popup stays visible while it
/// leaves. The popup's own object stays active; only m_content is switched.
/// </summary>
public class Popup : MonoBehaviour
{
    public GameObject m_content;

    public Animation m_animator;

    public AnimationClip m_appearClip;
    public AnimationClip m_disappearClip;

    Coroutine m_hideRoutine;

    /// <summary>
    /// Leaves m_content as the scene has it: a level's missions page starts open and is closed
    /// when play starts.
    /// </summary>
    public virtual void Start()
    {
    }

    public virtual void Open()
    {
        // A close still waiting for its clip would otherwise hide the reopened content.
        StopHide();

        m_content.SetActive(true);
        m_animator.Play(m_appearClip.name);
    }

    public virtual void Close()
    {
        StopHide();

        m_animator.Play(m_disappearClip.name);
        m_hideRoutine = StartCoroutine(WaitAndHide());
    }

    void StopHide()
    {
        if (m_hideRoutine != null)
        {
            StopCoroutine(m_hideRoutine);
            m_hideRoutine = null;
        }
    }

    IEnumerator WaitAndHide()
    {
        while (m_animator.isPlaying)
            yield return null;

        m_content.SetActive(false);
        m_hideRoutine = null;
    }
}
