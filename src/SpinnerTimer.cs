using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The countdown to the next free spin, on the SpinnerPage object. The count is static, runs on
/// unscaled frame time in every scene, takes the background time from TimeManager, and is saved in
/// PlayerPrefs so it carries over to the next launch.
/// </summary>
public class SpinnerTimer : MonoBehaviour 
{
    // Four hours: TimeFormat's "1h 2m 05s" countdown format drops whole days.
    const float FreeSpinInterval = 4.0f * 60.0f * 60.0f;

    const string SaveKey = "SpinnerTimer";

    public GameObject m_content;
    public Text m_timerText;

    // Seconds since the last spin; a free spin is waiting once it reaches FreeSpinInterval.
    static float s_timer;
    static float s_lastTime;
    // The count is loaded once for each TimeManager, which lives as long as the app: its suspend
    // stamp is the one the saved count belongs to.
    static TimeManager s_timeManager;

    bool m_hadFreeSpin;

    public static bool FreeSpinActive 
    {
        get 
        {
            Tick ();
            return s_timer >= FreeSpinInterval;
        }
    }

    public static void SetTimerToZero () 
    {
        Tick ();
        s_timer = 0.0f;

        PlayerPrefs.SetFloat (SaveKey, s_timer);
        // The count is saved with a fresh stamp, so the next launch adds just the time since.
        s_timeManager.SaveCurrentTimeStamp ();
    }

    static void Tick () 
    {
        if (s_timeManager != TimeManager.Instance) Load ();

        float now = Time.unscaledTime;
        s_timer += now - s_lastTime;
        s_lastTime = now;
    }

    static void Load () 
    {
        s_timeManager = TimeManager.Instance;
        s_lastTime = Time.unscaledTime;

        // The time since the stamp is added to the saved count. Without a save (first launch) a
        // free spin is waiting.
        s_timer = PlayerPrefs.GetFloat (SaveKey, FreeSpinInterval) + s_timeManager.SecondsSinceSuspend;

        // Removed first so that a new TimeManager never gets the handlers twice.
        TimeManager.OnApplicationPaused -= OnPaused;
        TimeManager.OnApplicationPaused += OnPaused;
        TimeManager.OnApplicationUnpaused -= OnUnpaused;
        TimeManager.OnApplicationUnpaused += OnUnpaused;
    }

    static void OnPaused () 
    {
        // TimeManager saves the suspend stamp right after this.
        Tick ();
        PlayerPrefs.SetFloat (SaveKey, s_timer);
    }

    static void OnUnpaused (int seconds) 
    {
        // Frame time stands still in the background; the stamp gives the time away instead.
        s_lastTime = Time.unscaledTime;
        s_timer += seconds;
    }

    void Update () 
    {
        bool freeSpin = FreeSpinActive;

        // The menu button's badge comes back when the countdown runs out.
        if (freeSpin && !m_hadFreeSpin) 
        {
            SpinnerOpenButton openButton = FindObjectOfType<SpinnerOpenButton> ();
            if (openButton != null) openButton.SetNotificationEnabled (true);
        }

        m_hadFreeSpin = freeSpin;

        m_timerText.text = TimeFormat.GetTimeAsString (Mathf.Max (0.0f, FreeSpinInterval - s_timer));
    }

    public void SetEnabled (bool enabled) 
    {
        m_content.SetActive (enabled);
    }

    public void ResetTimer () 
    {
        SetTimerToZero ();
    }
}
