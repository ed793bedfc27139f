/*
 * Runs a configurable set of scene reactions when the player or a listed object enters its
 * trigger, or when Trigger is called directly. Trigger starts several coroutines at once, each
 * waiting its own delay before hiding or showing objects, moving objects, toggling particles and
 * animations, or firing custom events; it also handles sound and music changes. The static Skipped
 * flag, shared by all instances, suppresses the activation and event audio. When m_rewindOnRevive
 * is set, the revive event undoes the visible changes so the scene can be played again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class TriggerEvent : MonoBehaviour
{
    #region Variables

    // general
    public static bool Skipped;         // triggerEvent can be skipped at skip trigger events

    // initialization
    [Header("Initialization:")]
    public bool m_rewindOnRevive = true;
    public bool m_stopPlayerOnTrigger = true;

    // triggerers
    [Header("Triggerers:")]
    public bool m_triggerableByPlayer = true;
    public bool m_allowMultipleRuns;
    public bool m_revertAfter;
    /// <summary>
    /// Set by the first Trigger run; with m_allowMultipleRuns off it blocks every later run, and
    /// neither OnRevive nor Revert clears it.
    /// </summary>
    bool m_activated;
    public int[] m_triggerableObjectIdentifiers;

    // camera sequence
    [Header("Camera Sequence (optional):")]
    public CameraEventSequence m_cameraSequence;

    // hide and show objects
    [Header("Hide and Show objects:")]
    public GameObject[] m_hideObjects;
    public GameObject[] m_showObjects;
    public float m_delayBeforeHideShowObjects;

    // move objects
    [Header("Move objects:")]
    public GameObject[] m_moveObjects;
    public Vector3 m_moveDirection;
    public float m_moveSpeed;
    /// <summary>
    /// Seconds the movement lasts; the distance covered is about m_moveDirection * m_moveSpeed *
    /// m_moveTime, see MoveObjects.
    /// </summary>
    public float m_moveTime;
    public float m_delayBeforeMove;

    // particles
    [Header("Play and Stop particles:")]
    public ParticleSystem[] m_playParticles;
    public ParticleSystem[] m_stopParticles;
    public float m_delayBeforePlayStopParticles;

    // animations
    [Header("Play and Stop animations:")]
    public Animation[] m_playAnimations;
    public Animation[] m_stopAnimations;
    public float m_delayBeforePlayStopAnimations;

    // specific clips
    [Header("Play Specific Animation Clips:")]
    public AnimationData[] m_specificClips;

    // audio
    [Header("Play Audio:")]
    public AudioClipData m_eventAudio;
    public AudioClipDataList m_activationAudio;
    public float m_delayBeforeEventAudio;

    // custom events
    [Header("Start Custom Events:")]
    public EventTrigger.TriggerEvent[] m_customEvents;
    public float m_delayBeforeCustomEvents;

    // track
    [Header("Change BG Track:")]
    public AudioClipData m_bgTrack;

    // development
    [Header("Debug:")]
    public KeyCode m_triggerOnKeyCode;
    bool m_triggerCompleted;

    #endregion

    #region UnityMethods

    void OnTriggerEnter(Collider col)
    {
        if(ShouldTrigger(col.gameObject))
            Trigger();
    }

    bool ShouldTrigger(GameObject obj)
    {
        // Nothing fires outside the Ingame state, whether the entrant is the player or a listed
        // object.
        if(GameManager.Instance.GameState != GameState.Ingame)
            return false;

        if(m_triggerableByPlayer && obj.tag == "Player")
            return true;

        if(m_triggerableObjectIdentifiers == null)
            return false;

        TriggerableObject triggerable = obj.GetComponent<TriggerableObject>();
        if(triggerable == null)
            return false;

        for(int i = 0; i < m_triggerableObjectIdentifiers.Length; i++)
        {
            // One match among the listed identifiers is enough; an empty list never matches.
            if(triggerable.m_identifierIndex == m_triggerableObjectIdentifiers[i])
                return true;
        }

        return false;
    }

    void OnEnable()
    {
        if(m_rewindOnRevive)
        {
            GameManager.OnRevive += OnRevive;
        }
    }

    void OnDisable()
    {
        if(m_rewindOnRevive)
        {
            GameManager.OnRevive -= OnRevive;
        }
    }

    #endregion

    #region Interface Methods

    void OnRevive()
    {
        if(!m_rewindOnRevive)
            return;

        // Inverts the Trigger effects: hidden objects come back, shown ones go, played particles
        // stop and stopped ones restart.
        for(int i = 0; i < m_hideObjects.Length; i++)
        {
            m_hideObjects[i].SetActive(true);
        }
        for(int i = 0; i < m_showObjects.Length; i++)
        {
            m_showObjects[i].SetActive(false);
        }
        for(int i = 0; i < m_playParticles.Length; i++)
        {
            m_playParticles[i].Stop();
        }
        for(int i = 0; i < m_stopParticles.Length; i++)
        {
            m_stopParticles[i].Play();
        }
        for(int i = 0; i < m_playAnimations.Length; i++)
        {
            // Samples each play-animation's default clip at time 0, posing the object as at that
            // clip's first frame.
            m_playAnimations[i].clip.SampleAnimation(m_playAnimations[i].gameObject, 0f);
        }
        for(int i = 0; i < m_stopAnimations.Length; i++)
        {
            // Animations that Trigger stopped are restarted with their default clip.
            m_stopAnimations[i].Play();
        }
        if(m_specificClips != null)
        {
            for (int i = 0; i < m_specificClips.Length; i++)
            {
                m_specificClips[i].Rewind();
            }
        }
    }   

    /// <summary>
    /// Undoes only the object and particle changes of Trigger, leaving animations, moved objects
    /// and m_activated as they are.
    /// </summary>
    public void Revert()
    {
        for (int i = 0; i < m_hideObjects.Length; i++)
        {
            m_hideObjects[i].SetActive(true);
        }
        for (int i = 0; i < m_showObjects.Length; i++)
        {
            m_showObjects[i].SetActive(false);
        }
        for(int i = 0; i < m_playParticles.Length; i++)
        {
            m_playParticles[i].Stop();
        }
        for(int i = 0; i < m_stopParticles.Length; i++)
        {
            m_stopParticles[i].Play();
        }
    }
    
    public void Trigger()
    {
        if(!m_allowMultipleRuns && m_activated)
            return;
        
        // overwrite camera settings
        if(m_cameraSequence)
            m_cameraSequence.Activate();

        // stop forcemove
        if(m_stopPlayerOnTrigger)
            PlayerCharacter.Instance.StopForceMove();

        // Marked before the coroutines start, so a second entry during their delays is already
        // refused when multiple runs are off.
        m_activated = true;
        // These coroutines run side by side, each timing its own delay from this moment, so the
        // delays do not add up; e.g. delays of 1 and 2 fire at 1 s and 2 s.
        StartCoroutine(CustomEvents());
        StartCoroutine(HideShowObjects());
        StartCoroutine(MoveObjects());
        StartCoroutine(PlayStopParticles());
        StartCoroutine(PlayStopAnimations());
        if(m_specificClips != null)
        {
            for (int i = 0; i < m_specificClips.Length; i++)
            {
                m_specificClips[i].Play();
            }
        }

        if(!Skipped) AudioManager.Instance.PlaySFX(m_activationAudio, transform.position, false);
        // Event audio plays after its delay, with the bg track passed along. When the event audio
        // is invalid or Skipped is set, a bg track that has a clip switches the music immediately
        // instead.
        if(m_eventAudio.IsValid && !Skipped) // handle event music
            StartCoroutine(PlayEventAudioClip(m_bgTrack));
        else if(m_bgTrack.Clip != null) // handle track change without above
            AudioManager.Instance.PlayMusic(m_bgTrack);

        // Every trigger run clears the player's hazard-zone flag, even when nothing else is
        // configured.
        PlayerCharacter.Instance.IsInHazardZone = false;
    }


    void StartCustomEvents()
    {
        if(m_customEvents == null) return;

        // EventTrigger.TriggerEvent listeners take event data, so a PointerEventData built from
        // the current EventSystem is passed to each one.
        PointerEventData e = new PointerEventData(EventSystem.current);
        for(int i = 0; i < m_customEvents.Length; i++)
        {
            m_customEvents[i].Invoke(e);
        }
    }

    [System.Serializable]
    public class AnimationData
    {
        public Animation Animation;
        public AnimationClip Clip;

        public void Play()
        {
            // Plays by clip name, so the clip must be one of the clips registered on that
            // Animation component.
            Animation.Play(Clip.name);
        }

        public void Rewind()
        {
            Clip.SampleAnimation(Animation.gameObject, 0f);
        }
    }

    #endregion

    #region Coroutines

    IEnumerator CustomEvents()
    {
        yield return new WaitForSeconds(m_delayBeforeCustomEvents);
        StartCustomEvents();
    }

    IEnumerator HideShowObjects()
    {
        yield return new WaitForSeconds(m_delayBeforeHideShowObjects);

        for(int i = 0; i < m_hideObjects.Length; i++)
        {
            m_hideObjects[i].SetActive(false);
        }
        for(int i = 0; i < m_showObjects.Length; i++)
        {
            m_showObjects[i].SetActive(true);
        }
    }

    IEnumerator MoveObjects()
    {
        if(m_moveObjects == null)
            yield break;

        yield return new WaitForSeconds(m_delayBeforeMove);

        float time = 0f;
        // time is progress from 0 to 1 over m_moveTime seconds, and each frame moves every object
        // by direction * speed * deltaTime. E.g. direction (0,1,0), speed 2 and moveTime 3 move
        // the objects about 6 units up over about 3 s. A moveTime of 0 makes time infinite after
        // the first frame, so the objects move for one frame only.
        while(time <= 1f)
        {
            for(int i = 0; i < m_moveObjects.Length; i++)
            {
                m_moveObjects[i].transform.position += m_moveDirection * m_moveSpeed * Time.deltaTime;
            }
            time += Time.deltaTime / m_moveTime;
            yield return null;
        }
    }

    IEnumerator PlayStopParticles()
    {
        yield return new WaitForSeconds(m_delayBeforePlayStopParticles);

        for(int i = 0; i < m_playParticles.Length; i++)
        {
            m_playParticles[i].Play();
        }
        for(int i = 0; i < m_stopParticles.Length; i++)
        {
            m_stopParticles[i].Stop();
        }
    }

    IEnumerator PlayStopAnimations()
    {
        yield return new WaitForSeconds(m_delayBeforePlayStopAnimations);

        for(int i = 0; i < m_playAnimations.Length; i++)
        {
            m_playAnimations[i].Play();
        }
        for(int i = 0; i < m_stopAnimations.Length; i++)
        {
            m_stopAnimations[i].Stop();
        }
    }

    IEnumerator PlayEventAudioClip(AudioClipData data = null)
    {
        yield return new WaitForSeconds(m_delayBeforeEventAudio);
        AudioManager.Instance.InterruptMusicWithClip(m_eventAudio, data);
    }

    #endregion
}
