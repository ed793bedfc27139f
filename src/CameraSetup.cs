using UnityEngine;

/// <summary>
/// One camera configuration placed in a level. Each subclass sets Type in its own Start, and
/// CameraManager.SetCameraSetup reads it to know which data to take. No Start here, so the
/// subclasses' Start methods stay their own.
/// </summary>
public class CameraSetup : MonoBehaviour {
	public CameraType Type { get; set; }
}
