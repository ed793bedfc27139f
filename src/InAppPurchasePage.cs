/*
 * Runs the in-app store page. At startup its camera is off and both the online and offline store
 * panels are hidden. Opening the store or the dash popup turns the camera and content back on, and
 * closing turns them off. Which store panel appears depends on whether IAPManager reports itself
 * initialized when the store opens. Purchase and rewarded-ad results come back through callbacks
 * registered here and are forwarded to the purchasing and video result popups.
 */
using UnityEngine;
using UnityEngine.UI;

public class InAppPurchasePage : SingletonBehaviour<InAppPurchasePage>
{
    public static System.Action OnPageClosed = null;

    public GameObject m_content = null;
    public GameObject m_storeContent = null;
    public GameObject m_storeOnline = null;
    public GameObject m_storeOffline = null;
    public GameObject m_dashPopup = null;

    public VideoResultPopup m_videoResultPopup = null;
    public PurchasingPopup m_purchasingPopup = null;

    private Camera m_camera = null;
    public Text m_adSCText = null;

    private LevelSelection m_levelSelection = null;

    private void Start()
    {
        m_levelSelection = FindObjectOfType<LevelSelection>();

        m_camera = GetComponent<Camera>();
        m_camera.enabled = false;

        Vector3 _pos = transform.position;
        _pos.y += 20;
        transform.position = _pos;

        // The label uses the same constant that OnAdCompleted grants, so the shown reward matches
        // the amount added.
        m_adSCText.text = Constants.SCRewardedAd.ToString();

        m_storeOnline.SetActive(false);
        m_storeOffline.SetActive(false);
    }

    public void OpenStore()
    {
        AnalyticsManager.ReportCustomEvent("IAPStoreOpened");

        // Both panels are reset first, so that after the branch below only one of online or
        // offline is active, even if an earlier open showed the other.
        m_storeOnline.SetActive(false);
        m_storeOffline.SetActive(false);

        m_camera.enabled = true;
        m_content.SetActive(true);
        m_storeContent.SetActive(true);

        if (m_levelSelection)
        {
            m_levelSelection.HideArrows();
        }

        if (IAPManager.IsInitialized())
        {
            m_storeOnline.SetActive(true);
        }
        else
        {
            m_storeOffline.SetActive(true);
        }
    }

    public void InitializePurchase()
    {
        // Re-registers this page's handlers on every purchase attempt before the purchasing popup
        // is initialized.
        IAPManager.SetCallbacks(OnIAPSuccess, OnIAPFailed);

        m_purchasingPopup.OnInitialize();
    }

    public void OpenDashPopup()
    {
        // Without an initialized IAPManager the dash popup never opens, and the camera stays as it
        // was.
        if (!IAPManager.IsInitialized())
        {
            return;
        }

        m_camera.enabled = true;
        m_content.SetActive(true);
        m_dashPopup.SetActive(true);
    }

    public void Close()
    {
        if (MainMenu.Instance)
        {
            MainMenu.Instance.ShowMainPage(false);
        }

        m_camera.enabled = false;
        m_content.SetActive(false);
        m_storeContent.SetActive(false);
        m_dashPopup.SetActive(false);

        if (m_levelSelection)
        {
            m_levelSelection.UpdateArrows();
        }
    }

    private void OnIAPSuccess()
    {
        m_purchasingPopup.OnSuccess();
    }

    private void OnIAPFailed(string error)
    {
        // The error text is dropped, and the popup only gets a generic failure.
        m_purchasingPopup.OnFailed();
    }

    public void ShowAdToGetSC()
    {
        AdManager.SetCallbacks(OnAdCompleted, OnAdFailed);
        AdManager.ShowRewardedAd(AdManager.AdPlacement.Store);
    }

    private void OnAdCompleted()
    {
        ResourceManager.AddSC(Constants.SCRewardedAd);
        m_videoResultPopup.InitializeSuccessWithAmount(Constants.SCRewardedAd);

        // Ad callbacks are cleared after success as well as failure, so each ShowAdToGetSC call is
        // handled once.
        AdManager.RemoveCallbacks();
    }

    private void OnAdFailed()
    {
        m_videoResultPopup.InitializeFailed();

        AdManager.RemoveCallbacks();
    }
}
