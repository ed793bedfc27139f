// Stands in for AudioClip and AudioSource: no sound, but a played clip counts as playing for its length, in real time.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.length = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        float m_playStart;
        float m_playLength;
        bool m_playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public float pitch { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float spatialBlend { get; set; }
        public float dopplerLevel { get; set; }
        public float spread { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public float minDistance { get; set; }
        public float maxDistance { get; set; }

        public AudioSource()
        {
            volume = 1f;
            pitch = 1f;
            dopplerLevel = 1f;
            minDistance = 1f;
            maxDistance = 500f;
        }

        public bool isPlaying
        {
            get
            {
                if (!m_playing || !isActiveAndEnabled) return false;
                // Pitch plays no part here, so a clip counts as playing for its length at any
                // pitch, unlike Unity, where pitch changes playback speed and so the play time.
                return loop || Time.unscaledTime - m_playStart < m_playLength;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            Begin(clip.length);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            if (!isPlaying || (!loop && clip.length > m_playLength - (Time.unscaledTime - m_playStart))) Begin(clip.length);
        }

        void Begin(float length)
        {
            m_playing = true;
            m_playStart = Time.unscaledTime;
            m_playLength = length;
        }

        public void Stop()
        {
            m_playing = false;
        }
    }
}
