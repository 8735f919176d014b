/*
 * Debuff that lowers a unit's outgoing attack by the source skill's percentage for the skill's
 * effect time, with a bad-state popup and hull-damage effect while active.
 */
using UnityEngine;

public class BuffAttackDown : Buff {
	float downPercent;
	protected override void OnInit() {
		downPercent = ((SkillAttackDown)this.srcSkill).downPercent;
		this.duration = ((SkillAttackDown)this.srcSkill).effectTime;
	}

	public override void OnCalcAttackInfo(AttackInfo info) {
        // Rounds up, e.g. attack 101 at 30% gives 70.7, so 71.
        info.attack = Mathf.CeilToInt(info.attack * (100 - downPercent) / 100);
    }

	public override void OnCancel() {
		this.unitOn.StopHullDamage ();
	}

	public override void OnStart() {
        BattleTextPopManager.DrawBadState(CibaLocalization.GetScene("AttackDown"), unitOn.faction, unitOn.transform.position + new Vector3(0, unitOn.boundRadius * 2, 0), true);

        this.unitOn.StartHullDamage ();
	}
}
