/*
 * Drives a two-ring prize spinner page as a state machine: InitializeState sets buttons, dims,
 * highlights, the swipe tutorial and the timer for each Spinner.State. Open shows the page in the
 * Initial state, which moves straight on to WaitingForPrizeSpin when a free spin is available;
 * otherwise a spin is unlocked through a rewarded video whose success callback moves to the
 * matching waiting state. While the spinner is active, Update follows a press-and-drag and turns a
 * mostly horizontal drag of at least m_swipeThreshold into spinning the bottom or top ring.
 * m_currentSpinType records whether the next video unlocks a prize or a multiplier spin, and it
 * steers the ad placement and the handling of success and failure.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SpinnerPage : SingletonBehaviour<SpinnerPage> 
{
    public Spinner m_spinner;
    
    public GameObject m_content;

	[Header("Animations")]
    public Animation m_animator;

    public AnimationClip m_appearClip;
    public AnimationClip m_disappearClip;

    [Header("Buttons")]
    public GameObject m_buttonSpin;
    public GameObject m_buttonBonusSpin;
    public SpinnerButtonCollect m_buttonCollect;
    public GameObject m_buttonClose;

    [Header("Tutorials")]
    public GameObject m_swipeTutorial;
    public Transform m_swipeFinger;

    [Header("Misc")]
    public GameObject m_adFailedPopup;

    SpinnerTimer m_spinTimer;
    SpinnerOpenButton m_openSpinnerButton;
    SpinnerAudio m_audio;

    Spinner.SpinType m_currentSpinType;

    public enum SwipeDirection 
    {
        Left,
        Right
    }

    /// <summary>
    /// FreeSpinActive as it was at Open; a later change to true is detected in
    /// CheckFreeSpinWhenActive.
    /// </summary>
    bool m_hadFreeSpin;

    bool m_down;
    bool m_wasDown;
    Vector3 m_downPos;
    bool m_swiped;
    /// <summary>
    /// Compared against Input.mousePosition distances, so it is in screen pixels.
    /// </summary>
    float m_swipeThreshold = 40.0f;

    /// <summary>
    /// Open and InitializeState use m_audio and m_spinTimer, which are only looked up here, so this
    /// must run before the page is opened.
    /// </summary>
    public void Initialize () 
    {
        m_spinner._Active = false;

        m_spinTimer = GetComponent<SpinnerTimer> ();
        m_audio = GetComponentInChildren<SpinnerAudio> (true);

        m_openSpinnerButton = FindObjectOfType<SpinnerOpenButton> ();
        if (m_openSpinnerButton != null) 
        {
            m_openSpinnerButton.SetNotificationEnabled (SpinnerTimer.FreeSpinActive);
        }
    }

    public void Open () 
    {
        // Clears ad callbacks left from elsewhere; ActivateSpinThroughVideo later sets the page's
        // own.
        AdManager.RemoveCallbacks ();

        m_spinner._Active = true;
        m_hadFreeSpin = SpinnerTimer.FreeSpinActive;

        m_content.SetActive (true);
        m_animator.Play (m_appearClip.name);

        m_spinner.OnPageOpen ();
        m_audio.PlayAppear ();

        InitializeState (Spinner.State.Initial);

        MainMenu.Instance.MainPage.HideButtons ();
    }

    public void InitializeState (Spinner.State state, int collectPrize = 0) 
    {
        // Close is hidden first, and each case turns it back on only where closing is allowed
        // (Initial and WaitingForPrizeSpin).
        m_buttonClose.SetActive (false);
        
        m_spinner._State = state;

        switch (state) 
        {
            case Spinner.State.Initial:
                
                // Buttons.
                m_buttonBonusSpin.SetActive (false);
                m_buttonCollect.gameObject.SetActive (false);

                // Dim.
                m_spinner.SetDim (Spinner.Dim.Bottom_Full);

                // Highlights.
                m_spinner.SetHighlight (Spinner.Highlight.Prize);

                // Close.
                m_buttonClose.SetActive (true);

                // The nested call sets _State to WaitingForPrizeSpin and shows the swipe; when it
                // returns, this case still sets the spin type to Prize.
                if (SpinnerTimer.FreeSpinActive) 
                {
                    // Skip.
                    InitializeState (Spinner.State.WaitingForPrizeSpin);
                }
                else 
                {
                    // Timer.
                    m_spinTimer.SetEnabled (true);
                    m_swipeTutorial.SetActive (false);
                }

                m_currentSpinType = Spinner.SpinType.Prize;

                break;

            case Spinner.State.WaitingForPrizeSpin:

                m_spinTimer.SetEnabled (false);

                // Buttons.
                m_buttonBonusSpin.SetActive (false);
                m_buttonCollect.gameObject.SetActive (false);

                // Swipe.
                StartCoroutine(WaitAndShowSwipe());
                // The finger hint is mirrored between the two waiting states: x scale 1 for the
                // prize spin and -1 for the multiplier spin.
                m_swipeFinger.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

                // Close.
                m_buttonClose.SetActive (true);

                break;

            case Spinner.State.AfterSpin:

                // Buttons.
                m_buttonBonusSpin.SetActive (true);
                m_buttonCollect.gameObject.SetActive (true);

                // Highlights.
                m_spinner.SetHighlight (Spinner.Highlight.Multiplier);

                // Dims.
                m_spinner.SetDim (Spinner.Dim.Top_Hole);

                // Collect.
                if (collectPrize > 0) 
                {
                    m_buttonCollect.Initialize (collectPrize);

                    // Arrow.
                    m_spinner.m_arrow.Play ();
                }

                m_currentSpinType = Spinner.SpinType.Multiplier;

                break;

            case Spinner.State.WaitingForMultiplierSpin:

                // Buttons.
                m_buttonBonusSpin.SetActive (false);
                m_buttonCollect.gameObject.SetActive (false);

                // Swipe.
                StartCoroutine(WaitAndShowSwipe());
                m_swipeFinger.localScale = new Vector3 (-1.0f, 1.0f, 1.0f);

                // Close.
                m_buttonClose.SetActive (false);

                break;

            case Spinner.State.AfterBonusSpin:

                // Buttons.
                m_buttonBonusSpin.SetActive (false);
                m_buttonCollect.gameObject.SetActive (true);

                // Highlights.
                m_spinner.SetHighlight (Spinner.Highlight.Full);

                // Arrow.
                m_spinner.m_arrow.gameObject.SetActive (false);

                // Dims.
                m_spinner.SetDim (Spinner.Dim.All_Holes);

                // Collect.
                if (collectPrize > 0) 
                {
                    m_buttonCollect.Initialize (collectPrize);
                }

                break;

            case Spinner.State.Spinning:

                // Tutorial.
                m_swipeTutorial.SetActive (false);
                
                // Buttons.
                m_buttonBonusSpin.SetActive (false);
                m_buttonCollect.gameObject.SetActive (false);

                // Notification.
                if (m_openSpinnerButton != null)
                    m_openSpinnerButton.SetNotificationEnabled (false);

                // Timer.
                m_spinTimer.ResetTimer ();

                break;
        }
    }

    /// <summary>
    /// Waits one second and skips the tutorial if a spin started meanwhile; other state changes
    /// during the wait do not stop it.
    /// </summary>
    IEnumerator WaitAndShowSwipe () 
    {
        yield return new WaitForSeconds (1.0f);

        if (m_spinner._State == Spinner.State.Spinning) 
        {
            yield break;
        }

        m_swipeTutorial.SetActive (true);
    }

    /// <summary>
    /// In the Windows editor the success path runs at once, with no ad shown and no callbacks
    /// registered.
    /// </summary>
    public void ActivateSpinThroughVideo () 
    {
        // Tutorial.
        m_swipeTutorial.SetActive (false);

        // Buttons.
        m_buttonBonusSpin.SetActive (false);
        m_buttonCollect.gameObject.SetActive (false);

        // Editor bypass.
        if (Application.platform == RuntimePlatform.WindowsEditor) 
        {
            OnVideoSuccess ();
            return;
        }

        AdManager.SetCallbacks (OnVideoSuccess, OnVideoFailed);

        // Placement follows the pending spin type: Spin for a prize spin, BonusSpin for a
        // multiplier spin.
        if (m_currentSpinType == Spinner.SpinType.Prize)
        {
            AdManager.ShowRewardedAd(AdManager.AdPlacement.Spin);
        }
        else if (m_currentSpinType == Spinner.SpinType.Multiplier)
        {
            AdManager.ShowRewardedAd(AdManager.AdPlacement.BonusSpin);
        }
    }

    /// <summary>
    /// Moves to the waiting state for the unlocked spin type, drops the callbacks so a second
    /// result is ignored, then zeroes the timer.
    /// </summary>
    void OnVideoSuccess () 
    {
        if (m_currentSpinType == Spinner.SpinType.Prize)
        {
            InitializeState(Spinner.State.WaitingForPrizeSpin);
        }
        else if (m_currentSpinType == Spinner.SpinType.Multiplier)
        {
            InitializeState(Spinner.State.WaitingForMultiplierSpin);
        }

        AdManager.RemoveCallbacks ();

        // Sets the timer to 0, this way we wont be able to activate another normal spin.
        SpinnerTimer.SetTimerToZero ();
    }

    void OnVideoFailed () 
    {
        // Popup.
        m_adFailedPopup.SetActive (true);

        AdManager.RemoveCallbacks ();
    }

    /// <summary>
    /// Returns to the state that was showing before the failed video: Initial for a prize spin,
    /// AfterSpin for a multiplier spin. AfterSpin gets no prize here, so the collect button keeps
    /// its earlier amount.
    /// </summary>
    public void CloseAdResult () 
    {
        if (m_currentSpinType == Spinner.SpinType.Prize) 
        {
            InitializeState (Spinner.State.Initial);
        }
        else if (m_currentSpinType == Spinner.SpinType.Multiplier) 
        {
            InitializeState (Spinner.State.AfterSpin);
        }

        m_adFailedPopup.SetActive (false);
    }

    /// <summary>
    /// The content object is deactivated only once the disappear clip stops playing, which
    /// CloseSequence polls each frame.
    /// </summary>
    public void Close () 
    {
        m_spinner._Active = false;

        // Hide buttons.
        m_buttonBonusSpin.SetActive (false);
        m_buttonCollect.gameObject.SetActive (false);
        m_swipeTutorial.SetActive (false);
        
        m_animator.Play (m_disappearClip.name);
        m_audio.PlayDisappear ();
        
        MainMenu.Instance.MainPage.ShowButtons ();

        StartCoroutine (CloseSequence ());
    }

    IEnumerator CloseSequence () 
    {
        while (m_animator.isPlaying) 
        {
            yield return null;
        }

        m_content.SetActive (false);
    }

    /// <summary>
    /// Runs each frame while the page is active; it resets to Initial at most once per opening, and
    /// Initial then advances to WaitingForPrizeSpin because the free spin is now active.
    /// </summary>
    void CheckFreeSpinWhenActive () 
    {
        // If player gets a free spin while the spinner is opened.
        if (SpinnerTimer.FreeSpinActive && m_hadFreeSpin == false) 
        {
            InitializeState (Spinner.State.Initial);
            m_hadFreeSpin = true;
        }
    }

    void Update () 
    {
        if (!m_spinner._Active) return;
        CheckFreeSpinWhenActive ();

        // m_down mirrors the held button; m_wasDown marks that the press start was already
        // recorded, so m_downPos is taken once per press.
        m_down = Input.GetMouseButton (0);

        if (m_down && !m_wasDown) 
        {
            m_downPos = Input.mousePosition;
            m_wasDown = true;
            m_swiped = false;
        }

        if (m_down) 
        {
            // Direction is start minus current, so dragging left gives a positive x. Example:
            // press at (500,300), now at (440,310) gives (60,-10), magnitude about 60.8, at least
            // 40 and mostly horizontal with x > 0, so Swipe(Left) and SpinBottom.
            Vector3 dirVector = m_downPos - Input.mousePosition;
            dirVector = dirVector.normalized;

            if ((m_downPos - Input.mousePosition).magnitude >= m_swipeThreshold && m_swiped == false) 
            {
                // Set before the direction test, so a mostly vertical drag still uses up the press
                // and at most one swipe fires per press.
                m_swiped = true;

                if (Mathf.Abs (dirVector.x) > Mathf.Abs (dirVector.y)) 
                {
                    if (dirVector.x > 0.0f) Swipe (SwipeDirection.Left);
                    else Swipe (SwipeDirection.Right);
                } 
            }
        }

        // Release clears the drag state so the next press records a new start point.
        if (Input.GetMouseButtonUp (0)) 
        {
            m_down = false;
            m_wasDown = false;
            m_swiped = false;
        }
    }

    void Swipe (SwipeDirection dir) 
    {
        if (dir == SwipeDirection.Left) 
        {
            m_spinner.SpinBottom ();
        }
        else if (dir == SwipeDirection.Right) 
        {
            m_spinner.SpinTop ();
        }
    }
}
