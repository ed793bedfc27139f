/*
 * Holds serializable audio clip data for button clicks and revival.
 */
using UnityEngine;

[System.Serializable]
public class AudioClipList  {
    public AudioClipData ButtonClickPositive;
    public AudioClipData ButtonClickNegative;
    public AudioClipData OnRevive;
}
