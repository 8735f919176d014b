/*
 * Maps model names to display styles (model, color, scale, skin) for each Style, read from XML
 * assets. Init fills one table for Human, one for Alien and one for Default. GetModel looks in the
 * table for the style, then in Default. It then falls back to a bare ModelStyle built from
 * InfoModel.GetIfHas, and caches that in Default. Init must run before GetModel.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Globalization;

public class ModelStyle
{
	public InfoModel infoModel;
	/// <summary>
	/// These defaults stay in place when the XML element has no color, scale or skin attribute.
	/// </summary>
	public Color color = new Color(0f, 0f, 0f, 0f);
	public float scale = 1f;
	public string skin = string.Empty;
}

public class DefineModelStyle {

	/// <summary>
	/// Indexed by (int)style, where 0 is Human and 1 is Alien. A Style whose int value is outside
	/// 0..1 throws IndexOutOfRangeException.
	/// </summary>
	static Dictionary<string, ModelStyle>[] m_Dict = null;
	static Dictionary<string, ModelStyle> m_DictDefault;

	public static ModelStyle GetModel(Style style, string name)
	{
		ModelStyle ret = null;
		if (m_Dict[(int)style].TryGetValue(name, out ret))
		{
			return ret;
		}
		if (m_DictDefault.TryGetValue(name, out ret))
		{
			return ret;
		}
		// The fallback is built and cached even when infoModel is null, so the error is logged
		// only on the first lookup of each name.
		InfoModel infoModel = InfoModel.GetIfHas(name);
		if (infoModel == null)
		{
			Debug.LogError(string.Format("<{0}><{1}> modelStyle no found", style.ToString(), name));
		}

		ModelStyle ms = new ModelStyle();
		ms.infoModel = infoModel;
		// Later lookups of this name return the cached instance from m_DictDefault, whatever the
		// style.
		m_DictDefault.Add(name, ms);

		return ms;
	}

    public static void Init()
    {
		// The dictionaries are created only on the first call, and later calls add into the same
		// dictionaries.
		if (m_Dict == null)
		{
			m_Dict = new Dictionary<string, ModelStyle>[2];
			m_Dict[0] = new Dictionary<string, ModelStyle>();
			m_Dict[1] = new Dictionary<string, ModelStyle>();
			m_DictDefault = new Dictionary<string, ModelStyle>();
		}

		string path = "Data/Define/ModelStyle";
		Dictionary<string, XmlDocument> xmlDict = CibaXmlLoad.LoadAllFromAsset(path);
		foreach (KeyValuePair<string, XmlDocument> kvp in xmlDict)
		{
			Dictionary<string, ModelStyle> mDict = null;
			switch (kvp.Key)
			{
			case "Default":
				mDict = m_DictDefault;
				break;
			case "Human":
				mDict = m_Dict[0];
				break;
			case "Alien":
				mDict = m_Dict[1];
				break;
			// Files named other than Default, Human or Alien leave mDict null and are skipped.
			default:
				break;
			}
			if (mDict == null)
			{
				continue;
			}
			XmlElement xeRoot = kvp.Value.SelectSingleNode("/ModelStyle") as XmlElement;
			foreach (XmlElement xe in xeRoot.ChildNodes)
			{
				// Each child's source attribute is its lookup key, and model names the InfoModel
				// to use.
				string source = xe.GetAttribute("source");
				InfoModel infoModel = InfoModel.Get(xe.GetAttribute("model"));
				if (infoModel != null)
				{
					ModelStyle modelStyle = new ModelStyle();
					modelStyle.infoModel = infoModel;
					if (xe.HasAttribute("scale"))
					{
						// float.Parse uses the invariant culture, so the data uses a dot as the
						// decimal separator.
						modelStyle.scale = float.Parse(xe.GetAttribute("scale"), CultureInfo.InvariantCulture);
					}
					if (xe.HasAttribute("skin"))
					{
						modelStyle.skin = xe.GetAttribute("skin");
					}
					if (xe.HasAttribute("color"))
					{
						modelStyle.color = CibaColor.HexStrToColor(xe.GetAttribute("color"));
					}
					// Add throws if the same source appears twice in one table.
					mDict.Add(source, modelStyle);
				}
				else
				{
					Debug.LogError(string.Format("ModelStyle <{0}><{1}><{2}> get infoModel fail", kvp.Key, source, xe.GetAttribute("model")));
				}
			}
		}
    }

}
