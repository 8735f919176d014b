/*
 * Trigger-cast skill that fires a staggered row of missiles from behind the caster's own base
 * along one channel. OnInit reads the missile count (base plus per-star bonus plus character
 * gain), attack info, radius, bullet type and skill points from XML. OnStartCast then starts one
 * coroutine per missile on the battle main object, and each waits its slot before firing one
 * bullet toward the enemy side.
 */
using UnityEngine;
using System.Xml;
using System.Collections;

public class SkillBaseAOEMissleArray : BaseSkill
{
	public float hpRecoverPercent;
	public float radius;

    AttackInfo attackInfo = new AttackInfo();
    string flyerTypeName = "BigAOEMissile";

	int attackCount = 0;


    protected override void OnEndCast() {
    }

    protected override void OnStartCast() {
		// Spreads the missiles evenly so the last one fires at the end of the duration; e.g.
		// duration 2 s with 5 missiles gives 0.5 s steps. A count of 1 uses zero spacing, so
		// missile 0 fires at once.
		float oneTimeMissleWaitTime = attackCount > 1 ? duration / (attackCount - 1) : 0f;

        for (int i = 0; i < attackCount; ++i) {

			VS2BattleMain.instance.StartCoroutine(_CreateOneMissiles(i * oneTimeMissleWaitTime, i));
        }
    }

	IEnumerator _CreateOneMissiles(float time, int idx) {
		yield return new WaitForSeconds(time);

		// Missiles sweep a 600-wide band in steps of 120: PingPong(idx, 5) runs 0 to 5 then back,
		// so idx 6 gives 4, and x goes from the channel centre minus 300 to plus 300.
		int l = 5;
		float allLength = 300 * 2;
		float missleOffset = allLength / l;

        Vector3 pos = Vector3.zero;
        pos.x = VSConst.battleVSmoveChannelPosX[castChannel] - allLength / 2 + missleOffset * Mathf.PingPong(idx, l);
        if (isPlayer0) {
            // Placed 400 beyond the own base, below for player 0 and above otherwise, and aimed
            // toward the other side.
            pos.y = -VSConst.battleVSBasePosY - 400;
        } else {
            pos.y = VSConst.battleVSBasePosY + 400;
        }
        Vector3 up = new Vector3(0, isPlayer0 ? 1 : -1, 0);

        BulletManager.CreateBullet(flyerTypeName, up, pos, unit, attackInfo);

	}


    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain) {
        this.mode = SkillMode.TriggerCast;

        castType = VSUtils.ReadAttrEnum<CastType>(skillNode, "castType", CastType.Channel);
		attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, part, level, star, attrCharGain);
		attackCount = VSUtils.ReadAttrInt(skillBaseAttrNode, "count") + 
                VSUtils.ReadAttrInt(skillStarUpAddNode, "count") * star;

        castRadius = VSUtils.ReadAttrInt(skillBaseAttrNode, "radius");

        if (attrCharGain != null) {
            attackCount += attrCharGain.GetAttrGainInt("count", attackCount);
        }

        flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", this.flyerTypeName);

        skillPoint = VSUtils.ReadAttrInt(skillBaseAttrNode, "skillPoint", 0);
    }

}
