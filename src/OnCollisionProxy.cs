/*
 * Forwards this object's trigger-enter and collision-enter events to delegates that other code
 * assigns. A filter picks which objects count: any object, objects tagged Player, or objects whose
 * TriggerableObject has a matching identifier. Each handler returns early while its delegate is
 * unset.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Collider))]
public class OnCollisionProxy : MonoBehaviour
{
    public enum TriggerType
    {
        Any,
        Player,
        IdentifierIndex
    }

    public Action<Collider> OnTrigger;
    public Action<Collision> OnCollision;

    public TriggerType m_triggerType = TriggerType.Any;

    public int m_identifierIndex = 0;

    void OnTriggerEnter(Collider col)
    {
        if (OnTrigger == null)
            return;

        if (ShouldTrigger(col.gameObject))
            OnTrigger.Invoke(col);
    }

    void OnCollisionEnter(Collision col)
    {
        if (OnCollision == null)
            return;

        if (ShouldTrigger(col.gameObject))
            OnCollision.Invoke(col);
    }

    /// <summary>
    /// In Player mode an untagged object falls through to false, and in IdentifierIndex mode an
    /// object without a TriggerableObject is rejected.
    /// </summary>
    bool ShouldTrigger(GameObject obj)
    {
        if (m_triggerType == TriggerType.Any)
            return true;

        if (m_triggerType == TriggerType.Player &&
            obj.tag == "Player")
            return true;

        if(m_triggerType == TriggerType.IdentifierIndex)
        {
            TriggerableObject triggerableObj = obj.GetComponent<TriggerableObject>();
            if (!triggerableObj)
                return false;

            if (triggerableObj.m_identifierIndex == m_identifierIndex)
                return true;
        }

        return false;
    }
}
