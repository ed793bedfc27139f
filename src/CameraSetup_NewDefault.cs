/*
 * Supplies a camera's local X rotation, parent rotation, height and distance. PreInitialize can
 * set these first; otherwise Start reads them from the inspector fields and the source transform.
 * Setting m_update re-reads the fields on the next frame, hands this setup to the camera manager's
 * EndCutscene, and clears the flag.
 */
using UnityEngine;

public class CameraSetup_NewDefault : CameraSetup {
	public bool m_update;
	public Transform m_takeRotAndPosFrom;
	public float m_distance;
	public float m_xRotation;

	private bool m_preInitialized = false;

	public float CameraLocalRotX { get; private set; }
	public Quaternion ParentRotation { get; private set; }
	public float PosY { get; private set; }
	public float Distance { get; private set; }

	/// <summary>
	/// Calling this before Start makes Start keep these values instead of reading the inspector
	/// fields.
	/// </summary>
	public void PreInitialize(float rotX, Quaternion rot, float posY, float dist) {
		CameraLocalRotX = rotX;
		ParentRotation = rot;
		PosY = posY;
		Distance = dist;
		m_preInitialized = true;
	}

	public virtual void Start() {
		Type = CameraType.NewDefault;
		if(m_preInitialized) return;

		CameraLocalRotX = m_xRotation;
		ParentRotation = m_takeRotAndPosFrom.rotation;
		PosY = m_takeRotAndPosFrom.position.y;
		Distance = m_distance;
	}

	void Update() {
		if(m_update) {
			CameraLocalRotX = m_xRotation;
			ParentRotation = m_takeRotAndPosFrom.rotation;
			PosY = m_takeRotAndPosFrom.position.y;
			Distance = m_distance;

			CameraManager.Instance.EndCutscene(this);

			m_update = false;
		}
	}

	public Quaternion GetRotation() {
		return ParentRotation;
	}
}
