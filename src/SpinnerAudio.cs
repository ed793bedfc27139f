using UnityEngine;

/// <summary>
/// Routes the wheel page's clips to AudioManager. Every call passes false as the second PlaySFX
/// argument.
/// </summary>
public class SpinnerAudio : MonoBehaviour 
{
    public AudioClipData m_spinningTick;
    public AudioClipData m_normalWin;
    public AudioClipData m_bigWin;
    public AudioClipData m_pageAppear;
    public AudioClipData m_pageDisappear;

    public void PlayTick () 
    {
        SingletonBehaviour<AudioManager>.Instance.PlaySFX (m_spinningTick, false);
    }

    public void PlayWinAudio (bool bigWin) 
    {
        if (bigWin) 
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX (m_bigWin, false);
        }
        else 
        {
            SingletonBehaviour<AudioManager>.Instance.PlaySFX (m_normalWin, false);
        }
    }

    public void PlayAppear () 
    {
        SingletonBehaviour<AudioManager>.Instance.PlaySFX (m_pageAppear, false);
    }

    public void PlayDisappear () 
    {
        SingletonBehaviour<AudioManager>.Instance.PlaySFX (m_pageDisappear, false);
    }
}
