/*
 * Loads PartDesign defines once from five folders, clamps their part levels and stars, and builds
 * weighted pickers of design names. The pickers mirror PartDefine's pickers but use each design's
 * own weight. Type and sub come from PartDefine's document for partData.name, so PartDefine.Init
 * must have run first. Random draws a design name that Get and PartDesign.Create accept.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

using Ciba.VirusSurvival;

public class PartDesignDefine {
	
	/// <summary>
	/// These are the same folder names as in PartDefine, read here under Data/Define/PartDesign.
	/// </summary>
	static string[] partPaths = new string[]{
		"Armor",
		"Module",
		"MainFrame",
		"Weapon",
		"ShieldGen"
	};

    /// <summary>
    /// _dict stays null until Init and also serves as the flag that the defines have been loaded.
    /// </summary>
    static Dictionary<string, PartDesign> _dict;

	public static Dictionary<PartType, CibaWeightEvent<string>> weTypeRandom;
	public static Dictionary<PartSub, CibaWeightEvent<string>> weSubRandom;
	public static Dictionary<PartFragmentType, CibaWeightEvent<string>> weFragmentRandom;
	public static CibaWeightEvent<string> weAll;

    public static void Init()
    {
        if (_dict != null)
        {
            return;
        }
        _dict = new Dictionary<string, PartDesign>();

		weTypeRandom = new Dictionary<PartType, CibaWeightEvent<string>>();
		weSubRandom = new Dictionary<PartSub, CibaWeightEvent<string>>();
		weFragmentRandom = new Dictionary<PartFragmentType, CibaWeightEvent<string>>();
		weAll = new CibaWeightEvent<string>();

        for (int i = 0; i < partPaths.Length; ++i)
        {
            string path = "Data/Define/PartDesign/" + partPaths[i];
            // The callback runs once for each deserialized asset, and name is the asset name,
            // which is the key in _dict.
            CibaXmlSerialize.LoadAllFromAsset<PartDesign>(path, delegate(string name, PartDesign info)
            {
                // Out-of-range data is clamped; for example, level 0 becomes 1 and star -2 becomes
                // 0.
                if (info.partData.level < 1)
                {
                    info.partData.level = 1;
                }
                if (info.partData.star < 0)
                {
                    info.partData.star = 0;
                }
                // A special design may leave the part name empty and take the asset name. A
                // non-special design with no name is logged, then gets the same fallback.
                if (info.isSpecial)
                {
                    if (info.partData.name == null || info.partData.name == string.Empty)
                    {
                        info.partData.name = name;
                    }
                }
                else
                {
                    if (info.partData.name == null || info.partData.name == string.Empty)
                    {
                        Debug.LogError("["+name+"] is a template but with no name");
                        info.partData.name = name;
                    }
                }

                try {
                    // Add comes first, so a duplicate design name throws into the catch and skips
                    // the pickers; the first design loaded keeps the name.
                    _dict.Add(name, info);

                    // The part node is looked up by the part name, not the design name, so a
                    // design can use a name different from the part it builds.
                    XmlElement xePart = PartDefine.GetPartNode(info.partData.name);
					// The weight comes from the design, not from the part file. A design with no
					// weight attribute keeps the field's default of 0 and stays out of every
					// picker.
					float weight = info.weight;
					PartType type = VSUtils.ReadAttrEnum(xePart, "type", PartType.MainFrame);
					PartSub sub = VSUtils.ReadAttrEnum(xePart, "sub", PartSub._Error);
					PartFragmentType fragType = PartFragmentTypeHelper.SubToFragmentType(sub);
                    if (weight > 0.00001f && type != PartType.Error)
                    {
                        CibaWeightEvent<string> we;
                        if (!weTypeRandom.TryGetValue(type, out we))
                        {
                            we = new CibaWeightEvent<string>();
                            weTypeRandom.Add(type, we);
                        }
                        // The pickers hold design names, not part names, so their results go to
                        // Get rather than PartDefine.
                        we.AddEvent(name, weight);

                        if (!weSubRandom.TryGetValue(sub, out we))
                        {
                            we = new CibaWeightEvent<string>();
                            weSubRandom.Add(sub, we);
                        }
                        we.AddEvent(name, weight);

                        if (!weFragmentRandom.TryGetValue(fragType, out we))
                        {
                            we = new CibaWeightEvent<string>();
                            weFragmentRandom.Add(fragType, we);
                        }
                        we.AddEvent(name, weight);

                        weAll.AddEvent(name, weight);
                    }
                }
                catch (System.Exception)
                {
                    Debug.LogError("SpecialPartDesign/" + name + " has some error");
                }
            });
        }
    }

    public static PartDesign Get(string name)
    {
        PartDesign info = null;
        // An unknown name is logged and returns null; callers such as CreatePartData check for
        // that.
        if (_dict.TryGetValue(name, out info))
        {
            return info;
        }
        Debug.LogError("Get info fail: " + name);
        return null;
    }

	public static string Random()
	{
		// Draws from weAll, which holds each design whose weight is above 0.00001 and whose part
		// type is not Error.
		return weAll.Get();
	}

}
