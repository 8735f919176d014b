/*
 * Trigger-cast skill that fires waves of missiles from behind the caster's base on the middle
 * channel. OnStartCast starts a coroutine for every missile of every wave on the battle main
 * object; each waits for its wave's start plus a random jitter, then fires one bullet into a
 * 120-degree fan, with waves placed further back as their index grows. OnInit reads the count and
 * circle totals, each a base plus a per-star bonus, along with attack info and bullet type.
 */
using UnityEngine;
using System.Xml;
using System.Collections;

public class SkillBaseAOEMissleCircle : BaseSkill
{
	public float hpRecoverPercent;
	public float radius;

    AttackInfo attackInfo = new AttackInfo();
    string flyerTypeName = "BigAOEMissile";

	int attackCount = 0;
	int circleCount = 0;

    protected override void OnEndCast() {
    }

    protected override void OnStartCast() {
		// One wave per circle, spaced so the last wave fires at the end of duration; a single
		// circle fires one wave at the start.
		float oneTimeMissleWaitTime = duration / Mathf.Max(circleCount - 1, 1);
		 
		for (int i = 0; i < circleCount; ++i) {
			for (int k = 0; k < attackCount; ++k) {
				VS2BattleMain.instance.StartCoroutine (_CreateOneMissiles (oneTimeMissleWaitTime * i, i, k));
			}
		}
	}

	IEnumerator _CreateOneMissiles(float time, int circle, int idx) {
		// Each missile gets its own copy, since its bullet distance is randomised below.
		AttackInfo info = attackInfo.Copy ();
		float cirleTime = duration / Mathf.Max(circleCount - 1, 1);
		// Jitter is up to 10% of the wave step, e.g. duration 3 with 4 circles gives 1 s steps, so
		// wave 2 fires between 2 and 2.1 s.
		yield return new WaitForSeconds(UnityEngine.Random.Range(time, time + 0.1f * cirleTime));

		Vector3 pos = Vector3.zero;
		pos.x = VSConst.battleVSmoveChannelPosX[1];
		if (isPlayer0) {
			pos.y = -VSConst.battleVSBasePosY - 200 - 100 * circle;
		} else {
			pos.y = VSConst.battleVSBasePosY + 200 + 100 * circle;
		}


		float angle = 0;
		// Spreads the missiles over a 120-degree fan; e.g. 5 missiles are 30 degrees apart. A
		// count of 1 fires along the fan's starting edge.
		float angleDistance = 120f/Mathf.Max(attackCount - 1, 1);

		if (isPlayer0) {
			// Player 0 fans from -60 to 60 degrees, the other side from 120 to 240.
			angle = -60 + angleDistance * idx;
		} else {
			angle = 120 + angleDistance * idx;
		}

		// Range varies from 80% to 120% per missile.
		info.bulletDistance = info.bulletDistance * UnityEngine.Random.Range (0.8f, 1.2f);
		BulletManager.CreateBullet(flyerTypeName, VSUtils.AngleToDir(angle), pos, unit, info);
	}


    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain) {
        this.mode = SkillMode.TriggerCast;

        castType = VSUtils.ReadAttrEnum<CastType>(skillNode, "castType", CastType.Click);
		attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, part, level, star, attrCharGain);
		attackCount = VSUtils.ReadAttrInt(skillBaseAttrNode, "count") + 
				VSUtils.ReadAttrInt(skillStarUpAddNode, "count") * star;
        if (attrCharGain != null) {
            attackCount += attrCharGain.GetAttrGainInt("count", attackCount);
        }
        // Circle count defaults to 1 when absent.
        circleCount = VSUtils.ReadAttrInt(skillBaseAttrNode, "circle", 1) + 
                VSUtils.ReadAttrInt(skillStarUpAddNode, "circle") * star;
        castRadius= VSUtils.ReadAttrInt(skillBaseAttrNode, "radius");

        flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", this.flyerTypeName);

        skillPoint = VSUtils.ReadAttrInt(skillBaseAttrNode, "skillPoint", 0);
    }

}
