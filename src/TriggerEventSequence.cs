/*
 * Runs a timed chain of TriggerEvents when the player, or an object with a listed identifier,
 * enters this collider. On the first run, an optional initial event and a camera sequence fire
 * once. After a delay, each sequence item is triggered, held for its ActiveTime, and reverted if
 * its event asks for that. The m_activated flag blocks repeat entries until a revive clears it and
 * stops the running coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;


[RequireComponent(typeof(Collider))]
public class TriggerEventSequence : MonoBehaviour
{
    [Header("Camera Sequence (optional):")]
    public CameraEventSequence m_cameraSequence;

    [System.Serializable]
    public class SequenceItem
    {
        public TriggerEvent TriggerEvent;
        public float ActiveTime;
    }

    
    public int[] m_triggerableObjectIdentifiers = null;

    [Header("Optional:")]
    public TriggerEvent m_initialTrigger;

    [Header("Sequence:")]
    public float m_delayBeforeSequenceStart = 0;
    [SerializeField]
    public SequenceItem[] m_sequence;
    public bool m_loop = false;

    bool m_activated = false;

    Coroutine m_sequenceRoutine;

    [Header("Initialization:")]
    public bool m_rewindOnRevive = true;

    [Header("Triggerers:")]
    public bool m_triggerableByPlayer = true;

    [Header("Debug:")]
    public KeyCode m_triggerOnKeyCode = KeyCode.None;

    void OnTriggerEnter(Collider col)
    {
        if(!m_activated && ShouldTrigger(col.gameObject))
        {
            Trigger();
        }
    }

    bool ShouldTrigger(GameObject obj)
    {
        if (m_triggerableByPlayer && obj.tag == "Player")
            return true;

        // A null identifier list means only the player can trigger. An empty list goes through the
        // loop and returns false.
        if (m_triggerableObjectIdentifiers == null)
            return false;

        TriggerableObject triggerableObj = obj.GetComponent<TriggerableObject>();
        if (triggerableObj == null)
            return false;

        for (int i = 0; i < m_triggerableObjectIdentifiers.Length; i++)
        {
            if (triggerableObj.m_identifierIndex == m_triggerableObjectIdentifiers[i])
                return true;
        }

        return false;
    }



    void OnEnable()
    {
        // Subscribes only when rewinding is wanted; otherwise a revive leaves the activated state
        // and the running sequence as they are.
        if (m_rewindOnRevive)
            GameManager.OnRevive += OnRevive;
    }

    void OnDisable()
    {
        if (m_rewindOnRevive)
            GameManager.OnRevive -= OnRevive;
    }

    void OnRevive()
    {
        m_activated = false;
        
        if (m_sequenceRoutine != null)
            StopCoroutine(m_sequenceRoutine);

    }

    public void Trigger()
    {


        // On a loop restart m_activated is already true, so the initial event and the camera
        // sequence fire only on the first run.
        if (!m_activated)
        {
            if (m_initialTrigger)
                m_initialTrigger.Trigger();

            if (m_cameraSequence)
                m_cameraSequence.Activate();
        }

        m_activated = true;

        m_sequenceRoutine = StartCoroutine(EventSequence());
    }


    IEnumerator EventSequence()
    {
        yield return new WaitForSeconds(m_delayBeforeSequenceStart);

        for (int i = 0; i < m_sequence.Length; i++)
        {
            m_sequence[i].TriggerEvent.Trigger();


            yield return new WaitForSeconds(m_sequence[i].ActiveTime);

            if (m_sequence[i].TriggerEvent.m_revertAfter)
                m_sequence[i].TriggerEvent.Revert();

            // Waits one more frame after a possible revert before the next item triggers.
            yield return null;
        }

        // Zeroing the delay means repeats start at once; for example, a 2-second delay applies
        // only to the first pass.
        m_delayBeforeSequenceStart = 0;

        // Looping restarts the sequence by calling Trigger again, which starts a fresh coroutine.
        if (m_loop)
            Trigger();
    }

    public void StopSequence()
    {
        if (m_sequenceRoutine != null)
            StopCoroutine(m_sequenceRoutine);

        m_loop = false;

    }
}
