// Stands in for the iOS "Post to Services" plugin: logs what would be posted.
using UnityEngine;

public class iOS_PostToServices
{
    public static bool PostToActivity(string text, string url, Texture2D image)
    {
        string imageText = image != null ? image.width + "x" + image.height : "none";
        Debug.Log("iOS_PostToServices: text \"" + text + "\", url " + url + ", image " + imageText);
        return true;
    }
}
