// Stands in for Unity Ads (UnityEngine.Advertisements): always ready; a shown ad is logged and reports its result at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>
        /// Test switch, not part of Unity Ads: the result every Show(placement, options) reports.
        /// Only a test sets it, and it stays until the test sets it back.
        /// </summary>
        public static ShowResult NextResult = ShowResult.Finished;

        public static bool IsReady()
        {
            return true;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show()
        {
            Debug.Log("Advertisement shown");
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Advertisement shown: " + placementId + ", result: " + NextResult);
            if (showOptions != null && showOptions.resultCallback != null)
            {
                showOptions.resultCallback(NextResult);
            }
        }
    }
}
