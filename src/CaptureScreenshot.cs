/*
 * Captures a square part of the screen into a reusable texture, shows it as a sprite on the
 * game-over page and writes it as a PNG under persistent storage. TakeScreenshot starts a short
 * coroutine, which starts the capture coroutine with a fixed source rectangle. The capture waits
 * for end of frame so the rendered frame is complete before ReadPixels. The Screenshot texture is
 * shared state: Start creates it at half screen size, and the capture resizes it whenever its size
 * differs from the captured area.
 */
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CaptureScreenshot : MonoBehaviour 
{
	public Texture2D Screenshot { get; private set; }

	private void Start () 
	{
		Screenshot = new Texture2D (Screen.width / 2, Screen.height / 2);
	}

	public void TakeScreenshot () 
	{
		StartCoroutine (ScreenshotRoutine ());
	}

    IEnumerator ScreenshotRoutine()
    {
        CaptureIOS ();
        yield return new WaitForSeconds (0.01f);
    }

    void CaptureIOS () 
    {
        // The source is a Screen.width square starting a quarter of the screen height up; on a
        // 1080x1920 screen it reads 1080x1080 pixels from y = 480.
        StartCoroutine (CaptureIOS (new Rect (0, Screen.height / 4, Screen.width, Screen.width), 0, 0));
    }

    // Silent screenshot saving on device. Currently saved as .png at resolution (device width, device width);
    IEnumerator CaptureIOS (Rect source, int destX, int destY) 
    {
        yield return new WaitForEndOfFrame ();

        // Texture size is source size plus destination offset so ReadPixels fits; with the zero
        // offsets used here it equals the source size.
        int texWidth = destX + Mathf.RoundToInt (source.width);
        int texHeight = destY + Mathf.RoundToInt (source.height);

        if (Screenshot == null) 
        {
            Screenshot = new Texture2D (texWidth, texHeight, TextureFormat.ARGB32, false);
        }
        else if (Screenshot.width != texWidth || Screenshot.height != texHeight)
        {
            Screenshot.Resize (texWidth, texHeight);
        }

        yield return new WaitForEndOfFrame ();

        // ReadPixels copies from the current render target into the texture; Apply pushes the
        // pixels to the GPU copy the sprite displays.
        Screenshot.ReadPixels (source, destX, destY, false);
        Screenshot.Apply ();

        Rect rect = new Rect (0.0f, 0.0f, Screenshot.width, Screenshot.height);
        Sprite sprite = Sprite.Create (Screenshot, rect, Vector2.zero);

        IngameUIManager.Instance.GameOverPage.SetScreenshot (sprite);

        byte[] imageBytes = Screenshot.EncodeToPNG ();

        string img_name = "Screenshot.png";
        string destination_path = Application.persistentDataPath + "/" + img_name;
        // Uses the same file name each time, so every capture overwrites the previous one.
        File.WriteAllBytes (destination_path, imageBytes);
    }
}
