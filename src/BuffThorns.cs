/*
 * Retaliation buff: when a valid attacker within the skill's radius on the y axis deals damage,
 * fires one bullet from 50 units out around the skill's unit in a random 30-degree step.
 */
using UnityEngine;

public class BuffThorns : Buff {
	public SkillThorns skill;

	public override void OnDamageBy(Unit attacker, IDamageSource damageSource, int realDamage) {
		if (skill != null && attacker != null && attacker.isValid && Mathf.Abs(attacker.position.y - skill.unit.position.y) < skill.radius) {

			// Copied so each bullet gets its own attack info.
			AttackInfo info = skill.attackInfo.Copy ();

			int theta = UnityEngine.Random.Range(0, 12) * 30;
			Vector3 dir = VSUtils.AngleToDir(theta);

			Vector3 orign = skill.unit.position + dir * 50;

			BulletManager.CreateBullet(skill.flyerTypeName, dir, orign, skill.unit, info);
		}
	}
}
