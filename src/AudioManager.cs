using System.Collections;
using UnityEngine;
using System.Collections.Generic;

[DisallowMultipleComponent]
public class AudioManager : SingletonBehaviour<AudioManager>
{
    public enum Space { Flat, World }

    public AudioSource m_musicSourcePrimary;
    public AudioSource m_ambientSourcePrimary;
    public AudioSource m_musicSourceSecondary;
    public AudioSource m_sfxSourceFlat;
    public AudioSource m_sfxSourceWorld;

    [SerializeField]
    public AudioClipList GenericUIAudioClips;

    private float m_initialMusicDelay;

    private bool m_mutedSFX;

    private int m_sfxSourceCount = 10;

    private List<PooledAudioSource> m_aSourcePool = new List<PooledAudioSource>();

    private void Start()
    {
        CreateSFXSources();
        SetAudioSFXMuted(SaveData.IsSFXMuted());
        SetAudioMusicMuted(SaveData.IsMusicMuted());

        // Do not play these tracks if this is not a game level
        if (!LevelData.Instance)
            return;

        // The start clip must run before the music coroutine starts, because it sets
        // m_initialMusicDelay, which InitializeBGTrack reads.
        PlayLevelStartClip();
        InitializeAmbientTrack();
        StartCoroutine(InitializeBGTrack());
    }

    void CreateSFXSources()
    {
        for (int i = 0; i < m_sfxSourceCount; i++)
        {
            CreateNewSFXSource();
        }
    }

    PooledAudioSource CreateNewSFXSource()
    {
        PooledAudioSource newSource = new GameObject("SFXSource").AddComponent<PooledAudioSource>();
        newSource.ASource = newSource.gameObject.AddComponent<AudioSource>();
        m_aSourcePool.Add(newSource);
        return newSource;
    }

    void PlayLevelStartClip()
    {
        if (LevelData.Instance.LevelStartClip.Clip)
        {
            m_initialMusicDelay = LevelData.Instance.LevelStartClip.Clip.length;
            PlaySFX(LevelData.Instance.LevelStartClip);
        }
    }

    void InitializeAmbientTrack()
    {
        if (LevelData.Instance.BackgroundAmbient.Clip)
        {
            m_ambientSourcePrimary.clip = LevelData.Instance.BackgroundAmbient.Clip;
            m_ambientSourcePrimary.volume = LevelData.Instance.BackgroundAmbient.Volume;
            m_ambientSourcePrimary.Play();
        }
    }

    IEnumerator InitializeBGTrack()
    {
        // The music waits for the level-start clip's length; when there is no start clip the delay
        // stays 0. For example, a 2.5 s jingle starts the background track 2.5 s after Start.
        yield return new WaitForSeconds(m_initialMusicDelay);
        m_musicSourcePrimary.clip = LevelData.Instance.BackgroundTrack.Clip;
        m_musicSourcePrimary.volume = LevelData.Instance.BackgroundTrack.Volume;
        m_musicSourcePrimary.Play();
    }

    public void SetAudioSFXMuted(bool muted)
    {
        // Muting searches the scene for sources each time, so it also reaches sources outside the
        // pool, including the ambient source. Only the two music sources are left out.
        AudioSource[] allSources = FindObjectsOfType<AudioSource>();
        List<AudioSource> SfxSources = new List<AudioSource>();

        for (int i = 0; i < allSources.Length; i++)
        {
            // The music sources are skipped here because SetAudioMusicMuted controls them
            // separately, so the two settings stay independent.
            if (allSources[i] == m_musicSourcePrimary || allSources[i] == m_musicSourceSecondary)
                continue;

            SfxSources.Add(allSources[i]);
        }

        if (muted)
        {
            for (int i = 0; i < SfxSources.Count; i++)
            {
                SfxSources[i].mute = true;
            }
        }
        else
        {
            for (int i = 0; i < SfxSources.Count; i++)
            {
                SfxSources[i].mute = false;
            }

        }

        m_mutedSFX = muted;
        SaveData.SetSFXMuted(muted);
    }

    public void SetAudioMusicMuted(bool muted)
    {
        m_musicSourcePrimary.mute = muted;
        m_musicSourceSecondary.mute = muted;

        SaveData.SetMusicMuted(muted);
    }

    /*
    ----------------------------------------------------------------

    PLAY SFX

    ----------------------------------------------------------------
    */

    /// <summary>
    /// Plays a single flat UI SFX, retains the original AudioClipData settings
    /// </summary>
    public AudioSource PlaySFX(AudioClipData aSet, bool loop = false)
    {
        if (!IsAudioDataValid(aSet))
            return null;

        // Flat sounds ignore the position; Vector3.zero is passed only to fill the parameter.
        return PlayClipAt(aSet.Clip, Vector3.zero, aSet.Volume, loop, aSet.Radius, Space.Flat);
    }

