/*
 * Upgrades save data from 1.5 to 1.6. It moves the saved money into a new player account file. For
 * each skill and turret in the fleet save, it adds a matching info element at level 1, star 0.
 * Other versions pass through unchanged.
 */
using UnityEngine;
using System.Xml;
/// <summary>
/// 资金转移
/// </summary>
public class VSDataTransfer_1_6
{
    public static string Transfer(string sourceVersion)
    {
        if(sourceVersion != "1.5")
        {
            return sourceVersion;
        }
        Debug.Log("DataTransfer: 1.5 => 1.6");

        //将资金转移到VSPlayerAccount
        XmlDocument doc = null;
        if (CibaXmlFile.ExistsInSavePath("VSPlayerInfo"))
        {
            doc = CibaXmlLoad.LoadFromSavePath("VSPlayerInfo", string.Empty);
        }
        // Money moves only when no account file exists yet, so an existing account is never
        // overwritten; the Money value also stays in the player info file.
        if (doc != null &&
            !CibaXmlFile.ExistsInSavePath("VSPlayerAccount"))
        {
            XmlElement moneyNode = doc.SelectSingleNode("VSPlayerInfo/Money") as XmlElement;
            long oldMoney = long.Parse(moneyNode.InnerText);
            VSPlayerAccountData accountData = new VSPlayerAccountData();
            accountData.FirstInit();
            accountData.money = oldMoney; 
            accountData.Save();
        }
        //VSPlayerFleet转移到新技能系统
        XmlDocument docFleet = null;
        if (CibaXmlFile.ExistsInSavePath("VSPlayerFleet"))
        {
            docFleet = CibaXmlLoad.LoadFromSavePath("VSPlayerFleet", string.Empty);
            XmlNode fleet = docFleet.SelectSingleNode("VSPlayerFleet");
            // The Skill and Turret elements stay in place. The new elements are appended at the
            // end of VSPlayerFleet, and these Skill or Turret queries don't match them.
            foreach (XmlNode skill in docFleet.SelectNodes("VSPlayerFleet/Skill"))
            {
                XmlElement skillEle = skill as XmlElement;
                XmlElement newSkillInfo = docFleet.CreateElement("SkillInfo");
                newSkillInfo.SetAttribute("name", skillEle.InnerText);
                newSkillInfo.SetAttribute("level", "1");
                newSkillInfo.SetAttribute("star", "0");
                fleet.AppendChild(newSkillInfo);
            }
            foreach (XmlNode skill in docFleet.SelectNodes("VSPlayerFleet/Turret"))
            {
                XmlElement skillEle = skill as XmlElement;
                XmlElement newTurretInfo = docFleet.CreateElement("TurretInfo");
                newTurretInfo.SetAttribute("name", skillEle.InnerText);
                newTurretInfo.SetAttribute("level", "1");
                newTurretInfo.SetAttribute("star", "0");
                fleet.AppendChild(newTurretInfo);
            }
            CibaXmlLoad.SaveToSavePath(docFleet, "VSPlayerFleet");
        }

        // Returns 1.6 even when neither save file existed.
        return "1.6";
    }
}
