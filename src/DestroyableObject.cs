using System;
using UnityEngine;

/// <summary>
/// Object the player smashes by running into it. It only raises OnDestroy, once; an ActionProxy on
/// the same object swaps the intact and broken parts and plays the effects.
/// </summary>
public class DestroyableObject : MonoBehaviour {

	// A field, not a method, so the engine does not take it for the OnDestroy message.
	public Action OnDestroy;

	private bool m_destroyed = false;

	private void OnCollisionEnter (Collision col) {
		Trigger (col.gameObject);
	}

	private void OnTriggerEnter (Collider col) {
		Trigger (col.gameObject);
	}

	private void Trigger (GameObject colObject) {
		// Both collision and trigger callbacks land here; only the first player contact counts.
		if (colObject.tag != "Player" || m_destroyed) {
			return;
		}

		m_destroyed = true;

		if (OnDestroy != null) {
			OnDestroy();
		}
	}
}
