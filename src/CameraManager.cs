using UnityEngine;
using System.Collections;

/// <summary>
/// Owns the gameplay camera. This object is the rig: it follows the player on the ground plane at
/// the setup's height and turns through the RotationInterpolator; the camera is its child, set back
/// by the setup's distance and pitched by its x rotation. Camera events can take the camera to a
/// fixed pose, and at level start it plays the intro and hands over to the game.
/// </summary>
public class CameraManager : SingletonBehaviour<CameraManager> {
	public Camera m_camera;

	[Header("Level intro")]
	public bool m_levelIntroduction = true;
	public bool m_letterbox = true;
	public CameraEventSequence m_introSequence;

	[Header("Follow")]
	[Tooltip("If not set, built from the rig's and camera's pose in the scene")]
	public CameraSetup_NewDefault m_defaultSetup;
	public float m_followerSpeed = 5f;
	public float m_cameraSpeed = 30f;
	public float m_rotationSpeed = 2f;

	public bool LevelIntroduction { get { return m_levelIntroduction; } }
	public RotationInterpolator RotationInterpolator { get; private set; }

	private Transform m_followTarget;
	private CameraSetup_NewDefault m_currentSetup;
	private PositionRotationPair m_targetData;
	private bool m_blending;
	private bool m_ready;
	private bool m_inCutscene;

	// Rotation modes; at most one of them steers the interpolator at a time.
	private CameraSetup_ThirdPerson m_thirdPerson;
	private CameraSetup_SmoothRotation m_smoothRotation;
	private CameraSetup_TargetRotate m_targetRotate;

	private float m_shakeTimer;
	private float m_shakeMagnitude;
	private Vector3 m_shakeOffset;

	public override void Awake() {
		base.Awake();

		RotationInterpolator = new RotationInterpolator(transform.rotation, m_rotationSpeed);
	}

	/// <summary>
	/// Waits one frame so GameManager.Start has turned input off and the setups have read their
	/// data; handing over in the same frame could be undone by GameManager.Start.
	/// </summary>
	IEnumerator Start() {
		yield return null;

		m_followTarget = PlayerCharacter.Instance.transform;

		if(!m_defaultSetup) {
			// The added setup has no source transform, so PreInitialize gives it the scene pose
			// before its Start runs.
			m_defaultSetup = gameObject.AddComponent<CameraSetup_NewDefault>();
			m_defaultSetup.PreInitialize(m_camera.transform.localEulerAngles.x, transform.rotation, transform.position.y, -m_camera.transform.localPosition.z);
		}

		ApplyDefaultSetup(m_defaultSetup);
		SnapToFollow();
		m_ready = true;

		// Without an intro, play starts at once; GameManager goes straight to Ingame.
		if(!m_levelIntroduction) {
			GameManager.Instance.EndCutscene();
			yield break;
		}

		m_inCutscene = true;
		GameManager.Instance.StartCutscene();
		IngameUIManager.Instance.StartCutscene(m_letterbox);

		if(m_introSequence) {
			m_introSequence.Activate();

			while(m_introSequence.IsPlaying) yield return null;
		}

		EndCutscene(m_defaultSetup);
	}

	void LateUpdate() {
		if(!m_ready) return;

		float dt = Time.deltaTime;

		// The shake of the last frame is taken off first, so it never adds up.
		m_camera.transform.position -= m_shakeOffset;
		m_shakeOffset = Vector3.zero;

		transform.position = Vector3.Lerp(transform.position, GetFollowPosition(), m_followerSpeed * dt);

		UpdateRotationTarget();
		transform.rotation = RotationInterpolator.Step(dt);

		UpdateCamera(dt);

		if(m_shakeTimer > 0f) {
			m_shakeTimer -= dt;
			m_shakeOffset = new Vector3(Random.Range(-m_shakeMagnitude, m_shakeMagnitude), Random.Range(-m_shakeMagnitude, m_shakeMagnitude), Random.Range(-m_shakeMagnitude, m_shakeMagnitude));
			m_camera.transform.position += m_shakeOffset;
		}
	}

	/// <summary>
	/// Ends the running cutscene with this setup as the follow setup, and gives control back to
	/// the game. Called outside a cutscene (CameraSetup_NewDefault.m_update), it only applies the
	/// setup.
	/// </summary>
	public void EndCutscene(CameraSetup_NewDefault setup) {
		ClearRotationModes();
		ApplyDefaultSetup(setup);
		ReturnToFollow();

		if(!m_inCutscene) return;
		m_inCutscene = false;

		IngameUIManager.Instance.EndCutscene(m_letterbox);
		GameManager.Instance.EndCutscene();
	}

	/// <summary>
	/// Switches to a camera setup placed in the level (from a trigger's custom events).
	/// </summary>
	public void SetCameraSetup(CameraSetup setup) {
		ClearRotationModes();

		switch(setup.Type) {
		case CameraType.Default:
			ApplyDefaultSetup(m_defaultSetup);
			ReturnToFollow();
			break;
		case CameraType.NewDefault:
		case CameraType.TargetRotation:
			ApplyDefaultSetup((CameraSetup_NewDefault)setup);
			ReturnToFollow();
			break;
		case CameraType.ThirdPerson:
			m_thirdPerson = (CameraSetup_ThirdPerson)setup;
			m_thirdPerson.SetActive(true);
			RotationInterpolator.Speed = m_thirdPerson.m_rotateSpeed;
			ReturnToFollow();
			break;
		case CameraType.LookAt:
			SetTargetData(((CameraSetup_LookAt)setup).GetCameraTransformData());
			break;
		case CameraType.NewLocation:
			MoveToNewLocation((CameraSetup_NewLocation)setup);
			break;
		case CameraType.NewYRotation:
			RotationInterpolator.SetNewRotationTarget(((CameraSetup_NewYRotation)setup).GetTargetRotation());
			RotationInterpolator.ResetAxis(true, false, true);
			ReturnToFollow();
			break;
		case CameraType.SmoothRotation:
			m_smoothRotation = (CameraSetup_SmoothRotation)setup;
			RotationInterpolator.Speed = m_smoothRotation.m_rotateSpeed;
			ReturnToFollow();
			break;
		}
	}

