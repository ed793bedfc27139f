/*
 * Shows an approximate frame rate on the sibling Text, refreshed every m_updateInterval seconds
 * for the component's lifetime.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof (Text))]
public class FPSPrinter : MonoBehaviour
{
	public float m_updateInterval = .1f; // How often should the number update?

	private IEnumerator Start()
	{
		while(true)
		{
			// Only the last frame's duration is used, not an average, so the value can jump
			// between updates.
			GetComponent<Text>().text = "FPS: " + (1f / Time.deltaTime).ToString("N0");
			yield return new WaitForSeconds(m_updateInterval);
		}
	}
}
