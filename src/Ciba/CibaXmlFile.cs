using System.IO;
using UnityEngine;

/// <summary>
/// Files in the save path (Application.persistentDataPath). A file is "&lt;name&gt;.xml" in clear text,
/// or "&lt;name&gt;.d" when encryption is on: the same UTF-8 XML with every even-indexed byte moved
/// up by 1 and every odd-indexed byte up by 15 (wrapping). DataUtils writes and reads the same format.
/// </summary>
public static class CibaXmlFile
{
    /// <summary>
    /// On in the shipped game; DataUtils reads it once when it first loads.
    /// </summary>
    public static bool encryption = true;

    public static string fileExt
    {
        get { return encryption ? ".d" : ".xml"; }
    }

    public static string GetSaveFullPath(string name)
    {
        return Application.persistentDataPath + "/" + name + fileExt;
    }

    public static bool ExistsInSavePath(string name)
    {
        return File.Exists(GetSaveFullPath(name));
    }

    public static bool ExistsDirInSavePath(string dir)
    {
        return Directory.Exists(Application.persistentDataPath + "/" + dir);
    }

    /// <summary>
    /// Names (without extension) of the save files of the current format in the folder.
    /// </summary>
    public static string[] GetFileNameInSavePath(string dir)
    {
        string[] files = Directory.GetFiles(Application.persistentDataPath + "/" + dir, "*" + fileExt);
        for (int i = 0; i < files.Length; i++)
        {
            files[i] = Path.GetFileNameWithoutExtension(files[i]);
        }
        return files;
    }

    /// <summary>
    /// The clear bytes of a save file; null when it does not exist.
    /// </summary>
    public static byte[] ReadFromSavePath(string name)
    {
        string path = GetSaveFullPath(name);
        if (!File.Exists(path))
        {
            return null;
        }
        byte[] bytes = File.ReadAllBytes(path);
        if (encryption)
        {
            for (int i = 0; i < bytes.Length; ++i)
            {
                if (i % 2 == 0)
                {
                    bytes[i]--;
                }
                else
                {
                    bytes[i] -= 15;
                }
            }
        }
        return bytes;
    }

    /// <summary>
    /// Writes clear bytes to a save file, scrambling them when encryption is on. The bytes are changed in place.
    /// </summary>
    public static void WriteToSavePath(string name, byte[] bytes)
    {
        if (encryption)
        {
            for (int i = 0; i < bytes.Length; ++i)
            {
                if (i % 2 == 0)
                {
                    bytes[i]++;
                }
                else
                {
                    bytes[i] += 15;
                }
            }
        }
        File.WriteAllBytes(GetSaveFullPath(name), bytes);
    }
}
