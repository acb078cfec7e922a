// Stand-in for UnityEngine's Animation, AnimationClip and Animator: they remember what was played; nothing moves.
using System;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        [SerializeField] internal float m_Length = 1f;
        public AnimationClip() { }
        public float length => m_Length;
    }

    public sealed class Animation : Behaviour
    {
        [SerializeField] AnimationClip m_Clip;
        [NonSerialized] internal bool isPlaying;
        [NonSerialized] internal string playing;

        // When no clip was set, a blank one (length 1), as the prefab's default clip would be.
        public AnimationClip clip
        {
            get { if (m_Clip == null) m_Clip = new AnimationClip { name = name }; return m_Clip; }
            set => m_Clip = value;
        }

        public bool Play() { playing = clip.name; isPlaying = true; return true; }
        public bool Play(string animation) { playing = animation; isPlaying = true; return true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class Animator : Behaviour
    {
        [NonSerialized] internal string state;
        public void Play(string stateName) { state = stateName; }
    }
}
