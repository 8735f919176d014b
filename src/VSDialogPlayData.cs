/*
 * Records played dialog stages and stories as strings in one saved list, with stages stored as
 * name-condition and stories as Story-name.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Xml.Serialization.XmlRootAttribute("VSDialogPlay")]
public class VSDialogPlayData
{
    public const string filename = "VSDialogPlay";
    //记录某个Stage-条件播放过了
    [System.Xml.Serialization.XmlElement("Play")]
    public List<string> play = new List<string>();

    public VSDialogPlayData()
    {
    }

    public void Save()
    {
        DataUtils.SaveDataToSave<VSDialogPlayData>(this,filename);
    }

    public bool IsPlayed(VSDialogStage stage)
    {
        string thisKey = stage.name + "-" + stage.condition.ToString();
        if(play.Contains(thisKey))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Repeatable stages are never recorded, so IsPlayed stays false for them. The file is saved on
    /// every call, even when the key was already present.
    /// </summary>
    public void AddPlay(VSDialogStage stage)
    {
        if (!stage.oneTimeOnly)
        {
            return;
        }
        string thisKey = stage.name + "-" + stage.condition.ToString();
        if (!play.Contains(thisKey))
        {
            play.Add(thisKey);
        }
        Save();
    }

    public bool IsStoryPlayed(string storyName)
    {
        string thisKey = "Story-" + storyName;
        if (play.Contains(thisKey))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as AddPlay but for a story key, with no one-time check.
    /// </summary>
    public void AddStoryPlay(string storyName)
    {
        string thisKey = "Story-" + storyName;
        if (!play.Contains(thisKey))
        {
            play.Add(thisKey);
        }
        Save();
    }
}
