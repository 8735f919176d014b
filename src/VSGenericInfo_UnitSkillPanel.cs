/*
 * Fills a row of skill icons for units, turrets and bases, and hides the row for any other source.
 * Show enables and initializes one child per skill of the unit's Part, in order, then hides the
 * children left over.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSGenericInfo_UnitSkillPanel : MonoBehaviour
{
	public void Show( Unit unit )
	{
		Part part = unit.GetComponent<Part>();

		int i = 0;
		foreach (var item in part.skillInfoList.skillInfos)
		{
			transform.GetChild(i).gameObject.SetActive(true);
			transform.GetChild(i).GetComponent<VSGenericInfo_UnitSkillIcon>().Init( unit , item );

			i++;
			// Stops once every child is used, so extra skills are not shown.
			if( i >= transform.childCount )
			{
				break;
			}
		}

		for ( ; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	public void MC_Show( VSGenericSource source )
	{
		if( source.type == GenericType.Turret	||
			source.type == GenericType.Unit		||
			source.type == GenericType.Base )
		{
			Show( source.unit );
		}
		else
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
