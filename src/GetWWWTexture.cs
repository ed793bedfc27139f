/*
 * Downloads an image into a UI Image, hiding the target while the request runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Networking;

public class GetWWWTexture
{
   public static IEnumerator Do(string url, Image target, Graphic failGraphic = null)
   {
        if ( !target ) yield break;
        target.enabled = false;

        // Hiding the target first means a failed download leaves it hidden.
        UnityWebRequest www = UnityWebRequest.GetTexture(url);
        yield return www.Send();

        if (www.isError)
            Debug.Log(www.error);
        else
        {
            Texture2D myTexture = ((DownloadHandlerTexture)www.downloadHandler).texture;
            // The pivot is set to the sprite's centre.
            target.sprite = Sprite.Create(myTexture, new Rect(0, 0, myTexture.width, myTexture.height), new Vector2(0.5f, 0.5f));
            target.enabled = true;
        }
        www.Dispose();
    }
}
