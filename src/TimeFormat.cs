/*
 * Static helpers that turn a number of seconds into display strings through TimeSpan: a
 * configurable "m:ss.cc" form, a single-unit value, and an "Hh Mm SSs" form. Each part is the
 * TimeSpan component, not a total, so larger units are dropped unless shown; 3725 seconds shows 2
 * as its minutes in the first form.
 */
using UnityEngine;

// The TimeFormat component is only supposed to hold string formats for time.
// Class should be used statically.
public static class TimeFormat  
{
    public enum Type 
    {
        None,
        Hours,
        Minutes,
        Seconds
    }

	// Converts a float as string format in the 0:00.00 format
    public static string GetTimeAsString (float time, bool showMinutes = true, bool showSeconds = true, bool showMilliSeconds = true) 
    {
        // Example: 75.25 seconds gives 1 minute, 15 seconds and 250 ms, which becomes "1:15.25",
        // with milliseconds divided by 10 into hundredths.
        System.TimeSpan t = System.TimeSpan.FromSeconds (time);

		string formattedTimeString = string.Empty;

        if (showMinutes) 
        {
			// Each separator is added only when the following part is shown; with showMinutes
			// false the same input gives "15.25".
			formattedTimeString = formattedTimeString + t.Minutes.ToString ("D1");

            if (showSeconds) 
            {
				formattedTimeString = formattedTimeString + ":";
            }
        }

        if (showSeconds) 
        {
			formattedTimeString = formattedTimeString + t.Seconds.ToString ("D2");

            if (showMilliSeconds) 
            {
				formattedTimeString = formattedTimeString + ".";
            }
        }

        if (showMilliSeconds) 
        {
			formattedTimeString = formattedTimeString + (t.Milliseconds / 10).ToString ("D2");
        }
            
        return formattedTimeString;
    }

    public static string GetTimeAsString (float seconds, TimeFormat.Type type) 
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds (seconds);

		// Type.None falls through to the "Hh Mm SSs" form.
		if (type == Type.Hours) return t.Hours.ToString("D1");
        else if (type == Type.Minutes) return t.Minutes.ToString("D1");
		else if (type == Type.Seconds) return t.Seconds.ToString("D1");

		return GetTimeAsString(seconds);
    }

    public static string GetTimeAsString (float seconds) 
    {
        System.TimeSpan t = System.TimeSpan.FromSeconds (seconds);

        string formattedTimeString = string.Empty;

		// Example: 3725 seconds gives "1h 2m 05s"; days are dropped, so values of 86400 or more
		// wrap the hours.
		formattedTimeString = formattedTimeString + t.Hours.ToString("D1");
        formattedTimeString = formattedTimeString + "h ";
        formattedTimeString = formattedTimeString + t.Minutes.ToString("D1");
        formattedTimeString = formattedTimeString + "m ";
        formattedTimeString = formattedTimeString + t.Seconds.ToString("D2");
        formattedTimeString = formattedTimeString + "s";

        return formattedTimeString;
    }
}
