/*
 * Debuff that lowers a unit's defence by a fixed amount, worked out once from its defence when the
 * buff is set up, and gives that amount back on cancel.
 */
using UnityEngine;

public class BuffDefenceBroker : Buff {
	public int defenceDown = 0;
	protected override void OnInit() {
		float downPercent = ((SkillDefenceBroker)this.srcSkill).defenceDownPercent;
		// E.g. defence 80 at 25% gives 20; it is stored so cancel restores exactly what start
		// removed.
		defenceDown = (int)(unitOn.defence * downPercent / 100);
		this.duration = ((SkillDefenceBroker)this.srcSkill).effectTime;
	}

	public override void OnCancel() {
		unitOn.defenceBuffAdd += defenceDown;		
	}

	public override void OnStart() {
		unitOn.defenceBuffAdd -= defenceDown;
        BattleTextPopManager.DrawBadState(CibaLocalization.GetScene("DefenceBroker"), unitOn.faction, unitOn.transform.position + new Vector3(0, unitOn.boundRadius * 2, 0), true);
    }
}
