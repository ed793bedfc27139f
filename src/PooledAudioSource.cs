/*
 * Marks a pooled audio source as busy for a given clip length.
 */
using UnityEngine;
using System.Collections;

public class PooledAudioSource : MonoBehaviour
{
    public bool InUse = false;
    public AudioSource ASource;

    private Coroutine m_lockdownRoutine;

    public void OnPlay(float length)
    {
        // Cancels the previous timer, so a replay keeps InUse set for the new length.
        if (m_lockdownRoutine != null)
            StopCoroutine(m_lockdownRoutine);

        m_lockdownRoutine = StartCoroutine(Lockdown(length));
    }

    IEnumerator Lockdown(float length)
    {
        InUse = true;
        yield return new WaitForSeconds(length);
        InUse = false;
    }
}
