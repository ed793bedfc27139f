/*
 * A tappable square tile that shows one random "game" promotion and opens its store link on click.
 * OnEnable starts it hidden and non-interactive. Open fills it only while SquareEnabled is set and
 * it is not already showing. A click opens the URL, reports analytics and closes the tile, which
 * allows a later Open.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALVORIA.CrossPromotion
{
public class CrossPromotionDisplay : MonoBehaviour {

    public GameObject m_content;  
    public Animation m_animator;
    public Image m_image;

    Button m_button;
    string m_url;

    Image m_inputImage;

    bool m_opened;

    private void OnEnable()
    {
        m_content.SetActive(false);
        m_button = GetComponent<Button>();
        m_button.interactable = false;
        // Removing before adding keeps one listener even when the object is disabled and enabled
        // repeatedly.
        m_button.onClick.RemoveListener(OnClick);
        m_button.onClick.AddListener(OnClick);

        m_inputImage = GetComponent<Image>();
        // The Image on this object takes the taps, so it stays disabled while the tile is closed.
        m_inputImage.enabled = false;

        m_opened = false;
    }

	void OnClick () {
        Application.OpenURL(m_url);

        AnalyticsManager.ReportCustomEvent("CrossPromoSquareClicked");

        Close();
    }


    public void Open()
    {
        // m_opened keeps a second Open from replacing an item that is already showing.
        if(!ALVORIA.CrossPromotion.CrossPromotion.SquareEnabled || m_opened)
        {
            return;
        }

        ItemData data = ALVORIA.CrossPromotion.CrossPromotion.GetRandomPromoItem(true);
        if (data == null)
        {
            return;
        }

        m_button.interactable = true;
        // Every platform other than iPhone and the macOS player gets the Android download URL.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            m_url = data.URLDownloadIOS;
        }
        else
        {
            m_url = data.URLDownloadAndroid;
        }
        
        Debug.Log("Showing Cross Promotion Display for item " + data.ID);

        m_image.sprite = data.Sprite;
        
        m_content.SetActive(true);

        m_animator.Play();

        m_inputImage.enabled = true;

        m_opened = true;

        AnalyticsManager.ReportCustomEvent("CrossPromoSquareShown");
    }

    public void Close()
    {
        m_button.interactable = false;
        m_inputImage.enabled = false;
        m_content.SetActive(false);

        m_opened = false;
    }

    private void Update()
    {
        // Pressing C opens the tile in development builds only.
        if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.C))
        {
            Open();
        }
    }
}
}
