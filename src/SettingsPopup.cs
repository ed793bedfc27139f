/*
 * Runs the settings popup, with its restore-purchases flow and its sign-in buttons. Open resets to
 * the buttons view and sets the sign-in state from Social.localUser. RestorePurchases swaps in a
 * restoring view until IAPManager raises success or failure; those events are subscribed only
 * while the popup is enabled. Either outcome shows its message for two seconds, then calls Open
 * again to return to the buttons view.
 */
using UnityEngine;
using System.Collections;

public class SettingsPopup : Popup
{
    //======================================================================
    // MEMBERS
    //======================================================================
    public GameObject restorePurchasesButton;
    public GameObject signInGoogleButton;
    public GameObject signOutGoogleButton;

    [Space(20)]
    public GameObject m_buttonsContent;
    public GameObject m_restoringContent;
    public GameObject m_restoreSuccessContent;
    public GameObject m_restoreFailedContent;

    Coroutine m_restoreRoutine;
    //======================================================================
    // MONOBEH METHODS
    //======================================================================
    void OnEnable()
    {
        IAPManager.OnRestoredPurchases += OnRestoredPurchases;
        IAPManager.OnRestoredFailed += OnRestoredFailed;
    }
    
    void OnDisable()
    {
        IAPManager.OnRestoredPurchases -= OnRestoredPurchases;
        IAPManager.OnRestoredFailed -= OnRestoredFailed;
    }

    //======================================================================
    // OVERRIDES
    //======================================================================
    public override void Open()
    {
        // Show all top Content
        m_buttonsContent.SetActive(true);
        m_restoringContent.SetActive(false);
        m_restoreSuccessContent.SetActive(false);
        m_restoreFailedContent.SetActive(false);
        m_content.SetActive(true);
        // The content views are reset before base.Open, so the popup does not appear showing an
        // old restore result.
        base.Open();

        restorePurchasesButton.SetActive(false);
        // Sign-out is shown when the local user is authenticated and sign-in otherwise;
        // HideGoogleSignInButton and ShowGoogleSignInButton switch the same pair later.
        if (Social.localUser.authenticated) {
            signInGoogleButton.SetActive(false);
            signOutGoogleButton.SetActive(true);
        } else {
            signInGoogleButton.SetActive(true);
        }
    }

    public override void Close()
    {
        // Stopping the pending routine keeps AfterRestoreProcess from reopening the popup after it
        // has closed.
        if (m_restoreRoutine != null) StopCoroutine(m_restoreRoutine);
        base.Close();
    }

    public void RestorePurchases()
    {
        IAPManager.Instance.RestorePurchases();
        m_buttonsContent.SetActive(false);
        m_restoringContent.SetActive(true);
    }

    void OnRestoredPurchases()
    {
        m_restoringContent.SetActive(false);
        m_restoreSuccessContent.SetActive(true);
        // The routine is stored so that Close can cancel it.
        m_restoreRoutine = StartCoroutine(AfterRestoreProcess());
    }

    void OnRestoredFailed()
    {
        m_restoringContent.SetActive(false);
        m_restoreFailedContent.SetActive(true);
        m_restoreRoutine = StartCoroutine(AfterRestoreProcess());
    }

    IEnumerator AfterRestoreProcess()
    {
        // Waits two seconds of scaled time; Open then resets every view, which hides the result
        // message.
        yield return new WaitForSeconds(2);
        Open();
    }

    public void HideGoogleSignInButton()
    {
        signInGoogleButton.SetActive(false);
        signOutGoogleButton.SetActive(true);
    }

    public void ShowGoogleSignInButton()
    {
        signInGoogleButton.SetActive(true);
        signOutGoogleButton.SetActive(false);
    }

    public void PrivacyPolicyButton()
    {
        // Opens the privacy policy page outside the game through Application.OpenURL.
        Application.OpenURL("https://www.iubenda.com/privacy-policy/PRIVACY_POLICY_ID");
    }
}
