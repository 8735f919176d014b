/*
 * Loads part definition XML files from five folders into one table keyed by asset name. Init also
 * builds weighted pickers of part names, grouped by type, by sub, by fragment type and overall.
 * Each accessor finds a part's document by name and reads an element or attribute by XPath. For an
 * unknown name it returns null, 0, an empty string or an Error or default enum value. Init must
 * run before any accessor; it has no early return and rebuilds every table on each call.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;

using Ciba.VirusSurvival;

public class PartDefine {

	/// <summary>
	/// These are folders under Data/Define/Part. Part names must be unique across all of them,
	/// because m_Dict is keyed by asset name alone.
	/// </summary>
	static string[] partPaths = new string[]{
		"Armor",
		"Module",
		"MainFrame",
		"Weapon",
		"ShieldGen"
	};

    static Dictionary<string, XmlDocument> m_Dict;

	static XmlDocument m_CommonDoc;

	/// <summary>
	/// Each picker holds asset names with their weights, grouped by the key read from the part's
	/// root element.
	/// </summary>
	public static Dictionary<PartType, CibaWeightEvent<string>> weTypeRandom;
	public static Dictionary<PartSub, CibaWeightEvent<string>> weSubRandom;
	public static Dictionary<PartFragmentType, CibaWeightEvent<string>> weFragmentRandom;
	public static CibaWeightEvent<string> weAll;

    public static void Init()
    {
        m_Dict = new Dictionary<string, XmlDocument>();

		weTypeRandom = new Dictionary<PartType, CibaWeightEvent<string>>();
		weSubRandom = new Dictionary<PartSub, CibaWeightEvent<string>>();
		weFragmentRandom = new Dictionary<PartFragmentType, CibaWeightEvent<string>>();
		weAll = new CibaWeightEvent<string>();

		for (int i = 0; i < partPaths.Length; ++i)
		{
			string path = "Data/Define/Part/" + partPaths[i];
			TextAsset[] assetList = Resources.LoadAll<TextAsset> (path);
			foreach (TextAsset asset in assetList) {
				try
				{
					XmlDocument xd = new XmlDocument();
					MemoryStream stream = new MemoryStream(asset.bytes);
					xd.Load(stream);
					// The document is added before its weight is read, so a duplicate name throws
					// into the catch and the later file gets neither a table entry nor picker
					// entries.
					m_Dict.Add(asset.name, xd);

					XmlElement xePart = xd.SelectSingleNode("/Part") as XmlElement;
					// A missing weight counts as 1.0, so a part is left out of random draws only
					// by an explicit weight such as 0.
					float weight = VSUtils.ReadAttrFloat(xePart, "weight", 1.0f);
					PartType type = VSUtils.ReadAttrEnum(xePart, "type", PartType.MainFrame);
					PartSub sub = VSUtils.ReadAttrEnum(xePart, "sub", PartSub._Error);
					PartFragmentType fragType = PartFragmentTypeHelper.SubToFragmentType(sub);
					// For example, weight="0" or type="Error" keeps the part available through the
					// accessors but out of every picker.
					if (weight > 0.00001f && type != PartType.Error)
					{
						CibaWeightEvent<string> we;
						if (!weTypeRandom.TryGetValue(type, out we))
						{
							we = new CibaWeightEvent<string>();
							weTypeRandom.Add(type, we);
						}
						// The same name and weight go into four pickers, so a part can be drawn by
						// type, by sub, by fragment type or from all parts.
						we.AddEvent(asset.name, weight);

						if (!weSubRandom.TryGetValue(sub, out we))
						{
							we = new CibaWeightEvent<string>();
							weSubRandom.Add(sub, we);
						}
						we.AddEvent(asset.name, weight);

						if (!weFragmentRandom.TryGetValue(fragType, out we))
						{
							we = new CibaWeightEvent<string>();
							weFragmentRandom.Add(fragType, we);
						}
						we.AddEvent(asset.name, weight);

						weAll.AddEvent(asset.name, weight);
					}
				}
				catch (System.Exception e)
				{
					// An exception after Add leaves the document in m_Dict, with only the pickers
					// filled before the failure.
					Debug.LogError("Load "+asset.name+" failed"+e.Message);
				}
			}
		}

		// The common document is outside the five folders and is not in m_Dict;
		// GetDefaultAppliabeChar reads it.
		m_CommonDoc = CibaXmlLoad.LoadFromAsset("Data/Define/Part/PartCommon");
    }

	public static bool Exists(string name)
	{
		return m_Dict.ContainsKey(name);
	}

	public static XmlElement GetInfo(string partName)
	{
		string xpath = "/Part/Info";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			return xd.SelectSingleNode(xpath) as XmlElement;
		}
		return null;
	}

	public static string GetIcon(string partName)
	{
		string xpath = "/Part";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			return VSUtils.ReadAttrStr(xe, "icon", string.Empty);
		}
		return string.Empty;
	}

	/// <summary>
	/// A known part without a type attribute gives MainFrame, while an unknown name gives Error, so
	/// callers can tell the two apart.
	/// </summary>
	public static PartType GetType(string partName)
	{
		string xpath = "/Part";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			return VSUtils.ReadAttrEnum<PartType>(xe, "type", PartType.MainFrame);
		}
		return PartType.Error;
	}

	public static PartSub GetSub(string partName)
	{
		string xpath = "/Part";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			return VSUtils.ReadAttrEnum<PartSub>(xe, "sub", PartSub._Error);
		}
		return PartSub._Error;
	}

	/// <summary>
	/// The category attribute is parsed as a PartSub, the same enum as sub.
	/// </summary>
	public static PartSub GetCategory(string partName)
	{
		string xpath = "/Part";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			return VSUtils.ReadAttrEnum<PartSub>(xe, "category", PartSub._Error);
		}
		return PartSub._Error;
	}

	/// <summary>
	/// Reads type and sub with one dictionary lookup, using the same fallbacks as GetType and
	/// GetSub.
	/// </summary>
	public static void GetPartTypeInfo(string partName, out PartType type, out PartSub sub)
	{
		string xpath = "/Part";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			type = VSUtils.ReadAttrEnum<PartType>(xe, "type", PartType.MainFrame);
			sub = VSUtils.ReadAttrEnum<PartSub>(xe, "sub", PartSub._Error);
		}
		else
		{
			type = PartType.Error;
			sub = PartSub._Error;
		}
	}

	/// <summary>
	/// pathSize is read from the Info element and is 0 when the part or the attribute is missing.
	/// </summary>
	public static float GetMainFramePathSize(string partName)
	{
		string xpath = "/Part/Info";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			return VSUtils.ReadAttrFloat(xe, "pathSize", 0f);
		}
		return 0f;
	}

	public static DefenceType GetDefenceType(string partName)
	{
		string xpath = "/Part/Info";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			return VSUtils.ReadAttrEnum<DefenceType>(xe, "defenceType", DefenceType.Light);
		}
		return DefenceType.Light;
	}

	public static DamageType GetDamageType(string partName)
	{
		string xpath = "/Part/Info";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			return VSUtils.ReadAttrEnum(xe, "damageType", DamageType.Normal);
		}
		return DamageType.Normal;
	}

	public static XmlElement GetEngineInfo(string partName)
	{
		string xpath = "/Part/Info/Engine";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			return xd.SelectSingleNode(xpath) as XmlElement;
		}
		return null;
	}

	public static XmlElement GetBaseAttrInfo(string partName)
	{
		string xpath = "/Part/Info/BaseAttr";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			return xd.SelectSingleNode(xpath) as XmlElement;
		}
		return null;
	}

	public static XmlElement GetAppliabeChar(string partName)
	{
		string xpath = "/Part/AppliabeChar";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			return xd.SelectSingleNode(xpath) as XmlElement;
		}
		return null;
	}

	/// <summary>
	/// The element name comes from the enum name; for example, PartType.MainFrame selects
	/// /PartCommon/DefaultAppliabeChar/MainFrame. The result is null when no such element exists.
	/// </summary>
	public static XmlElement GetDefaultAppliabeChar(PartType partType)
	{
		string xpath = "/PartCommon/DefaultAppliabeChar/" + partType.ToString();
		return m_CommonDoc.SelectSingleNode(xpath) as XmlElement;
	}

	public static XmlElement GetLevelUpAdd(string partName)
	{
		string xpath = "/Part/Info/LevelUpAdd";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			return xd.SelectSingleNode(xpath) as XmlElement;
		}
		return null;
	}

	public static XmlElement GetStarUpAdd(string partName)
	{
		string xpath = "/Part/Info/StarUpAdd";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			return xd.SelectSingleNode(xpath) as XmlElement;
		}
		return null;
	}

	/// <summary>
	/// These value readers take the value attribute of the named Info child, and 0 stands for both
	/// an unknown part and a missing attribute.
	/// </summary>
	public static int GetBaseValue(string partName)
	{
		string xpath = "/Part/Info/BaseValue";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			return VSUtils.ReadAttrInt(xe, "value", 0);
		}
		return 0;
	}

	public static int GetPowerCost(string partName)
	{
		string xpath = "/Part/Info/PowerCost";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			return VSUtils.ReadAttrInt(xe, "value", 0);
		}
		return 0;
	}

	/// <summary>
	/// Both gain percentages are floats read the same way as the integer values above, with 0 as
	/// the fallback.
	/// </summary>
	public static float GetStarCharGainPercent(string partName)
	{
		string xpath = "/Part/Info/StarUpCharGainPercent";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			return VSUtils.ReadAttrFloat(xe, "value", 0f);
		}
		return 0f;
	}

	public static float GetLevelCharGainPercent(string partName)
	{
		string xpath = "/Part/Info/LevelUpCharGainPercent";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			XmlElement xe = xd.SelectSingleNode(xpath) as XmlElement;
			return VSUtils.ReadAttrFloat(xe, "value", 0f);
		}
		return 0f;
	}

	/// <summary>
	/// Returns the root element, which PartDesignDefine uses to read a design's part type and sub.
	/// </summary>
	public static XmlElement GetPartNode(string partName)
	{
		string xpath = "/Part";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			return xd.SelectSingleNode(xpath) as XmlElement;
		}
		return null;
	}

	public static XmlElement GetSkillNode(string partName)
	{
		string xpath = "/Part/Info/Skills";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			return xd.SelectSingleNode(xpath) as XmlElement;
		}
		return null;
	}

	public static XmlElement GetCharacteristicNode(string partName)
	{
		string xpath = "/Part/Info/Characteristics";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			return xd.SelectSingleNode(xpath) as XmlElement;
		}
		return null;
	}

	/// <summary>
	/// Drop sits directly under Part, not under Info like most of the other nodes.
	/// </summary>
	public static XmlElement GetDropNode(string partName)
	{
		string xpath = "/Part/Drop";
		XmlDocument xd;
		if (m_Dict.TryGetValue(partName, out xd))
		{
			return xd.SelectSingleNode(xpath) as XmlElement;
		}
		return null;
	}

}
