/*
 * Forwards a named custom event to Unity Analytics, sending no extra parameters.
 */
using UnityEngine.Analytics;

public class AnalyticsManager
{
    public static void ReportCustomEvent(string customEvent)
    {
        Analytics.CustomEvent(customEvent);
    }
}
