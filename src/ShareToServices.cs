/*
 * Shares a fixed message from a singleton that requires a CaptureScreenshot component. On iPhone
 * it posts the text, the iOS store link and the captured screenshot through the iOS activity
 * poster. On other platforms it passes the text with the Android store link, plus the PNG at
 * persistentDataPath/Screenshot.png, to NativeShare. TakeScreenshot only forwards to the
 * screenshot component.
 */
using UnityEngine;

[RequireComponent (typeof (CaptureScreenshot))]
public class ShareToServices : SingletonBehaviour<ShareToServices>
{
    CaptureScreenshot m_screenshot;
    public string subject;
    public string ShareMessage;
    public string url;
    public string m_gameName = "Silly Walks";
    public string m_urlIOS = "https://itunes.apple.com/app/silly-walks/idYOUR_APP_ID";
    public string m_urlAndroid = "https://play.google.com/store/apps/details?id=com.taltavo.sillywalks";

    void Start ()
    {
        // Fetched in Start, so a Share or TakeScreenshot call before Start has run finds this
        // null.
        m_screenshot = GetComponent<CaptureScreenshot> ();
    }

    public void Share()
    {
        string message = "I'm walking silly in " + m_gameName + "! #SillyWalks";
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ShareIOS(message);
        }
        else
        {
            NativeShare.Share(message + " " + m_urlAndroid,
                     Application.persistentDataPath + "/Screenshot.png", string.Empty, string.Empty, "image/png");
        }
    }

    void ShareIOS(string text)
    {
        iOS_PostToServices.PostToActivity(text, m_urlIOS, m_screenshot.Screenshot);
    }

    public void TakeScreenshot()
    {
        m_screenshot.TakeScreenshot();
    }
}
