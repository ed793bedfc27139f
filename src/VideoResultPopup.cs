/*
 * Opens a popup after a rewarded video and shows either the success content with an amount or the
 * failed content. InitializeSuccess shows the level-end reward constant, while
 * InitializeSuccessWithAmount shows the amount it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoResultPopup : Popup {

    public GameObject m_contentSuccess;
    public GameObject m_contentFailed;

    public Text m_textAmount;

	public void InitializeSuccess()
    {
        Open();
        m_contentSuccess.SetActive(true);
        m_contentFailed.SetActive(false);

        m_textAmount.text = Constants.SCRewardedAdLevelEnd.ToString();
    }

    public void InitializeSuccessWithAmount(int amount)
    {
        Open();
        m_contentSuccess.SetActive(true);
        m_contentFailed.SetActive(false);

        m_textAmount.text = amount.ToString();
    }

    public void InitializeFailed()
    {
        Open();
        m_contentSuccess.SetActive(false);
        m_contentFailed.SetActive(true);
    }
}
