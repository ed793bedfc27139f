/*
 * Measures how long the app was suspended. On pause it raises OnApplicationPaused and stores the
 * current UTC time as a string in PlayerPrefs; on resume it parses the string back, stores the
 * elapsed whole seconds in SecondsSinceSuspend and passes them to OnApplicationUnpaused. Awake
 * computes the same value at startup when a stamp exists. The first unpause ever only clears the
 * IsFirstLaunchEver flag, without computing the time or raising the event.
 */
using UnityEngine;
using System;

public class TimeManager : SingletonBehaviour<TimeManager> 
{
    public int SecondsSinceSuspend { get; private set; }

    public static Action<int> OnApplicationUnpaused; // Actions passes arg seconds elapsed.
    public static Action OnApplicationPaused;

    public override void Awake () 
    {
        base.Awake ();

        if (PlayerPrefs.HasKey ("SuspendTimeStamp")) 
        {
            DateTime startTime = ConvertStringToDateTime (PlayerPrefs.GetString ("SuspendTimeStamp"));

            SecondsSinceSuspend = SecondsBetweenDateTimes (DateTime.UtcNow, startTime);
        }
    }

    public void SaveCurrentTimeStamp () 
    {
        // Written with DateTime.ToString and read back with Convert.ToDateTime, both of which use
        // the current culture's format.
        PlayerPrefs.SetString ("SuspendTimeStamp", DateTime.UtcNow.ToString ());
    }

    int SecondsBetweenDateTimes (DateTime dt1, DateTime dt2) 
    {
        TimeSpan timeDifference = (dt1.Subtract (dt2));

        // The cast truncates toward zero, so 90.7 seconds becomes 90.
        return (int)timeDifference.TotalSeconds;
    }

    DateTime ConvertStringToDateTime(string str) 
    {
        // GetString returns an empty string for a missing key, and mapping that to now gives an
        // elapsed time of 0.
        if (str == string.Empty) 
        {
            return DateTime.UtcNow;
        }

        return Convert.ToDateTime (str);
    }

    public void OnApplicationPause (bool paused) 
    {
        if (paused) 
        {
            if (OnApplicationPaused != null) OnApplicationPaused.Invoke ();

            SaveCurrentTimeStamp ();
        }
        else 
        {
            if (PlayerPrefsX.GetBool("IsFirstLaunchEver", true)) 
            {
                PlayerPrefsX.SetBool("IsFirstLaunchEver", false);
            }
            else 
            {
                DateTime suspendedTime = ConvertStringToDateTime(PlayerPrefs.GetString("SuspendTimeStamp"));
                int secondsSinceSuspend = SecondsBetweenDateTimes(DateTime.UtcNow, suspendedTime);
                SecondsSinceSuspend = secondsSinceSuspend;

                if (OnApplicationUnpaused != null) OnApplicationUnpaused.Invoke (secondsSinceSuspend);
            }
        }
    }
}
