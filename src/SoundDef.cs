using UnityEngine;

/// <summary>
/// A sound asset for Audio.Play: the clip and the volume it plays at.
/// </summary>
[CreateAssetMenu]
public class SoundDef : ScriptableObject
{
    public AudioClip clip;
    [Range(0, 1)]
    public float volume = 1f;
}
