/*
 * Fires an event when a qualifying collider enters during gameplay. That can be the player,
 * optionally gated by custom requirements, or an object whose TriggerableObject identifier is
 * listed. Trigger can also be called directly. It starts the optional camera sequence and can stop
 * the player's forced movement. It then invokes the inspector events and clears the player's
 * hazard-zone flag before updating ground parenting.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriggerEventSimple : MonoBehaviour
{
	[Header("Initialization")]
	public bool m_allowMultipleRuns;

	[Header("Triggerers")]
	public bool m_triggerableByPlayer = true;
	private bool m_activated;
	public int[] m_triggerableObjectIdentifiers;

    [Header("Custom Requirements (optional)")]
    public CustomRequirements m_triggerRequirements;

    [Header("Custom Events (optional)")]
    public UnityEngine.EventSystems.EventTrigger.TriggerEvent m_customEvents;

    [Header("Camera Sequence (optional)")]
	public CameraEventSequence m_cameraSequence;

    [Header("Debug (optional)")]
    public KeyCode m_triggerOnKeyCode;

	public bool m_stopPlayerOnTrigger = true;
	
	void Start()
	{
		Collider col = GetComponent<Collider>();
		if (col)
		{
			// Forced to a trigger so OnTriggerEnter fires instead of a physical collision.
			GetComponent<Collider>().isTrigger = true;
		}
	}
	void OnTriggerEnter(Collider col)
	{
		if (ShouldTrigger(col.gameObject))
		{
			Trigger();
		}
	}

    bool ShouldTrigger(GameObject obj)
    {
        if (GameManager.Instance.GameState != GameState.Ingame)
        {
            return false;
        }

        // A player who fails the requirements does not get false here. The check falls through to
        // the identifier list, which passes only if the player also carries a listed
        // TriggerableObject.
        if (m_triggerRequirements != null)
        {
            if (m_triggerableByPlayer && obj.tag == "Player")
            {
                if (m_triggerRequirements.CanTrigger(obj))
                {
                    return true;
                }
            }
        }
        else if (m_triggerableByPlayer && obj.tag == "Player")
        {
            return true;
        }

        if (m_triggerableObjectIdentifiers == null)
        {
            return false;
        }

        TriggerableObject triggerableObject = obj.GetComponent<TriggerableObject>();

        if (triggerableObject == null)
        {
            return false;
        }

        // Example: with identifiers {2, 5}, an object with index 5 passes and one with index 3 is
        // rejected.
        for (int i = 0; i < m_triggerableObjectIdentifiers.Length; i++)
        {
            if (triggerableObject.m_identifierIndex == m_triggerableObjectIdentifiers[i])
            {
                return true;
            }
        }

        return false;
    }

    public void Trigger()
    {
        // m_activated is set only after a run, so with m_allowMultipleRuns false only the first
        // call takes effect.
        if (!m_allowMultipleRuns && m_activated)
        {
            return;
        }

        if (m_cameraSequence)
        {
            m_cameraSequence.Activate();
        }

        if (m_stopPlayerOnTrigger)
        {
            PlayerCharacter.Instance.StopForceMove();
        }

        StartCustomEvents();
        m_activated = true;
        PlayerCharacter.Instance.IsInHazardZone = false;
        PlayerCharacter.Instance.UpdateParentingGround();
    }

    void StartCustomEvents()
    {
        if (m_customEvents == null)
        {
            return;
        }

        // TriggerEvent takes BaseEventData, so a PointerEventData for the current EventSystem is
        // built as the argument.
        UnityEngine.EventSystems.PointerEventData baseEventData = new UnityEngine.EventSystems.PointerEventData (UnityEngine.EventSystems.EventSystem.current);
        m_customEvents.Invoke(baseEventData);
    }
}
