/*
 * Spinner collect button: Initialize stores the prize and shows it as text, and Collect adds that
 * amount through ResourceManager.AddSC, plays the particle and sound, and closes the spinner page.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinnerButtonCollect : MonoBehaviour 
{
    public Text m_prize;

    int m_prizeAmount;

    public ParticleSystem m_collectParticle;

    public AudioClipData m_collectAudio;

    public void Initialize (int prize) {
        m_prize.text = prize.ToString ();
        m_prizeAmount = prize;
    }

    public void Collect () 
    {
        ResourceManager.AddSC (m_prizeAmount);

        m_collectParticle.Play ();

        AudioManager.Instance.PlaySFX (m_collectAudio, false);

        SpinnerPage.Instance.Close ();
    }
}
