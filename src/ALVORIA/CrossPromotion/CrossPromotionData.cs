/*
 * Plain classes that CrossPromotion fills by deserializing the downloaded JSON. Flags, intervals
 * and priority arrive as strings, and the code that reads them either converts them to numbers or
 * compares them with "true".
 */
using UnityEngine;

namespace ALVORIA.CrossPromotion
{
    public class Link
    {
        public string Type;

        public static string TypeDownloadText = "Download";
        public static string TypeYoutubeText = "Watch Video";
        public static string TypeFacebookText = "Facebook";
        public static string TypeTwitterText = "Twitter";
    }

    public class ItemData
    {
        public string AdInterval;
        public string InterstitialEnabled;
        public string SquareEnabled;
        public string SquareInterval;
        public string ID;
        /// <summary>
        /// Weight for GetRandomPromoItem, parsed with Convert.ToInt32; 0 means the item is never
        /// picked.
        /// </summary>
        public string Priority;
        public string Title;
        public string Description;
        public string ImagePath;
        public string ShowOnAndroid;
        public string ShowOnIOS;
        public string Type;
        public string URLDownloadIOS;
        public string URLDownloadAndroid;
        public string URLYoutube;
        /// <summary>
        /// Not filled from JSON: LoadData sets it from ImagePath, and it stays null if that
        /// download fails.
        /// </summary>
        public Sprite Sprite;
        /// <summary>
        /// Each Link becomes one button via GetLinkData.
        /// </summary>
        public Link[] Buttons;
    }

    public class Data
    {
        public string URLFacebook;
        public string URLTwitter;
        public ItemData[] ItemData;
    }
}
