using UnityEngine;

/// <summary>
/// Inspector-serialized list of clip sets, picked from at random.
/// </summary>
[System.Serializable]
public class AudioClipDataList
{
    public AudioClipData[] Sets;

    /// <summary>
    /// Returns null if there is no set or any set has no clip; otherwise every set is equally likely.
    /// </summary>
    public AudioClipData GetRandomClipSet()
    {
        if (Sets.Length == 0 || !IsDataValid())
        {
            return null;
        }

        // Integer Range excludes the maximum, so the index stays inside Sets.
        int randomIndex = UnityEngine.Random.Range(0, Sets.Length);
        return Sets[randomIndex];
    }

    bool IsDataValid()
    {
        for (int i = 0; i < Sets.Length; i++)
        {
            if (Sets[i].Clip == null)
            {
                Debug.LogError("Audio data is not valid!");
                return false;
            }
        }
        return true;
    }
}
