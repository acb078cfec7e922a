// Stand-in for UnityEngine's AudioSource and SkinnedMeshRenderer: plain components (no sound, no mesh).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        internal bool isPlaying;
        internal int oneShotCount;

        public void Play() => isPlaying = true;

        /// <summary>
        /// Only counts the call; Unity plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip clip) => oneShotCount++;
    }

    public class SkinnedMeshRenderer : Component
    {
        internal bool enabled = true;
    }
}
