/*
 * Loads custom unit templates once from Resources as XML documents keyed by asset name, and builds
 * a new saved unit from a named template. CreateUnit works on a deep copy of the template. It sets
 * the localized nickname, creates one part for each Root and Slot element, and writes the part id
 * into that element. The unit document and the part warehouse are then saved. Init must run before
 * CreateUnit, because _dict stays null until then.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.IO;

public class CustomUnitTemplateDefine {

    static Dictionary<string, XmlDocument> _dict;

    public static void Init()
    {
        // A second call returns at once, so the template assets are read only on the first call.
        if (_dict != null)
        {
            return;
        }
        _dict = new Dictionary<string, XmlDocument>();

		string path = "Data/Define/CustomUnitTemplate";
		TextAsset[] assetList = Resources.LoadAll<TextAsset> (path);
		foreach (TextAsset asset in assetList) {
			try
			{
				XmlDocument xd = new XmlDocument();
				MemoryStream stream = new MemoryStream(asset.bytes);
				xd.Load(stream);
				// A duplicate asset name makes Add throw, and the catch logs it, so the first
				// document loaded under that name stays.
				_dict.Add(asset.name, xd);
			}
			catch (System.Exception e)
			{
				Debug.LogError("Load "+asset.name+" failed"+e.Message);
			}
		}
    }

	public static void CreateUnit(string name)
	{
		if (!_dict.ContainsKey(name))
		{
			return;
		}
		// The deep clone keeps the stored template unchanged by the SetAttribute and
		// RemoveAttribute calls below.
		XmlDocument xd = _dict[name].CloneNode(true) as XmlDocument;
		XmlElement xeInfo = xd.SelectSingleNode("Unit/Info") as XmlElement;
		string orgName = CibaXmlUtils.ReadAttrStr(xeInfo, "name", string.Empty);
		if (orgName == string.Empty)
		{
			Debug.LogError("CustomUnitTemplateDefine ["+name+"] Info.name is empty");
			orgName = name;
		}

		XmlElement xeData = xd.SelectSingleNode("Unit/Data") as XmlElement;
		xeData.SetAttribute("nickName", CibaLocalization.GetCore("AssembleUnit", orgName));

		int id = WorldData.customUnit.GenUnitId();
		// The union XPath matches Root and Slot elements at any depth, in document order.
		XmlNodeList nodeList = xd.SelectNodes("//Root|//Slot");
		foreach (XmlElement xe in nodeList)
		{
			string partName = CibaXmlUtils.ReadAttrStr(xe, "name", string.Empty);
			bool isEquipSpecial = CibaXmlUtils.ReadAttrBool(xe, "fromDesign", false);
			// A fromDesign="true" element takes its part from a PartDesign define; any other
			// element gets a random quality-0 part of that name.
			if (isEquipSpecial)
			{
				PartData partDataNew = PartDesign.CreatePartData(partName);
				if (partDataNew != null)
				{
					WorldData.partWarehouse.AddPart(partDataNew, false);
					partDataNew.installOn = id;
					xe.SetAttribute("id", partDataNew.id.ToString());
				}
			}
			else
			{
				PartData partDataNew = PartRandom.CreatePartQ0(partName);
				if (partDataNew != null)
				{
					WorldData.partWarehouse.AddPart(partDataNew, false);
					partDataNew.installOn = id;
					xe.SetAttribute("id", partDataNew.id.ToString());
				}
			}
			// Both attributes are removed even when no part was created, so such an element ends
			// up with no name and no id.
			xe.RemoveAttribute("name");
			xe.RemoveAttribute("fromDesign");
		}

		WorldData.customUnit.NewUnitAndSaveDoc(id, xd);
		WorldData.partWarehouse.Save();
	}

}
