using UnityEngine;

/// <summary>
/// Moves this object after a target every frame, eased by m_speed, at m_offset from the target's
/// position. Added at run time and set up through Initialize.
/// </summary>
public class FollowTarget : MonoBehaviour
{
	public Vector3 m_offset;

	private float m_speed;
	private Transform m_target;
	private bool m_followPosition;
	private bool m_followRotation;

	public void Initialize(float speed, Transform target, bool followPosition, bool followRotation)
	{
		m_speed = speed;
		m_target = target;
		m_followPosition = followPosition;
		m_followRotation = followRotation;
	}

	private void LateUpdate()
	{
		// A destroyed target leaves the object where it last was.
		if (!m_target)
		{
			return;
		}

		// The lerp factor is m_speed times deltaTime, e.g. 15 at 60 fps closes a quarter of the gap
		// each frame.
		float t = m_speed * Time.deltaTime;

		if (m_followPosition)
		{
			transform.position = Vector3.Lerp(transform.position, m_target.position + m_offset, t);
		}

		if (m_followRotation)
		{
			transform.rotation = Quaternion.Lerp(transform.rotation, m_target.rotation, t);
		}
	}
}
