/*
 * Collects a pickup once, when a collider tagged Player enters its trigger. It plays the collect
 * animation and waits for it to finish. It then plays the detached particle effect and the sound,
 * hides this object, and reports one unit of Find progress for m_missionObjectType.
 */
using System.Collections;
using UnityEngine;

public class FindableObject : MonoBehaviour
{
    public Animation m_collectAnimation;
    public ParticleSystem m_collectParticle;
    public AudioClipData m_collectAudio;
    public MissionSubType m_missionObjectType;

    private bool m_activated;

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player")
        {
            Collect();
        }
    }

    void Collect()
    {
        if (m_activated)
        {
            return;
        }
        // Set before the animation starts, so any trigger entry during the wait returns early and
        // progress is reported only once.
        m_activated = true;
        m_collectAnimation.Play();
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        while (m_collectAnimation.isPlaying)
        {
            yield return null;
        }
        m_collectParticle.Play();
        // Unparented so the effect keeps playing after SetActive(false) hides this object.
        m_collectParticle.transform.parent = null;
        m_collectParticle.gameObject.AddComponent<DestroyObjectAfterParticleFinish>();
        AudioManager.Instance.PlaySFX(m_collectAudio);
        gameObject.SetActive(false);
        ReportMissionProgress();
    }

    void ReportMissionProgress()
    {
        MissionManager.Instance.ReportProgress(new MissionDefinition(MissionType.Find, m_missionObjectType, 0, 1), 1);
    }
}
