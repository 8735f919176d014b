using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sounds of an enum, one a name: the clip Resources "&lt;dir&gt;/&lt;enum name&gt;", at full volume.
/// </summary>
public class CibaAudioClipManager
{
    // The last list made for each enum, for players that know only the enum.
    static Dictionary<Type, CibaAudioClipManager> _byEnum = new Dictionary<Type, CibaAudioClipManager>();

    Dictionary<string, CibaAudioClip> _clips = new Dictionary<string, CibaAudioClip>();

    public static CibaAudioClipManager CreateListManager(string resourcesDir, Type enumType)
    {
        CibaAudioClipManager mgr = new CibaAudioClipManager();
        foreach (string name in Enum.GetNames(enumType))
        {
            AudioClip clip = Resources.Load<AudioClip>(resourcesDir + "/" + name);
            if (clip == null)
                Debug.LogError("CibaAudioClipManager: no clip " + resourcesDir + "/" + name);
            mgr._clips[name] = new CibaAudioClip(clip, 1f);
        }
        _byEnum[enumType] = mgr;
        return mgr;
    }

    /// <summary>
    /// Null when no list was made for the enum.
    /// </summary>
    public static CibaAudioClipManager Find(Type enumType)
    {
        CibaAudioClipManager mgr;
        _byEnum.TryGetValue(enumType, out mgr);
        return mgr;
    }

    public CibaAudioClip GetClip(Enum id)
    {
        CibaAudioClip clip;
        _clips.TryGetValue(id.ToString(), out clip);
        return clip;
    }
}
