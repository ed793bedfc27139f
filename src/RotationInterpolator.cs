using UnityEngine;

/// <summary>
/// Eases the camera rig's rotation toward a target rotation. CameraManager owns one and steps it
/// every frame; camera setups give it new targets.
/// </summary>
public class RotationInterpolator {
	public float Speed;

	public Quaternion Current { get; private set; }
	public Quaternion Target { get; private set; }

	public RotationInterpolator(Quaternion start, float speed) {
		Current = start;
		Target = start;
		Speed = speed;
	}

	public void SetNewRotationTarget(Quaternion target) {
		Target = target;
	}

	/// <summary>
	/// Zeroes the chosen axes of the target's euler angles, e.g. (true, false, true) keeps only the
	/// yaw.
	/// </summary>
	public void ResetAxis(bool x, bool y, bool z) {
		Vector3 euler = Target.eulerAngles;
		if(x) euler.x = 0f;
		if(y) euler.y = 0f;
		if(z) euler.z = 0f;
		Target = Quaternion.Euler(euler);
	}

	/// <summary>
	/// Jumps straight to the rotation, with no easing left to run.
	/// </summary>
	public void SetRotation(Quaternion rotation) {
		Current = rotation;
		Target = rotation;
	}

	/// <summary>
	/// The lerp factor is Speed times deltaTime, e.g. 2 at 60 fps closes about 3% of the gap a
	/// frame.
	/// </summary>
	public Quaternion Step(float deltaTime) {
		Current = Quaternion.Lerp(Current, Target, Speed * deltaTime);
		return Current;
	}
}
