using UnityEngine;

/// <summary>
/// Plays SoundDefs: one-shot effects on this object's AudioSource, looping sounds (such as the
/// restaurant ambience) each on an AudioSource of their own, and positioned sounds in the world.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Audio : Singleton<Audio>
{
    AudioSource source;

    protected override void Awake()
    {
        base.Awake();
        source = GetComponent<AudioSource>();
    }

    public void Play(SoundDef sound)
    {
        Play(sound, false);
    }

    /// <summary>
    /// A looping sound keeps playing until this object is destroyed with its scene.
    /// </summary>
    public void Play(SoundDef sound, bool loop)
    {
        if (loop)
        {
            AudioSource loopSource = gameObject.AddComponent<AudioSource>();
            loopSource.clip = sound.clip;
            loopSource.volume = sound.volume;
            loopSource.loop = true;
            loopSource.Play();
        }
        else
        {
            source.PlayOneShot(sound.clip, sound.volume);
        }
    }

    public void Play(SoundDef sound, Vector3 position)
    {
        AudioSource.PlayClipAtPoint(sound.clip, position, sound.volume);
    }
}
