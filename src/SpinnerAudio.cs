/*
 * Holds the spinner page's sound clips and forwards each to AudioManager's PlaySFX with the same
 * false flag. SpinnerPage plays the appear clip on open and the disappear clip on close, and
 * PlayWinAudio picks the big-win clip when its flag is true.
 */
using UnityEngine;

public class SpinnerAudio : MonoBehaviour 
{
    public AudioClipData m_spinningTick;
    public AudioClipData m_normalWin;
    public AudioClipData m_bigWin;
    public AudioClipData m_pageAppear;
    public AudioClipData m_pageDisappear;

    public void PlayTick () 
    {
        AudioManager.Instance.PlaySFX (m_spinningTick, false);
    }

    public void PlayWinAudio (bool bigWin) 
    {
        if (bigWin) 
        {
            AudioManager.Instance.PlaySFX (m_bigWin, false);
        }
        else 
        {
            AudioManager.Instance.PlaySFX (m_normalWin, false);
        }
    }

    public void PlayAppear () 
    {
        AudioManager.Instance.PlaySFX (m_pageAppear, false);
    }

    public void PlayDisappear () 
    {
        AudioManager.Instance.PlaySFX (m_pageDisappear, false);
    }
}
