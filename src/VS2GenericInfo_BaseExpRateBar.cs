/*
 * Sets the attached Image's fill to the base experience rate for base sources; any other source
 * leaves the fill unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class VS2GenericInfo_BaseExpRateBar : MonoBehaviour
{
	public void MC_Show( VS2GenericSource source )
	{
		if( source.type == GenericType.Base )
		{
			GetComponent<Image>().fillAmount = VSWorldData.exp.GetBaseExpLevelRate();
		}
	}
}
