using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a sound for each UI button signal, through the AudioSource of its own object (an instance of the given
/// prefab, kept across scenes). The sounds are those of the enum's clip list (CibaAudioClipManager).
/// </summary>
public class CibaUISoundPlayer : MonoBehaviour
{
    static CibaUISoundPlayer _instance;

    Type _enumType;
    AudioSource _audioSource;
    Dictionary<ButtonSignalType, Enum> _sounds = new Dictionary<ButtonSignalType, Enum>();

    /// <summary>
    /// Made once; later calls return the same player.
    /// </summary>
    public static CibaUISoundPlayer Init(Type enumType, string resourcePrefab)
    {
        if (_instance == null)
        {
            GameObject go = null;
            GameObject prefab = Resources.Load<GameObject>(resourcePrefab);
            if (prefab != null)
                go = Instantiate(prefab);
            else
                go = new GameObject();
            go.name = "CibaUISoundPlayer";
            DontDestroyOnLoad(go);
            _instance = go.GetComponent<CibaUISoundPlayer>();
            if (_instance == null)
                _instance = go.AddComponent<CibaUISoundPlayer>();
            _instance._audioSource = go.GetComponent<AudioSource>();
            if (_instance._audioSource == null)
                _instance._audioSource = go.AddComponent<AudioSource>();
            _instance._audioSource.playOnAwake = false;
        }
        _instance._enumType = enumType;
        return _instance;
    }

    public CibaUISoundPlayer SetUISound(ButtonSignalType signal, Enum sound)
    {
        _sounds[signal] = sound;
        return this;
    }

    /// <summary>
    /// Plays the sound set for the signal, if any.
    /// </summary>
    public static void Play(ButtonSignalType signal)
    {
        if (_instance == null)
            return;
        Enum sound;
        if (!_instance._sounds.TryGetValue(signal, out sound))
            return;
        CibaAudioClipManager clips = CibaAudioClipManager.Find(_instance._enumType);
        if (clips == null)
            return;
        CibaAudioClip clip = clips.GetClip(sound);
        if (clip != null && clip.clip != null)
            _instance._audioSource.PlayOneShot(clip.clip, clip.volume);
    }

    void OnDestroy()
    {
        if (_instance == this)
            _instance = null;
    }
}
