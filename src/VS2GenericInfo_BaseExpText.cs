/*
 * Writes the base experience text into the attached Text for base sources, prefixed by the
 * localized label when showLabel is set, and clears the text for any other source.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VS2GenericInfo_BaseExpText : MonoBehaviour
{
	public bool showLabel = false;
	
	public void MC_Show( VS2GenericSource source )
	{
		if( source.type == GenericType.Base )
		{
			if( showLabel )
			{
				GetComponent<Text>().text = CibaLocalization.Get("BaseExperience") + " " + VSWorldData.exp.GetBaseExpLevelText();
			}
			else
			{
				GetComponent<Text>().text = VSWorldData.exp.GetBaseExpLevelText();
			}
		}
		else
		{
			GetComponent<Text>().text = string.Empty;
		}
	}
}
