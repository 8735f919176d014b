/*
 * Shows a unit's build cost in one of two forms, picked by whichever of the config's buildPoint
 * and buildSkillPoint is larger: as up to three active child markers, or as a text holding the
 * build skill point count. Non-unit sources hide every child and clear the text.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSGenericInfo_UnitBuildPointPanel : MonoBehaviour
{
	public Text textBuildSkillPoint;

	void Awake()
	{
	}
	
	public void MC_Show( VSGenericSource source )
	{
		if( source.type == GenericType.Unit )
		{
			_Show( source.unit.name );
		}
		else
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
			textBuildSkillPoint.text = string.Empty;
		}
	}

	private void _Show( string unitName )
	{
		int buidPoint = VSUnitConfigDefine.Get(unitName).buildPoint;
		int buildSkillPoint = VSUnitConfigDefine.Get(unitName).buildSkillPoint;

		if( buidPoint > buildSkillPoint )
		{
			textBuildSkillPoint.text = string.Empty;
			
			// The marker form expects exactly three children and a buildPoint from 1 to 3;
			// otherwise it logs an error and leaves the children as they were.
			if( transform.childCount == 3 )
			{
				if( buidPoint <= 0 || buidPoint > 3 )
				{
					Debug.LogError("unit buidPoint not in [1,3]");
					return;
				}

				int i = 0;
				for ( ; i < buidPoint; i++)
				{
					transform.GetChild(i).gameObject.SetActive(true);
				}
				for ( ; i < 3; i++)
				{
					transform.GetChild(i).gameObject.SetActive(false);
				}
			}
			else
			{
				Debug.LogError("VSUnitBuildPointPanel childCount != 3");
			}
		}

		if( buidPoint < buildSkillPoint )
		{
			textBuildSkillPoint.text = buildSkillPoint + "辐能";
			
			// This form also assumes at least three children.
			for (int i = 0; i < 3; i++)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
