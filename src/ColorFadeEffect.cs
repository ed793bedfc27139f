using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Fades a set of UI graphics from their current colour to m_targetColor (transparent by default)
/// and hides them when the fade is over.
/// </summary>
public class ColorFadeEffect : MonoBehaviour
{
    public Graphic[] m_graphics;
    public Color m_targetColor = new Color(1f, 1f, 1f, 0f);
    public float m_fadeTime = 0.5f;

    Coroutine m_fadeRoutine;

    public void StartSequence()
    {
        // A second call restarts from the colours the graphics have at that moment.
        if (m_fadeRoutine != null)
            StopCoroutine(m_fadeRoutine);

        m_fadeRoutine = StartCoroutine(FadeSequence());
    }

    IEnumerator FadeSequence()
    {
        Color[] startColors = new Color[m_graphics.Length];
        for (int i = 0; i < m_graphics.Length; i++)
        {
            startColors[i] = m_graphics[i].color;
        }

        // Scaled time, like the countdown this fade runs beside.
        float timer = 0f;
        while (timer < m_fadeTime)
        {
            timer += Time.deltaTime;
            float t = Mathf.Clamp(timer / m_fadeTime, 0f, 1f);

            for (int i = 0; i < m_graphics.Length; i++)
            {
                m_graphics[i].color = Color.Lerp(startColors[i], m_targetColor, t);
            }

            yield return null;
        }

        for (int i = 0; i < m_graphics.Length; i++)
        {
            m_graphics[i].color = m_targetColor;
            m_graphics[i].gameObject.SetActive(false);
        }

        m_fadeRoutine = null;
    }
}
