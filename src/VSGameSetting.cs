/*
 * Keeps game-wide flags in one static instance that is read from and written to the save file
 * named by filename.
 */
using System.Xml;
using System.Xml.Serialization;
using CibaLibs;

[XmlRoot("VSGameSetting")]
public class VSGameSetting 
{
	public const string filename = "VSGameSetting";
	
	public static VSGameSetting instance;
	
	[XmlElement("FirstPlay")]
	public bool firstPlay = true;
	
	[XmlElement("GetFirstReward")]
	public bool getFirstReward = false;
	
	[XmlElement("DriverGiveupMsgShown")]
	public bool driverGiveupMsgShown = false;

	public static void Save()
	{
		DataUtils.SaveDataToSave(instance, filename);
	}
	
	/// <summary>
	/// With no save file yet, the defaults come from the field initializers; Save writes instance,
	/// so Load has to run first.
	/// </summary>
	public static void Load()
	{
		if(!DataUtils.ExistsFileInSave(filename))
		{
			instance = new VSGameSetting();
		}
		else
			instance = DataUtils.LoadDataFromSave<VSGameSetting>(filename, true);
	}
}
