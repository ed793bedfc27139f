/*
 * Plays the attached particle system on start, then destroys its GameObject once it stops playing.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent (typeof(ParticleSystem))]
public class DestroyObjectAfterParticleFinish : MonoBehaviour
{
    ParticleSystem ps;

    void Start()
    {
        ps = GetComponent<ParticleSystem>();
        ps.Play();
    }

    void Update()
    {
        if(!ps.isPlaying)
            Destroy(gameObject);
    }
}
