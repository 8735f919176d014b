/*
 * Upgrades save data from version 1.4 to 1.5 by editing the saved XML directly. It first renames
 * old research items in VSResearch2. Then, for chips installed under those old names in the driver
 * save, it adds a blueprint refund to the renamed research item and deletes the old driver entry.
 * Any other input version is returned unchanged, so this step can always run in the chain.
 */
using UnityEngine;
using System.Xml;

public class VSDataTransfer_1_5
{
    public VSDataTransfer_1_5()
    {

    }
    static public string Transfer(string sourceVersion)
    {
        if (sourceVersion != "1.4")
        {
            return sourceVersion;
        }
        Debug.Log("DataTransfer: 1.4 => 1.5");

        //研究图纸转移
        string[,] infoList = new string[,]{
            { "BaseHumanBoss", "Human_Boss1" },
            { "BaseHumanBoss2", "Human_Boss2" },
            { "BaseHumanBoss3", "Human_Boss3" },
            { "BaseHumanBoss4", "Human_Boss4" },
            { "BaseHumanBoss5", "Human_Boss5" } };
        XmlDocument researchData = null;
        if (CibaXmlFile.ExistsInSavePath("VSResearch2"))
        {
            researchData = CibaXmlLoad.LoadFromSavePath(
                "VSResearch2", string.Empty);
            // Renaming is done and saved first, so the driver pass below finds research items
            // under their new names in the same document.
            for (int i = 0; i < infoList.GetLength(0); i++)
            {
                XmlElement nodeOld =
                    researchData.SelectSingleNode("//Item[@name='" + infoList[i, 0] + "']")
                    as XmlElement;
                if (nodeOld != null)
                {
                    nodeOld.SetAttribute("name", infoList[i, 1]);
                }
            }
            CibaXmlLoad.SaveToSavePath(researchData, "VSResearch2");
        }

        //驱动芯片转移到对应图纸
        if (CibaXmlFile.ExistsInSavePath(VSDriverData.filename) && researchData != null)
        {
            // This pass runs only when research data was loaded above; otherwise the driver file
            // is left untouched.
            XmlDocument driverData = CibaXmlLoad.LoadFromSavePath(
                   VSDriverData.filename, string.Empty);

            //等级提升
            int[] levelCommonCostCount = new int[] { 0, 50, 100, 200, 400, 600 };

            int[] levelLevelUpAdd = new int[] { 0, 0, 10, 20, 35, 50 };
            for (int i = 0; i < infoList.GetLength(0); i++)
            {
                XmlElement nodeOld = driverData.SelectSingleNode("//Item[@name='" + infoList[i, 0] + "']")
                    as XmlElement;
                if(nodeOld!=null)
                {
                    foreach (XmlElement nodeSlot in nodeOld.ChildNodes)
                    {
                        string state = CibaXmlUtils.ReadAttrStr(nodeSlot,"state",string.Empty);
                        string driverName = CibaXmlUtils.ReadAttrStr(nodeSlot,"driverName",string.Empty);
                        int level = CibaXmlUtils.ReadAttrInt(nodeSlot, "level", 0);
                        if(state =="Installed" && driverName != string.Empty)
                        {
                            // The chip name's last character, read as a digit, and the slot level
                            // each index one of the six-entry tables, so both must be 0 to 5. A
                            // name ending in 3 at level 4 adds 200 + 35 * 4 = 340 blueprints.
                            string orderLevelStr = driverName.Substring(driverName.Length - 1, 1);
                            int order = int.Parse(orderLevelStr);
                            int costCount = levelCommonCostCount[order]+ levelLevelUpAdd[level] * level;
                            XmlElement nodeNew =
                                researchData.SelectSingleNode("//Item[@name='" + infoList[i, 1] + "']") as XmlElement;
                            if (nodeNew != null)
                            {
                                int bpCount = CibaXmlUtils.ReadAttrInt(nodeNew, "blueprintCount", 0);
                                bpCount += costCount;
                                nodeNew.SetAttribute("blueprintCount", bpCount.ToString());
                            }
                        }
                    }

                    // The old entry is removed whether or not any slot gave a refund.
                    nodeOld.ParentNode.RemoveChild(nodeOld);
                }
            }

            
            CibaXmlLoad.SaveToSavePath(researchData, "VSResearch2");
            CibaXmlLoad.SaveToSavePath(driverData, VSDriverData.filename);
        }
        return "1.5";
    }
}
