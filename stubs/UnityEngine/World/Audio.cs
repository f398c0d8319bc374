// Stand-in for Unity's UnityEngine.AudioClip and AudioSource (no sound, nothing kept), not the real engine.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { }
    }
}
