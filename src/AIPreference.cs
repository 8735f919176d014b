/*
 * Holds an AI rush level and cheat level as XML attributes.
 */
using System.Xml;
using System.Xml.Serialization;

public class AIPreference
{
	[XmlAttribute]
	public int rushLevel;
	
	[XmlAttribute]
	public int cheatLevel;
}