    /// <summary>
    /// Plays a SFX from a list. Returns the audiosource of each sound.
    /// </summary>
    public List<AudioSource> PlaySFX(AudioClipDataList aSetList, bool loop = false)
    {
        if (!IsAudioDataValid(aSetList))
            return null;

        List<AudioSource> currentSources = new List<AudioSource>();
        for (int i = 0; i < aSetList.Sets.Length; i++)
        {
            currentSources.Add(PlayClipAt(aSetList.Sets[i].Clip, Vector3.zero, aSetList.Sets[i].Volume, loop, aSetList.Sets[i].Radius, Space.Flat));
        }

        return currentSources;
    }

    /// <summary>
    /// Plays a single positional SFX. The AudioSource is detached from any parent. Useful for SFX that should not move around.
    /// </summary>
    public AudioSource PlaySFX(AudioClipData aSet, Vector3 position, bool loop = false)
    {
        if (!IsAudioDataValid(aSet))
            return null;

        AudioSource aud = PlayClipAt(aSet.Clip, position, aSet.Volume, loop, aSet.Radius, Space.World);
        // The pooled source is unparented so it stays where it was placed.
        aud.transform.parent = null;

        return aud;
    }

    /// <summary>
    /// Plays a group of positional SFX. The AudioSource is detached from any parent. Useful for SFX that should not move around.
    /// </summary>
    public List<AudioSource> PlaySFX(AudioClipDataList aSetList, Vector3 position, bool loop = false)
    {
        if (!IsAudioDataValid(aSetList))
            return null;

        List<AudioSource> currentSources = new List<AudioSource>();
        for (int i = 0; i < aSetList.Sets.Length; i++)
        {
            currentSources.Add(PlayClipAt(aSetList.Sets[i].Clip, position, aSetList.Sets[i].Volume, loop, aSetList.Sets[i].Radius, Space.World));
        }

        for (int i = 0; i < currentSources.Count; i++)
        {
            currentSources[i].transform.parent = null;
        }

        return currentSources;
    }

    /// <summary>
    /// Plays a single positional SFX, parented to a child of a transform. Useful for making positional sound follow an object (i.e. OneShots, Walk/Run SFX, etc)
    /// </summary>
    public AudioSource PlaySFX(AudioClipData aSet, Transform parent, bool loop = false)
    {
        if (!IsAudioDataValid(aSet))
            return null;

        AudioSource aud = PlayClipAt(aSet.Clip, parent.position, aSet.Volume, loop, aSet.Radius, Space.World);
        // Parenting the pooled source to the caller means it is destroyed along with that parent,
        // and it is not removed from the pool when that happens.
        aud.transform.parent = parent;

        return aud;
    }

    /// <summary>
    ///  Plays a group of positional SFX. Useful for making positional sound follow an object (i.e. OneShots, Walk/Run SFX, etc)
    /// </summary>
    public List<AudioSource> PlaySFX(AudioClipDataList aSetList, Transform parent, bool loop = false)
    {
        if (!IsAudioDataValid(aSetList))
            return null;

        List<AudioSource> currentSources = new List<AudioSource>();
        for (int i = 0; i < aSetList.Sets.Length; i++)
        {
            AudioSource newSource = PlayClipAt(aSetList.Sets[i].Clip, parent.position, aSetList.Sets[i].Volume, loop, aSetList.Sets[i].Radius, Space.World);
            newSource.transform.parent = parent;
            currentSources.Add(newSource);
        }

        return currentSources;
    }

    bool IsAudioDataValid(AudioClipData data)
    {
        if (data == null || data.Clip == null)
        {
            Debug.LogError("AudioClipData is null!");
            return false;
        }

        return true;
    }

    /// <summary>
    /// The whole list is rejected if any one entry has no clip, so none of its sounds play.
    /// </summary>
    bool IsAudioDataValid(AudioClipDataList data)
    {
        for (int i = 0; i < data.Sets.Length; i++)
        {
            if (data.Sets[i].Clip == null)
            {
                Debug.LogError("AudioClipData is null!");
                return false;
            }
        }

        return true;
    }

