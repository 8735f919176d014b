/*
 * Describes one faction as read from XML, with colors stored as hex strings and exposed as Color
 * properties. Load builds a dictionary of every faction found in the asset folder
 * Data/Init/Faction, keyed by each entry's name parsed as an int. Save writes a single faction to
 * the save folder.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;

[XmlRoot("Faction")]
public class FactionData
{
    [XmlElement("Name")]
    public string name;

    /// <summary>
    /// Not serialized; Load sets it from the entry name, so a freshly deserialized instance holds 0
    /// until then.
    /// </summary>
    [XmlIgnore]
    public int faction;

    [XmlElement("CapitalPlanetId")]
    public ulong capitalPlanetId;

    [XmlElement("MainColor")]
    public string mainColorStr;

    [XmlElement("DefaultPartLooks")]
    public int defaultPartLooks;

    [XmlElement("Style")]
    public Style style;
    public void Save()
    {
        DataUtils.SaveDataToSave<FactionData>(this, "Faction/" + faction);
    }
    public static Dictionary<int, FactionData> Load()
    {
        Dictionary<int, FactionData> factions = new Dictionary<int, FactionData>();
        // Ensures the save-side Faction folder exists so a later Save can write into it.
        Directory.CreateDirectory(Common.GetSavePath() + "/Faction");

        factions.Clear();
        string path = "Data/Init/Faction";       
        CibaXmlSerialize.LoadAllFromAsset<FactionData>(path, (n, d)=>
        {
            // A name that is not an integer throws FormatException, and a repeated faction number
            // makes Add throw.
            d.faction = int.Parse(n);
            factions.Add(d.faction, d);
        });

        return factions;
    }

	/// <summary>
	/// Each color property converts its string on every read; nothing is cached.
	/// </summary>
	[XmlIgnore]
	public Color mainColor 
	{ 
		get {
			return VSUtils.HexStrToColor(mainColorStr);
        }
    }

    [XmlElement("HighlightColor")]
    public string highlightColorStr;

    [XmlIgnore]
    public Color highlightColor
    {
        get
        {
            return VSUtils.HexStrToColor(highlightColorStr);
        }
    }

    [XmlElement("LightColor")]
    public string lightColorStr;

    [XmlIgnore]
    public Color lightColor
    {
        get
        {
            return VSUtils.HexStrToColor(lightColorStr);
        }
    }

    [XmlElement("SecondColor")]
    public string secondColorStr;

    [XmlIgnore]
    public Color secondColor
    {
        get
        {
            return VSUtils.HexStrToColor(secondColorStr);
        }
    }

    [XmlElement("FocusColor")]
    public string focusColorStr;

    [XmlIgnore]
    public Color focusColor
    {
        get
        {
            return VSUtils.HexStrToColor(focusColorStr);
        }
    }

    [XmlElement("FocusHighlightColor")]
    public string focusHighlightColorStr;

    [XmlIgnore]
    public Color focusHighlightColor
    {
        get { return VSUtils.HexStrToColor(focusHighlightColorStr); }
    }

    [XmlElement("FocusLightColor")]
    public string focusLightColorStr;

    [XmlIgnore]
    public Color focusLightColor
    {
        get { return VSUtils.HexStrToColor(focusLightColorStr); }
    }


   
}
