/*
 * Shows a mesh flash colored along a gradient over a set fade time, and plays a coin particle
 * effect. Flash restarts a coroutine that enables the mesh, recolors it each frame, then hides it.
 */
using System.Collections;
using UnityEngine;

public class SpinnerEffects : MonoBehaviour
{
    [Header("Flash")]
    public MeshRenderer m_flashMeshRenderer;
    public Gradient m_flashGradient;
    public float m_flashFadeTime;
    private Coroutine m_flashRoutine;

    [Header("Particles")]
    public ParticleSystem m_coinParticle;

    public void SetFlashEnabled(bool enabled)
    {
        m_flashMeshRenderer.gameObject.SetActive(enabled);
    }

    public void Flash()
    {
        if (m_flashRoutine != null)
        {
            StopCoroutine(m_flashRoutine);
        }
        m_flashRoutine = StartCoroutine(FlashSequence());
    }

    private IEnumerator FlashSequence()
    {
        SetFlashEnabled(true);  
        float timer = 0;
        while (timer <= 1)
        {
            m_flashMeshRenderer.material.color = m_flashGradient.Evaluate(timer);
            // Normalizes time so the gradient runs from 0 to 1 over m_flashFadeTime seconds; a
            // fade time of 0.5 advances two units per second.
            timer += Time.deltaTime / m_flashFadeTime;
            yield return null;
        }
        SetFlashEnabled(false);
    }

    public void AnimateCoins()
    {
        m_coinParticle.Play();
    }
}
