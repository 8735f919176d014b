using UnityEngine;

/// <summary>
/// On each pooled effect sound object of VSAudioPlayer: hands the object back to the pool once its
/// sound has stopped.
/// </summary>
public class VSAudioHelper : MonoBehaviour
{
    AudioSource _source;

    void Awake()
    {
        _source = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (_source == null)
        {
            _source = GetComponent<AudioSource>();
        }
        if (_source != null && !_source.isPlaying)
        {
            VSAudioPlayer.Free(gameObject);
        }
    }
}
