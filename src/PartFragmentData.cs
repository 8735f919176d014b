/*
 * Keeps a count per PartFragmentType in the save file PartFragment; Load returns an empty set when
 * the file is missing.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("PartFragment")]
public class PartFragmentData : CibaXmlDictionary_PartFragmentType
{
    const string filename = "PartFragment";
    public static PartFragmentData Load()
    {
        if(!CibaXmlFile.ExistsInSavePath(filename))
        {
            return new PartFragmentData();
        }
        return CibaXmlSerialize.LoadFromSavePath<PartFragmentData>(filename);
    }

    public void Save()
    {
        CibaXmlSerialize.SaveToSavePath<PartFragmentData>(this, filename);
    }

    /// <summary>
    /// Adds to an existing count or inserts a new one; pass save false to batch several changes,
    /// then call Save once.
    /// </summary>
    public void Add(PartFragmentType sub, int count, bool save = true)
    {
        if (ContainsKey(sub))
        {
            this[sub] += count;
        }
        else
        {
            base.Add(sub, count);
        }

        if (save)
        {
            Save();
        }
    }

    /// <summary>
    /// An absent type counts as 0.
    /// </summary>
    public int Get(PartFragmentType sub)
    {
        if (ContainsKey(sub))
        {
            return this[sub];
        }

        return 0;
    }

    /// <summary>
    /// 扣除碎片，若碎片不足则返回false
    /// </summary>
	public bool Cost(PartFragmentType sub, int count, bool save = true)
    {
        // Example: with 5 held, Cost 3 leaves 2 and returns true; Cost 6 changes nothing, saves
        // nothing and returns false.
        if(ContainsKey(sub) && this[sub] >= count)
        {
            this[sub] -= count;
            if(save)
            {
                Save();
            }
            return true;
        }
        return false;
    }

}
