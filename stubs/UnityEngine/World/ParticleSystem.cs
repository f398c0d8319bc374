// Stand-in for Unity's UnityEngine.ParticleSystem (keeps its playing flag), not the real engine.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }
}
