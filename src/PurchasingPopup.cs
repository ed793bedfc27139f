using UnityEngine;

/// <summary>
/// Shows one of three states for a purchase: in progress, success or failed. Each method calls the
/// base Open and leaves exactly one content object active.
/// </summary>
public class PurchasingPopup : Popup
{
    public GameObject m_contentInProgress;
    public GameObject m_contentSuccess;
    public GameObject m_contentFailed;

    public void OnInitialize()
    {
        Open();
        m_contentInProgress.SetActive(true);
        m_contentSuccess.SetActive(false);
        m_contentFailed.SetActive(false);
    }

    public void OnSuccess()
    {
        Open();
        m_contentInProgress.SetActive(false);
        m_contentSuccess.SetActive(true);
        m_contentFailed.SetActive(false);
    }

    public void OnFailed()
    {
        Open();
        m_contentInProgress.SetActive(false);
        m_contentSuccess.SetActive(false);
        m_contentFailed.SetActive(true);
    }
}
