/*
 * Reveals the configured objects one at a time, in array order, on each AddToPile call. Once the
 * last one is shown it invokes the custom events, and any later calls do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PilePuzzle : MonoBehaviour 
{
	private int m_pileSize = 0;
	private int m_pileIndex = 0;

	public GameObject[] m_showObjects;

	[Header("Custom Events When Done (optional)")]
	public EventTrigger.TriggerEvent m_customEvents;

	private void Start()
	{
		m_pileSize = m_showObjects.Length;
	}

	public void AddToPile()
	{
		// With an empty array both counters are 0, so nothing is shown and Done never fires.
		if (m_pileSize == m_pileIndex)
		{
			return;
		}

		m_showObjects[m_pileIndex].SetActive(true);
		m_pileIndex++;

		if (m_pileSize == m_pileIndex)
		{
			Done();
		}
	}

	private void Done()
	{
		if (m_customEvents == null)
		{
			return;
		}
		
		PointerEventData ped = new PointerEventData(EventSystem.current);
		m_customEvents.Invoke(ped);
	}
}
