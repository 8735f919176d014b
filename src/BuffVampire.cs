/*
 * Lifesteal buff that heals the unit by a percentage of each hit's real damage, rounded up and
 * capped at max hp, and skipped when already full.
 */
using UnityEngine;

public class BuffVampire : Buff {

	private SkillVampire skill;

	public override void OnStart() {
		skill = this.srcSkill as SkillVampire;
		base.OnStart();
	}


	public override void OnDamageOn(Unit target, IDamageSource damageSource, int realDamage) {
		int vampire = Mathf.CeilToInt(skill.hpVampirePercent * 0.01f * realDamage);
		if (unitOn.isValid && unitOn.curHp < unitOn.hp) {
			unitOn.curHp += vampire;
			if (unitOn.curHp > unitOn.hp) {
				// Only the part actually healed is shown, e.g. 10 at 995/1000 hp becomes 5.
				vampire -= (unitOn.curHp - unitOn.hp);
				unitOn.curHp = unitOn.hp;
			}

			if (vampire > 0) {
				BattleTextPopManager.DrawAddHp(vampire, unitOn.faction, unitOn.transform.position, false);
			}
		}
	}


}
