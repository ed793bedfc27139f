/*
 * Stretches a panel's anchors over the area returned by GetSafeArea, once at Start.
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour
{
    public RectTransform canvas;
    public RectTransform panel;
    Rect lastSafeArea = new Rect(0, 0, 0, 0);

    Rect GetSafeArea()
    {
        // The returned rectangle always starts at 0,0 and covers the whole screen.
        float sWidth = 0;
        float sHeight = 0;
        float sX = 0;
        float sY = 0;

        sWidth = Screen.width;
        sHeight = Screen.height;

        return new Rect(sX, sY, sWidth, sHeight);
    }

    void Start ()
    {
        Rect safeArea = GetSafeArea();
        ApplySafeArea(safeArea);
    }
    void ApplySafeArea (Rect area)
    {
        // Example on a 1080 by 1920 screen: the area 0,0,1080,1920 gives anchorMin 0,0 and
        // anchorMax 1,1, so the panel fills its parent.
        Vector2 anchorMin = area.position;
        Vector2 anchorMax = area.position + area.size;

        // Divide by screen width and height to convert to relative values
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
        
        panel.anchorMin = anchorMin;
        panel.anchorMax = anchorMax;        
        lastSafeArea = area;
    }
}
