/*
 * Puts a label string into a TextMesh found on this object, or else on a child.
 */
using UnityEngine;

public class SpinnerSlot : MonoBehaviour
{
    private TextMesh m_text;

    public void Initialize(string str)
    {
        m_text = GetComponent<TextMesh>();

        if (m_text == null)
        {
            m_text = GetComponentInChildren<TextMesh>();
        }

        m_text.text = str;
    }
}
