using UnityEngine;

/// <summary>
/// Per-level settings: the time scale the level runs at and its audio. Only game levels hold one,
/// which is how AudioManager tells a level from the menu.
/// </summary>
public class LevelData : SingletonBehaviour<LevelData>
{
	public float TimeScale = 1f;

	// Created here as the serializer would, so a level without a clip still reads Clip as null.
	public AudioClipData LevelStartClip = new AudioClipData();
	public AudioClipData BackgroundAmbient = new AudioClipData();
	public AudioClipData BackgroundTrack = new AudioClipData();
}
