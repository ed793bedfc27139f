/*
 * Turns left mouse button presses that do not start over UI into static events. OnDown fires on
 * press, and OnDelayedDown fires after a short hold with no swipe. OnSwipe fires once per press
 * when the pointer moves past a DPI-scaled distance, and OnForcedUp and OnUp fire on release.
 * Update polls every frame and keeps per-press flags, which reset on release or while
 * SetInputEnabled has turned input off.
 */
using UnityEngine;
using UnityEngine.EventSystems;

using System;

public class UserInput : SingletonBehaviour<UserInput>
{
    #region Public Parameters

    public static Action OnDown;
    public static Action OnDelayedDown;
    public static Action OnUp;
    public static Action OnForcedUp;
    public static Action<Vector3> OnSwipe;

    #endregion

    #region Private Parameters

    private float m_downTimer;
    private bool m_down;
    private bool m_wasDown;
    private bool m_wasDelayedDown;
    private bool m_swiped;
    private Vector3 m_downPos;

    private float m_delayBeforeDelayedDown = 0.075f;
    private bool m_inputEnabled = true;

    private float m_swipeThreshold = 30f;
    private float m_baseDPI = 96f;

    #endregion

    #region Public Methods

    void Start()
    {
        // Scales by whole multiples of 96 DPI: at 300 DPI, (int)3.125 is 3, giving 90 pixels,
        // while below 192 DPI it stays 30.
        if (Screen.dpi > m_baseDPI)
            m_swipeThreshold = Mathf.Max(m_swipeThreshold, (int)(Screen.dpi / m_baseDPI) * m_swipeThreshold);
    }

    public void SetInputEnabled(bool enabled)
    {
        m_inputEnabled = enabled;
    }

    void Update()
    {
        if (!m_inputEnabled)
        {
            // Clearing m_wasDown means a press held while disabling gets no release events later.
            m_down = false;
            m_wasDown = false;
            m_wasDelayedDown = false;
            m_swiped = false;

            return;
        }

        // Recomputed every frame, so moving onto UI also ends the press.
        m_down = Input.GetMouseButton(0) == true && EventSystem.current.IsPointerOverGameObject() == false;

        if (m_down && !m_wasDown)
        {
            m_downPos = Input.mousePosition;
            m_wasDown = true;

            if (OnDown != null)
                OnDown();

            m_downTimer = 0;
        }

        if (m_down)
        {
            m_downTimer += Time.deltaTime;

            // Points from the current pointer back to the press point, opposite the drag.
            Vector3 swipeOut = (m_downPos - Input.mousePosition).normalized;

            if ((m_downPos - Input.mousePosition).magnitude >= m_swipeThreshold && !m_swiped && OnSwipe != null)
            {
                OnSwipe(swipeOut);

                m_swiped = true;

                // Skips the delayed-down and release checks for this frame.
                return;
            }

            if (m_downTimer >= m_delayBeforeDelayedDown && !m_swiped && !m_wasDelayedDown)
            {
                m_wasDelayedDown = true;

                if (OnDelayedDown != null)
                    OnDelayedDown();
            }
        }

        // A release counts only for a press that sent OnDown, not one that began over UI.
        if (Input.GetMouseButtonUp(0) && m_wasDown)
        {
            if (OnForcedUp != null)
                OnForcedUp();

            // OnForcedUp fires on every such release; OnUp only when no delayed press happened.
            if (OnUp != null && !m_wasDelayedDown)
                OnUp();

            // Resets the per-press flags so the next press starts fresh.
            m_down = false;
            m_wasDown = false;
            m_wasDelayedDown = false;
            m_swiped = false;
        }
    }

    #endregion
}
