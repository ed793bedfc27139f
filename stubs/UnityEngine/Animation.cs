// Stands in for the legacy Animation (clips with a length, isPlaying until the clip's time has run, in scaled time) and for Animator (records triggers).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Motion : Object
    {
    }

    public sealed class AnimationClip : Motion
    {
        // Clips by name, so that a component can play a clip that the scene data would have listed on it.
        static readonly Dictionary<string, AnimationClip> s_byName = new Dictionary<string, AnimationClip>();

        public AnimationClip()
        {
            length = 0.5f;
        }

        public override string name
        {
            get { return base.name; }
            set
            {
                base.name = value;
                if (value != null && !s_byName.ContainsKey(value)) s_byName[value] = this;
            }
        }

        /// <summary>Seconds; set by the host, as the clip's curves would give it.</summary>
        public float length { get; set; }

        /// <summary>
        /// This stub's SampleAnimation does nothing, unlike Unity, which poses the given object as
        /// the clip's curves stand at that time.
        /// </summary>
        public void SampleAnimation(GameObject go, float time) { }

        internal static AnimationClip Named(string name)
        {
            AnimationClip clip;
            return name != null && s_byName.TryGetValue(name, out clip) ? clip : null;
        }
    }

    public class TrackedReference
    {
    }

    [Serializable]
    public sealed class AnimationState : TrackedReference
    {
        internal AnimationClip m_clip;
        internal bool m_playing;
        internal float m_startTime;
        float m_speed = 1f;

        public string name { get { return m_clip.name; } }
        public AnimationClip clip { get { return m_clip; } }
        public float length { get { return m_clip.length; } }

        public float speed
        {
            get { return m_speed; }
            set
            {
                float t = time;
                m_speed = value;
                time = t;
            }
        }

        public float time
        {
            get { return m_playing ? (Time.time - m_startTime) * m_speed : 0f; }
            set { m_startTime = Time.time - (m_speed != 0 ? value / m_speed : 0f); }
        }

        internal bool IsRunning
        {
            // This stub has no wrap mode, so every state stops counting as running once its time
            // reaches the clip's length, unlike Unity, where a looping clip keeps playing.
            get { return m_playing && (m_speed == 0 || time < length); }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        List<AnimationState> m_states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            if (State(newName) == null) m_states.Add(new AnimationState { m_clip = clip });
        }

        AnimationState State(string name)
        {
            foreach (AnimationState s in m_states)
            {
                if (s.name == name) return s;
            }
            AnimationClip known = name == (clip != null ? clip.name : null) ? clip : AnimationClip.Named(name);
            if (known == null) return null;
            AnimationState added = new AnimationState { m_clip = known };
            m_states.Add(added);
            return added;
        }

        public AnimationState this[string name] { get { return State(name); } }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = State(name);
            return s != null ? s.clip : null;
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                foreach (AnimationState s in m_states)
                {
                    if (s.IsRunning) return true;
                }
                return false;
            }
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = State(name);
            return isActiveAndEnabled && s != null && s.IsRunning;
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        public bool Play(string animation)
        {
            AnimationState s = State(animation);
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in m_states) other.m_playing = false;
            s.m_playing = true;
            s.m_startTime = Time.time;
            return true;
        }

        /// <summary>
        /// This stub plays the new state at once and ignores fadeLength, unlike Unity, which blends
        /// into it over that many seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength)
        {
            Play(animation);
        }

        public void Stop()
        {
            foreach (AnimationState s in m_states) s.m_playing = false;
        }

        public void Sample() { }

        public IEnumerator GetEnumerator()
        {
            return m_states.ToArray().GetEnumerator();
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>Every trigger set, in order.</summary>
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            // This stub only records the trigger's name, unlike Unity, which sets the trigger
            // parameter that the controller's transitions read.
            triggers.Add(name);
        }
    }
}