	/// <summary>
	/// Holds the camera at this world pose, reached at the camera speed, until ReturnToFollow.
	/// </summary>
	public void SetTargetData(PositionRotationPair p) {
		m_targetData = p;
		m_blending = true;
	}

	public void ReturnToFollow() {
		m_targetData = null;
		m_blending = true;
	}

	public void SetCameraSpeed(float speed) {
		m_cameraSpeed = speed;
	}

	public void SetCameraFollowerSpeed(float speed) {
		m_followerSpeed = speed;
	}

	public void Shake(CameraShakeValues values) {
		m_shakeMagnitude = values.Magnitude;
		m_shakeTimer = values.Duration;
	}

	public void SetCameraEnabled(bool enabled) {
		m_camera.enabled = enabled;
	}

	void ApplyDefaultSetup(CameraSetup_NewDefault setup) {
		m_currentSetup = setup;
		// Checked by class, not Type, so it also works before the setup's Start has run.
		m_targetRotate = setup as CameraSetup_TargetRotate;

		RotationInterpolator.Speed = m_rotationSpeed;
		RotationInterpolator.SetNewRotationTarget(setup.GetRotation());
	}

	void ClearRotationModes() {
		if(m_thirdPerson) m_thirdPerson.SetActive(false);

		m_thirdPerson = null;
		m_smoothRotation = null;
		m_targetRotate = null;
		RotationInterpolator.Speed = m_rotationSpeed;
	}

	/// <summary>
	/// Puts the player at the setup's player node, and the rig and camera straight at the new place,
	/// so the follow does not sweep across the level; the camera then eases into following.
	/// </summary>
	void MoveToNewLocation(CameraSetup_NewLocation setup) {
		PositionRotationPair playerData = setup.GetPlayerPosData();

		PlayerCharacter.Instance.StopForceMove();
		PlayerCharacter.Instance.transform.position = playerData.Position;
		PlayerCharacter.Instance.transform.rotation = playerData.Rotation;

		transform.position = GetFollowPosition();

		PositionRotationPair cameraData = setup.GetCameraTransformData();
		m_camera.transform.position = cameraData.Position;
		m_camera.transform.rotation = cameraData.Rotation;

		ReturnToFollow();
	}

	void SnapToFollow() {
		transform.position = GetFollowPosition();
		RotationInterpolator.SetRotation(m_currentSetup.GetRotation());
		transform.rotation = RotationInterpolator.Current;

		m_targetData = null;
		m_blending = false;
		UpdateCamera(0f);
	}

	Vector3 GetFollowPosition() {
		Vector3 pos = m_followTarget.position;
		pos.y = m_currentSetup.PosY;
		return pos;
	}

	void UpdateRotationTarget() {
		if(m_smoothRotation) {
			// Blends from the start node's rotation to the end node's as the player gets from one
			// node to the other: halfway between them gives the halfway rotation.
			float toStart = (m_followTarget.position - m_smoothRotation.m_startNode.position).magnitude;
			float toEnd = (m_followTarget.position - m_smoothRotation.m_endNode.position).magnitude;
			float t = (toStart + toEnd) > 0f ? toStart / (toStart + toEnd) : 0f;

			RotationInterpolator.SetNewRotationTarget(Quaternion.Lerp(m_smoothRotation.m_startNode.rotation, m_smoothRotation.m_endNode.rotation, t));
			RotationInterpolator.ResetAxis(true, false, true);
		}
		else if(m_targetRotate && m_targetRotate.m_target) {
			// Looks from the player toward the target, turning on the yaw only.
			Vector3 dir = m_targetRotate.m_target.position - m_followTarget.position;
			dir.y = 0f;
			if(dir.magnitude > 0.001f) RotationInterpolator.SetNewRotationTarget(Quaternion.LookRotation(dir));
		}
	}

	/// <summary>
	/// Following, the camera sits at the rig's offset; with target data, at that pose. After a
	/// switch it travels there at the camera speed, position and rotation arriving together.
	/// </summary>
	void UpdateCamera(float dt) {
		Vector3 pos;
		Quaternion rot;

		if(m_targetData != null) {
			pos = m_targetData.Position;
			rot = m_targetData.Rotation;
		}
		else {
			pos = transform.TransformPoint(new Vector3(0f, 0f, -m_currentSetup.Distance));
			rot = transform.rotation * Quaternion.Euler(m_currentSetup.CameraLocalRotX, 0f, 0f);
		}

		Transform cam = m_camera.transform;

		if(m_blending) {
			float distance = (pos - cam.position).magnitude;
			float t = distance > 0f ? Mathf.Clamp01(m_cameraSpeed * dt / distance) : 1f;

			cam.position = Vector3.Lerp(cam.position, pos, t);
			cam.rotation = Quaternion.Lerp(cam.rotation, rot, t);

			if(t >= 1f) m_blending = false;
		}
		else {
			cam.position = pos;
			cam.rotation = rot;
		}
	}
}
