using System;
using UnityEngine;

/// <summary>
/// Relay for animation events. It sits on the animated model, where the clips' events call
/// Action01..03, and raises OnAction01..03 for the enemy or boss script that listens.
/// </summary>
public class GenericAnimationProxy : MonoBehaviour {
	public Action OnAction01;
	public Action OnAction02;
	public Action OnAction03;

	// Called by animation events.

	public void Action01() {
		if (OnAction01 != null) {
			OnAction01();
		}
	}

	public void Action02() {
		if (OnAction02 != null) {
			OnAction02();
		}
	}

	public void Action03() {
		if (OnAction03 != null) {
			OnAction03();
		}
	}
}
