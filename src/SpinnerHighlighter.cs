/*
 * Marks an object with a Spinner.Highlight value set in the inspector.
 */
using UnityEngine;

public class SpinnerHighlighter : MonoBehaviour
{
    public Spinner.Highlight m_type;
}
