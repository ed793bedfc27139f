/*
 * Toggles a free-spin notification object and opens the spinner page through its shared instance.
 */
using UnityEngine;

public class SpinnerOpenButton : MonoBehaviour
{
    public GameObject m_freeSpinNotification;

    public void SetNotificationEnabled(bool enabled)
    {
        m_freeSpinNotification.SetActive(enabled);
    }

    public void OpenSpinnerPage()
    {
        SpinnerPage.Instance.Open();
    }
}
