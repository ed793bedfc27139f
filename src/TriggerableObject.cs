/*
 * Holds an identifier index that trigger filters match against, and at start applies the chosen
 * trigger and kinematic flags.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class TriggerableObject : MonoBehaviour
{

    public int m_identifierIndex;
    public bool m_isTrigger = true;
    public bool m_isKinematic = true;

    void Start()
    {
        GetComponent<Collider>().isTrigger = m_isTrigger;
        GetComponent<Rigidbody>().isKinematic = m_isKinematic;
    }
}
