/*
 * Subscribes to the DestroyableObject on the same GameObject while enabled. When that object's
 * OnDestroy event fires, it activates and deactivates the listed objects, plays the listed
 * animations and then invokes the custom event list.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Triggers actions when certain events are called.
/// </summary>
public class ActionProxy : MonoBehaviour {	
	// Public Variables
	public ActionType m_type;

	[Space(10)]
	public GameObject[] m_showObjects;
    public GameObject[] m_hideObjects;

	[Space(10)]
	public TriggerEvent.AnimationData[] m_playAnimations;

	[Space(10)] 
	public EventTrigger.TriggerEvent m_customEvents;

	// Types

	public enum ActionType { DestroyableObject }

	// Private Variables
	private DestroyableObject dObj;

	/// <summary>
	/// Only the DestroyableObject type subscribes, and it is the enum's single value, so a
	/// DestroyableObject must sit on this GameObject.
	/// </summary>
	private void OnEnable() {
		if (m_type == ActionType.DestroyableObject) {
			dObj = GetComponent<DestroyableObject>();

			dObj.OnDestroy += Trigger;
		}
	}

	private void OnDisable() {
		dObj.OnDestroy -= Trigger;
	}

	private void Trigger() {
		for (int i = 0; i < m_showObjects.Length; i++) {
			m_showObjects[i].SetActive(true);
		}

		for (int i = 0; i < m_hideObjects.Length; i++) {
			m_hideObjects[i].SetActive(false);
		}

		for (int i = 0; i < m_playAnimations.Length; i++) {
			m_playAnimations[i].Play();
		}

		StartCustomEvents();
	}

	private void StartCustomEvents() {
        if (m_customEvents == null) {
	        return;
        }
        
        // EventTrigger.TriggerEvent needs an event-data argument, so a new PointerEventData for
        // the current EventSystem is passed with no pointer details.
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        m_customEvents.Invoke(eventData);
    }
}
