/*
 * Downloads a JSON list of promoted items once per run, turns each item's image into a sprite, and
 * exposes the result through static fields that the square display, interstitial and page popups
 * read. Start first writes offline defaults for the intervals, then runs LoadData alongside Timer.
 * Whichever finishes first stops the other. Only a load that gets all the way through sets
 * IsInitialized and raises OnInitialized. The entry whose ID equals this component's ID supplies
 * this app's settings and is left out of every promotion pick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ALVORIA.CrossPromotion
{
    /// <summary>
    /// GetRandomPromoItem and CrossPromotionPage read ID through Instance, so the surviving
    /// singleton's ID is the one used to filter out this app.
    /// </summary>
    public class CrossPromotion : SingletonBehaviour<CrossPromotion>
    {
        [Tooltip("ID used for filtering self from server data.")]
        [Space(20)]
        public string ID;

        /// <summary>
        /// Assigned as soon as the JSON parses, so it stays set even when the image downloads are
        /// later cut off by the timeout, while IsInitialized stays false.
        /// </summary>
        public static Data Data;

        /// <summary>
        /// Static, so once a load finishes, later Start or LoadData calls return without
        /// downloading again.
        /// </summary>
        private static bool m_dataLoaded;
        private int m_adIntervalDefault = 5;
        private int m_squareIntervalDefault = 4;

        /// <summary>
        /// Invoked by LoadData only after a finished load, with IsInitialized already true; a
        /// handler added later is not called by this code.
        /// </summary>
        public static System.Action OnInitialized = null;
        /// <summary>
        /// Start resets this to 5 and SquareInterval to 4; only a matching server entry replaces
        /// them.
        /// </summary>
        public static int AdInterval;
        /// <summary>
        /// Static bools start false and stay false unless a matching entry sets them; a missing
        /// entry forces only SquareEnabled on.
        /// </summary>
        public static bool InterstitialEnabled;
        public static bool SquareEnabled;
        public static int SquareInterval;

        /// <summary>
        /// Grows by the scaled Time.deltaTime, so with Time.timeScale at 0 the timeout never
        /// advances.
        /// </summary>
        private float m_timer;
        private float m_timeOutTime = 10f;

        private Coroutine m_loadRoutine;
        private Coroutine m_timeOutRoutine;

        public static bool IsInitialized { get { return m_dataLoaded; } }

        private static bool m_debugEnabled;

        void Start()
        {
            SquareInterval = m_squareIntervalDefault;
            if(m_debugEnabled)
                Debug.Log("SquareInterval set to offline value: " + SquareInterval);

            AdInterval = m_adIntervalDefault;
            if(m_debugEnabled)
                Debug.Log("AdInterval set to offline value: " + AdInterval);

            // With data already loaded, the offline values above are still written, but no new
            // download or timer starts.
            if(IsInitialized)
            {
                return;
            }

            // The load is kept so that Timer can stop it, and the timer so that a finished load can.
            m_loadRoutine = StartCoroutine(LoadData());
            m_timeOutRoutine = StartCoroutine(Timer());
        }

        IEnumerator LoadData()
        {
            if (IsInitialized)
            {
                yield break;
            }

            if (m_debugEnabled)
                Debug.Log("Downloading cross promotion data.");

            WWW dataLoad = null;
            // A failure to construct the request ends the coroutine quietly, leaving IsInitialized
            // false until Timer runs out.
            try
            {
                dataLoad = new WWW("https://crosspromo.example/crosspromotion/crosspromo.json");
            }
            catch (System.Exception e)
            {
                if (m_debugEnabled)
                    Debug.Log("Catching WWW error with exception: " + e.Message);
                yield break;
            }

            // Waits for the request to complete; any exception while parsing its text ends the
            // load before anything is marked loaded.
            yield return dataLoad;
            
            try
            {
                Data = Pathfinding.Serialization.JsonFx.JsonReader.Deserialize<Data>(dataLoad.text);
            }
            catch (System.Exception)
            {
                if (m_debugEnabled)
                    Debug.Log("JSON parsing failed.");
                yield break;
            }

            if (Data == null || dataLoad == null)
            {
                if (m_debugEnabled)
                    Debug.Log("Couldn't load cross promotion data, stopping.");
                yield break;
            }
            dataLoad.Dispose();
            
            if (m_debugEnabled)
                Debug.Log("Downloaded Json data for cross promotion.");

            // Images are fetched one after another, each awaited before the next begins, so their
            // total time counts against the 10-second timeout.
            foreach (var itemData in Data.ItemData)
            {
                if (m_debugEnabled)
                    Debug.Log("Downloading cross promotion image for " + itemData.Title);
                WWW imageLoad = new WWW(itemData.ImagePath);
                yield return imageLoad;

                // A failed download leaves the item without a sprite, not with the error texture.
                if (string.IsNullOrEmpty(imageLoad.error))
                {
                    Texture2D tex = imageLoad.texture;
                    // The pivot is Vector2.zero, the bottom-left corner.
                    itemData.Sprite = Sprite.Create(tex,
                        new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                }
                imageLoad.Dispose();
            }

            bool idMatch = false;
            // Only the first entry with a matching ID is used. Convert.ToInt32 gives 0 for a null
            // string and throws on text that is not a number, which ends the load here.
            foreach (var item in Data.ItemData)
            {
                if (item.ID == ID)
                {
                    AdInterval = System.Convert.ToInt32(item.AdInterval);

                    // Only the exact lowercase string "true" enables a feature; "True" or a
                    // missing value reads as false.
                    SquareEnabled = item.SquareEnabled == "true" ? true : false;
                    SquareInterval = System.Convert.ToInt32(item.SquareInterval);

                    InterstitialEnabled = item.InterstitialEnabled == "true" ? true : false;

                    idMatch = true;
                    break;
                }
            }

            if (!idMatch)
            {
                if (m_debugEnabled)
                    Debug.LogWarning("Game ID of " + ID + " wasn't found in downloaded Cross Promodata!");
                // With no matching entry, both intervals keep their offline defaults and
                // InterstitialEnabled keeps its earlier value, yet the data still counts as
                // loaded.
                SquareEnabled = true;
            }
            else
            {
                if (m_debugEnabled)
                    Debug.Log("Ad Interval set to: " + AdInterval);

                if (m_debugEnabled)
                    Debug.Log("Cross promo InterstitialEnabled: " + InterstitialEnabled);

                if (m_debugEnabled)
                    Debug.Log("Cross promo Square enabled: " + SquareEnabled);

                if (m_debugEnabled)
                    Debug.Log("Cross promo SquareInterval set to online value: " + SquareInterval);
            }
            
            // Set before the callback, so handlers see IsInitialized as true.
            m_dataLoaded = true;

            if (OnInitialized != null)
            {
                OnInitialized();
            }

            // A load that finishes in time cancels the pending timeout.
            if (m_timeOutRoutine != null)
            {
                StopCoroutine(m_timeOutRoutine);
            }
        }

        /// <summary>
        /// Runs once per frame until the accumulated time passes m_timeOutTime, then stops LoadData
        /// if it is still running.
        /// </summary>
        IEnumerator Timer()
        {
            while (true)
            {
                m_timer += Time.deltaTime;
                if (m_timer > m_timeOutTime)
                {
                    if(m_loadRoutine != null)
                    {
                        StopCoroutine(m_loadRoutine);
                    }

                    if (m_debugEnabled)
                        Debug.Log("Loading Cross Promotion data timed out.");

                    yield break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Builds the candidate list and then makes a weighted pick by Priority. Candidates exclude
        /// this app's own ID and, when onlyDisplayItems is set, anything whose Type is not "game".
        /// On Android or iPhone only items flagged for that platform are kept; any other platform,
        /// including the editor, keeps all remaining items. Depends on Data from a completed parse.
        /// </summary>
        public static ItemData GetRandomPromoItem(bool onlyDisplayItems = false)
        {
            List<ItemData> possibleItems = new List<ItemData>();

            RuntimePlatform runtimePlatform = Application.platform;

            foreach (var item in Data.ItemData)
            {
                if (item.ID == CrossPromotion.Instance.ID)
                {
                    continue;
                }

                if (onlyDisplayItems)
                {
                    if (item.Type != "game")
                    {
                        continue;
                    }
                }

                if (runtimePlatform == RuntimePlatform.Android)
                {
                    if (item.ShowOnAndroid == "true")
                    {
                        possibleItems.Add(item);
                    }
                }
                else if (runtimePlatform == RuntimePlatform.IPhonePlayer)
                {
                    if (item.ShowOnIOS == "true")
                    {
                        possibleItems.Add(item);
                    }
                }
                else
                {
                    possibleItems.Add(item);
                }
            }

            int randomValue = 0;
            foreach (var item in possibleItems)
            {
                randomValue += System.Convert.ToInt32(item.Priority);
            }

            // Example: priorities 1 and 3 give a total of 4, and Random.Range(0, 4) yields 0 to 3.
            // The running sums are 1 and 4, so 0 picks the first item and 1 to 3 the second, a 1:3
            // chance.
            randomValue = UnityEngine.Random.Range(0, randomValue);
            int cumulativeWeight = 0;

            foreach (var item in possibleItems)
            {
                cumulativeWeight += System.Convert.ToInt32(item.Priority);
                if (randomValue < cumulativeWeight)
                {
                    return item;
                }
            }

            // Reached when the total weight is 0, such as with no candidates or all priorities 0:
            // Range(0, 0) returns 0 and 0 < 0 never holds.
            if(m_debugEnabled)
                Debug.LogWarning("Couldn't find a Cross Promo object!");
            return null;
        }

        /// <summary>
        /// Returns a two-element array, button label at index 0 and URL at index 1, the layout
        /// CrossPromotionItem.CreateButton reads. Facebook and Twitter URLs come from the top-level
        /// Data, the rest from the item.
        /// </summary>
        public static string[] GetLinkData(Link link, ItemData item)
        {
            string[] result = new string[2];

            //text of the button
            result[0] = "Default";
            //text of the URL
            result[1] = "www.crosspromo.example";

            if (link.Type == "download")
            {
                result[0] = "Download";
                // On platforms other than iPhone, macOS player and Android, such as the editor, a
                // download link keeps the fallback URL.
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
                {
                    result[1] = item.URLDownloadIOS;
                }
                else if (Application.platform == RuntimePlatform.Android)
                {
                    result[1] = item.URLDownloadAndroid;
                }
            }
            else if (link.Type == "youtube")
            {
                result[0] = "Watch Video";
                result[1] = item.URLYoutube;
            }
            else if (link.Type == "facebook")
            {
                result[0] = "Facebook";
                result[1] = Data.URLFacebook;
            }
            else if (link.Type == "twitter")
            {
                result[0] = "Twitter";
                result[1] = Data.URLTwitter;
            }
            else
            {
                if (m_debugEnabled)
                    Debug.LogWarning("Link Type not defined!");
            }

            return result;
        }
    }
}
