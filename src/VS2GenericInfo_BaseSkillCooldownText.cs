/*
 * For base skills, builds a SkillInfo from the source's base level, base star and the driver's
 * level-up bonus for that skill, then shows its cooldown text; other sources leave the text
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VS2GenericInfo_BaseSkillCooldownText : MonoBehaviour
{
	public bool showLabel = false;
	public void MC_Show( VS2GenericSource source )
	{
		if( source.type == GenericType.BaseSkill )
		{
			VirtualPartLevel vpLevel = new VirtualPartLevel( source.levelBase , source.starBase , null );
			SkillInfo skillInfo = new SkillInfo( source.name , vpLevel , 
				VSWorldData.driver.GetLevelUpAddForBaseSkill( source.name ) , 0 );

			GetComponent<Text>().text = skillInfo.ToCDText(showLabel);
		}
	}
}
