// Stand-in for UnityEngine's AudioSource and SkinnedMeshRenderer: plain components (no sound, no mesh).
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        internal AudioClip clip;
        internal float volume = 1f;
        internal bool loop, mute, isPlaying;
    }

    public class SkinnedMeshRenderer : Component
    {
        internal bool enabled = true;
    }
}
