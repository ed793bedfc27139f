/*
 * Turns the toaster on when this object is enabled, and shuts it down on disable only if it was
 * turned on before.
 */
using UnityEngine;

public class ToasterInitializer : MonoBehaviour {
	public ToasterRailsEnemy toasterScript;
	private bool hasActivated;

	// Use this for initialization
	void OnEnable () {
		toasterScript.InitializeToaster ();
		hasActivated = true;
	}

	void OnDisable () {
			if (hasActivated) {
				toasterScript.ShutdownToaster ();
			}
	}
}
