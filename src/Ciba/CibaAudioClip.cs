using UnityEngine;

/// <summary>
/// A sound and the volume it plays at.
/// </summary>
public class CibaAudioClip
{
    public AudioClip clip;
    public float volume = 1f;

    public CibaAudioClip(AudioClip clip, float volume)
    {
        this.clip = clip;
        this.volume = volume;
    }
}
