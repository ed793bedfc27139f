/*
 * A disabled camera serves as a stored pose. Activate passes that pose and m_speed to
 * CameraManager as target data and camera speed, and GetCameraWorldData returns the same pose.
 * PositionRotationPair bundles a position with a rotation.
 */
using UnityEngine;

[System.Serializable]
public class CameraEvent : MonoBehaviour 
{
	public Camera m_camera;
	public float m_duration;
	public float m_speed = 30f;

	public virtual void Start()
	{
		// The camera is switched off so it never renders, and only its transform is read.
		m_camera.enabled = false;
	}

	public void Activate()
	{
		PositionRotationPair p = new PositionRotationPair();
		p.Position = m_camera.transform.position;
		p.Rotation = m_camera.transform.rotation;

		CameraManager.Instance.SetTargetData(p);
		CameraManager.Instance.SetCameraSpeed(m_speed);
	}

	public PositionRotationPair GetCameraWorldData()
	{
		return new PositionRotationPair(m_camera.transform.position, m_camera.transform.rotation);
	}
}

public class PositionRotationPair
{
	public Vector3 Position;
	public Quaternion Rotation;

	public PositionRotationPair()
	{
		Position = Vector3.zero;
		Rotation = Quaternion.identity;
	}

	public PositionRotationPair(Vector3 pos, Quaternion rot)
	{
		Position = pos;
		Rotation = rot;
	}
}
