/*
 * Buff from a defence field skill that adds the field's flat speed and defence while active and
 * lasts only the field's remaining time.
 */
using UnityEngine;

public class BuffSpeedUp : Buff
{
	int speed;
	int defence;

	protected override void OnInit()
	{
		var desel = ((SkillBaseDefenceField)this.srcSkill);
		speed = desel.speed;
		defence = desel.defence;
        this.duration = ((SkillBaseDefenceField)this.srcSkill).GetLeftTime();
	}

	public override void OnCancel()
	{
		unitOn.engine.moveSpeedBuffAdd -= speed;
		unitOn.defenceBuffAdd -= defence;
	}

	public override void OnStart()
	{
		unitOn.engine.moveSpeedBuffAdd += speed;
		unitOn.defenceBuffAdd += defence;
	}
}
