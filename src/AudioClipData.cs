using UnityEngine;

/// <summary>
/// One sound as set in the Inspector: the clip, its volume and its audible radius.
/// </summary>
[System.Serializable]
public class AudioClipData
{
    public AudioClip Clip;
    public float Volume = 1f;
    public float Radius = 50f;

    public bool IsValid
    {
        get { return Clip != null; }
    }
}