    AudioSource PlayClipAt(AudioClip clip, Vector3 pos, float volume, bool loop, float radius, Space space)
    {
        if (clip == null)
        {
            Debug.LogError("Trying to play null audio clip!");
            return null;
        }

        AudioSource returnSource = null;

        // Search source pool for an available source
        PooledAudioSource source = null;

        // When several pooled sources are free, the loop keeps the last free one it finds, not the
        // first, because it does not break.
        for (int i = 0; i < m_aSourcePool.Count; i++)
        {
            if (!m_aSourcePool[i].InUse)
            {
                source = m_aSourcePool[i];
            }
        }

        // The pool only grows. A source made here stays in the pool for the rest of the object's
        // life, so a burst of overlapping sounds permanently raises the source count.
        if (source == null)
        {
            Debug.LogWarning("Creating new Audio Source. There are a lot of simultaneous SFX playing, consider optimizing.");
            source = CreateNewSFXSource();
        }

        if (space == Space.World)
        {
            source.ASource.clip = clip;
            source.ASource.volume = volume;
            source.ASource.loop = loop;
            source.transform.position = pos;

            source.ASource.spatialBlend = m_sfxSourceWorld.spatialBlend;
            source.ASource.dopplerLevel = m_sfxSourceWorld.dopplerLevel;
            source.ASource.spread = m_sfxSourceWorld.spread;
            source.ASource.rolloffMode = m_sfxSourceWorld.rolloffMode;
            source.ASource.minDistance = m_sfxSourceWorld.minDistance;
            // The clip's Radius becomes the audible cutoff distance. The other 3D settings are
            // copied from the m_sfxSourceWorld template, so changing that source in the inspector
            // changes every positional sound.
            source.ASource.maxDistance = radius;

            source.ASource.Play();
            // A looping sound reserves its pooled source for an infinite time, so that source is
            // not handed out again.
            if (loop)
                source.OnPlay(Mathf.Infinity);
            else
                source.OnPlay(clip.length);

            returnSource = source.ASource;
        }
        else if (space == Space.Flat)
        {
            // Flat sounds all share the one m_sfxSourceFlat source instead of the pool. A looping
            // flat sound replaces that source's clip, and every flat call returns the same source,
            // so stopping or muting it affects all flat sounds.
            returnSource = m_sfxSourceFlat;

            if (!loop)
            {
                m_sfxSourceFlat.PlayOneShot(clip, volume);
            }
            else
            {
                m_sfxSourceFlat.clip = clip;
                m_sfxSourceFlat.loop = true;
                m_sfxSourceFlat.Play();
            }
        }

        // The current SFX mute flag is applied on every play. Sources handed out after
        // SetAudioSFXMuted ran would otherwise not pick up the mute.
        if (m_mutedSFX)
        {
            returnSource.mute = true;
        }
        else
        {
            returnSource.mute = false;
        }

        return returnSource;
    }

    /*
    ----------------------------------------------------------------

    PLAY MUSIC

    ----------------------------------------------------------------
    */

    /// <summary>
    /// Plays the BG track music clip. If given an AudioClipData, sets the BG track to that clip. If not, continues playing the currently set clip.
    /// </summary>
    public void PlayMusic(AudioClipData music = null)
    {
        // When no music is given, or it has no clip, the current clip simply restarts. The volume
        // is not changed.
        if (music != null && music.Clip)
        {
            m_musicSourcePrimary.clip = music.Clip;
        }

        m_musicSourcePrimary.Play();
    }

    /// <summary>
    /// Play a specific audio clip which will interrupt the AudioManager music, during the course of the clip's playback. Can be used to give SFX a musical touch.
    /// Optionally, can play another AudioClip after the interrupting clip has fadeout, and before the music fades back in.
    /// </summary>
    public void InterruptMusicWithClip(AudioClipData data, AudioClipData newMusic = null)
    {
        StartCoroutine(InterruptMusicWithClipSequence(data, newMusic));
    }

    IEnumerator InterruptMusicWithClipSequence(AudioClipData data, AudioClipData newMusic)
    {
        m_musicSourceSecondary.clip = data.Clip;
        m_musicSourceSecondary.loop = false;
        m_musicSourceSecondary.Play();

        float origVolume = m_musicSourcePrimary.volume;
        // The primary music fades out over 0.4 s while the secondary source plays the sting to its
        // end.
        StartCoroutine(FadeAudioSourceVolume(m_musicSourcePrimary, m_musicSourcePrimary.volume, 0f, 0.4f));

        float timer = 0f;
        // Time here is counted with Time.deltaTime, so it scales with Time.timeScale. With a time
        // scale of 0 the loop never ends and the music never fades back in.
        while (timer <= data.Clip.length)
        {
            timer += Time.deltaTime;
            yield return null;
        }

        // The new music is swapped in while the primary volume is still near 0, so it fades in
        // instead of cutting in.
        if (newMusic != null && newMusic.Clip != null)
        {
            PlayMusic(newMusic);
        }

        m_musicSourceSecondary.Stop();
        // The fade returns to the volume captured before the fade-out. For example, 0.8 ramps 0 to
        // 0.8 over 1 s.
        StartCoroutine(FadeAudioSourceVolume(m_musicSourcePrimary, 0f, origVolume, 1f));
    }

    IEnumerator FadeAudioSourceVolume(AudioSource source, float from, float to, float fadeTime)
    {
        float timer = 0f;
        // timer runs from 0 to 1 as a lerp fraction, advancing by deltaTime/fadeTime. The last
        // line snaps to the target because the final step can overshoot 1. A fadeTime of 0 would
        // make the step infinite.
        while (timer <= 1f)
        {
            source.volume = Mathf.Lerp(from, to, timer);
            timer += Time.deltaTime / fadeTime;
            yield return null;
        }

        source.volume = to;
    }

    public void StopMusic()
    {
        m_musicSourcePrimary.Stop();
    }
}
