using UnityEngine;

/// <summary>
/// Library-wide state: the game's pause flag and the folder that holds the saves.
/// </summary>
public static class CibaGlobal
{
    public static bool pause { get; set; }

    public static string savePath
    {
        get { return Application.persistentDataPath; }
    }
}
