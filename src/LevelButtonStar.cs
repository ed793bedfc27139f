/*
 * Shows one of two star looks: SetActive(true) enables m_active and disables m_deactive, and false
 * does the reverse.
 */
using UnityEngine;

public class LevelButtonStar : MonoBehaviour
{
    public GameObject m_active;
    public GameObject m_deactive;

    //======================================================================
    // PUBLIC METHODS
    //======================================================================
    public void SetActive(bool active)
    {
        m_active.SetActive(active);
        m_deactive.SetActive(!active);
    }
}
