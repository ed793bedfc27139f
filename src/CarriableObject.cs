/*
 * Lets the player pick up an object by touching its trigger. StartCarry checks the game state and
 * whether the object can be picked up, then hides the linked objects, shrinks this one and starts
 * KeepPosition. KeepPosition pins the object above the player each frame with a sine hover until
 * EndCarry stops the routine and destroys the object. Meanwhile, Update switches the highlight
 * particle on and off while the object can still be picked up.
 */
using UnityEngine;
using System.Collections;

public class CarriableObject : MonoBehaviour
{
	public bool m_enabledOnStart = true;
	public float m_scaleFactor = 0.5f;
	public Vector3 m_carryOffset;
	public GameObject[] m_hideObjects;
	public ParticleSystem m_highlightParticle;
	public bool m_rotateWithPlayer;
	public float m_hoverHeight = 1f;
	public float m_hoverSpeed = 1f;

	public bool HasBeenUsed { get; private set; }

	private bool m_canBePickedUp = true;
	/// <summary>
	/// Set once carrying starts so that later trigger entries are ignored; it is never cleared,
	/// because EndCarry destroys the object.
	/// </summary>
	private bool m_activated;

	public AudioClipData m_pickupAudio;
	public UnityEngine.EventSystems.EventTrigger.TriggerEvent m_customEventOnCarry;

	private Coroutine m_keepPositionRoutine;

	void Start()
	{
		if (m_enabledOnStart) {
			m_canBePickedUp = true;
		} else {
			m_canBePickedUp = false;
		}
	}

	public void SetPickable(bool pickable)
	{
		m_canBePickedUp = pickable;
	}

	void OnTriggerEnter(Collider col)
	{
		if (m_activated) {
			return;
		}

		// If player hits the trigger
		if (col.tag == "Player") {
			StartCarry();
		}
	}

	void StartCarry()
	{
		if (GameManager.Instance.GameState != GameState.Ingame) {
			return;
		}

		// Only one object can be carried at a time, and objects disabled through m_enabledOnStart
		// or SetPickable refuse pickup.
		if (PlayerCharacter.Instance.IsCarryingObject || !m_canBePickedUp) {
			return;
		}

		// Start the pickup process
		PlayerCharacter.Instance.StartCarry(this);
		AudioManager.Instance.PlaySFX(m_pickupAudio, false);

		m_activated = true;

		for (int i = 0; i < m_hideObjects.Length; i++) {
			m_hideObjects[i].SetActive(false);
		}

		// Move the transform to the player
		transform.position = PlayerCharacter.Instance.transform.position;

		// Scale the object down
		transform.localScale *= m_scaleFactor;

		// This destroys only the particle component; Unity then treats the reference as null, so
		// UpdateParticleState returns early from then on.
		if (m_highlightParticle) {
			Destroy(m_highlightParticle);
		}

		// Update the position continously
		m_keepPositionRoutine = StartCoroutine(KeepPosition());

		// Custom events for UI
		CustomEvents();
	}

	public void EndCarry()
	{
		if (m_keepPositionRoutine != null) {
			StopCoroutine(m_keepPositionRoutine);
		}

		Destroy(gameObject);
	}

	void Update()
	{
		UpdateParticleState();
	}

	void UpdateParticleState()
	{
		if (!m_highlightParticle || !m_canBePickedUp) {
			return;
		}

		if (PlayerCharacter.Instance.IsCarryingObject) {
			m_highlightParticle.Stop();
			return;
		}

		bool carrying = PlayerCharacter.Instance.IsCarryingObject;
		if (carrying && m_highlightParticle.isPlaying) {
			m_highlightParticle.Stop();
		} else if (!m_highlightParticle.isPlaying) {
			m_highlightParticle.Play();
		}
	}

	void CustomEvents()
	{
		var data = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
		m_customEventOnCarry.Invoke(data);
	}

	public void SetUsed(bool used)
	{
		HasBeenUsed = used;
	}

	IEnumerator KeepPosition()
	{
		while (true) {
			// Move pickup to the player's position + the offset
			transform.position = PlayerCharacter.Instance.transform.position;
			transform.position += m_carryOffset;

			// Add a hover
			Vector3 pos = transform.position;
			// The height is rebuilt from scratch and replaces the y set above. With m_hoverHeight
			// 1 the sine term swings between -0.5 and +0.5, so the object bobs half a unit around
			// the player's y plus m_carryOffset.y.
			pos.y = Mathf.Sin(Time.timeSinceLevelLoad * m_hoverSpeed) * 0.5f * m_hoverHeight;
			pos.y += (m_carryOffset.y + PlayerCharacter.Instance.transform.position.y);
			transform.position = pos;

			if (m_rotateWithPlayer) {
				// Make the pickup face where the player is going
				// by matching y rotations
				var playerRot = PlayerCharacter.Instance.transform.eulerAngles;
				// Only the yaw is copied from the player; the object keeps its own pitch and roll.
				playerRot.x = transform.eulerAngles.x;
				playerRot.z = transform.eulerAngles.z;
				transform.eulerAngles = playerRot;
			}

			yield return null;
		}
	}
}
