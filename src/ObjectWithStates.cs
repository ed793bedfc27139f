/*
 * Switches a widget between a ready and a not-ready look by enabling one group of GameObjects and
 * disabling the other; RevivePage uses it on its buttons.
 */
using UnityEngine;

public class ObjectWithStates : MonoBehaviour
{
    public GameObject[] m_stateReadyObjects;
    public GameObject[] m_stateNotReadyObjects;

    //======================================================================
    // PUBLIC METHODS
    //======================================================================
    public void SetReadiness(bool ready)
    {
        // Both loops run on every call, so each object is set explicitly; an empty array is
        // skipped.
        for (int i = 0; i < m_stateReadyObjects.Length; i++)
        {
            m_stateReadyObjects[i].SetActive(ready);
        }
        for (int i = 0; i < m_stateNotReadyObjects.Length; i++)
        {
            m_stateNotReadyObjects[i].SetActive(!ready);
        }
    }
}
