// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (the Unity engine is not available here).
// No sound is played: a source stores its settings, the listener its volume.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }

        public void Play() { }

        public void PlayOneShot(AudioClip clip, float volumeScale) { }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public sealed class AudioListener : Behaviour
    {
        /// <summary>The master volume; stored only.</summary>
        public static float volume { get; set; } = 1;
    }
}
