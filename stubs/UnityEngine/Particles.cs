// Stand-in for UnityEngine.ParticleSystem (the Unity engine is not available here).
// It remembers whether it is playing; no particles are made.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>Plays this system and the ones on its children.</summary>
        public void Play()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
                system.isPlaying = true;
        }

        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            if (!withChildren) {
                isPlaying = false;
                return;
            }
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
                system.isPlaying = false;
        }
    }
}
