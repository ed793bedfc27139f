/// <summary>
/// Marks this camera setup as the default type when it starts.
/// </summary>
public class CameraSetup_Default : CameraSetup {
	void Start() {
		Type = CameraType.Default;
	}
}
