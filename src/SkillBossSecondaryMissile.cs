/*
 * Boss skill that, on each cast, launches one missile from every child whose name starts with the
 * fire-point name, each after a random delay within the skill duration. Every missile gets attack
 * info from a Copy call with distance scaled by 0.7–1.3 and speed by 0.8–1.2, and receives the
 * second-stage settings read in init (bullet2 name, scale, distance, speed and count) through
 * MissileSecondary fields. Auto casting is enabled by a three-second coroutine after both init and
 * reinit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class SkillBossSecondaryMissile : Skill
{
    public float hpRecoverPercent;
    public float radius;
    int attackCount;
    string flyerTypeName2;
    float attack2scale;
    float attackDistance2;
    float speed2;

    private AttackInfo attackInfo = new AttackInfo();
    private string flyerTypeName = "MissileShort";
    private string fpName = "SecondaryPoint";
    /// <summary>
    /// Filled in OnInit by name prefix; each entry launches one missile per cast.
    /// </summary>
    List<Transform> firePoints = new List<Transform>();


    protected override void OnEndCast()
    {       
    }

    protected override void OnStartCast()
    {
        for (int i = 0; i < this.firePoints.Count; i++)
        {
            VS2BattleMain.instance.StartCoroutine(this._CreateOneMissiles(this.firePoints[i]));
        }
    }

    IEnumerator _CreateOneMissiles(Transform firePoint)
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(0, this.duration));
        // The unit can be gone when the delay ends, in which case nothing is spawned.
        if (this.unit != null)
        {
            var newAttackInfo = this.attackInfo.Copy();
            Vector3 position = firePoint.transform.position;
            // Example: a base distance of 1000 becomes any value from 700 to 1300.
            newAttackInfo.bulletDistance *= UnityEngine.Random.Range(0.7f, 1.3f);
            newAttackInfo.bulletSpeed *= UnityEngine.Random.Range(0.8f, 1.2f);
            // The configured bullet must be a MissileSecondary; the field assignments below need a
            // non-null result.
            var missile = BulletManager.CreateBullet(this.flyerTypeName, firePoint.up, position, unit, newAttackInfo) as MissileSecondary;
            missile.flyerTypeName = flyerTypeName2;
            missile.attack2scale = attack2scale;
            missile.attackDistance2 = attackDistance2;
            missile.speed2 = speed2;
            missile.attackCount = attackCount;
        }
    }

    IEnumerator _StartCastSkill(float time)
    {
        yield return new WaitForSeconds(time);
        autoCast = true;
    }

    protected override void OnReinit()
    {
        autoCast = false;
        if (Common.isInBattle)
        {
            VS2BattleMain.instance.StartCoroutine(this._StartCastSkill(3));
        }
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        base.mode = SkillMode.TriggerCast;
        autoCast = false;
        if (Common.isInBattle)
        {
            VS2BattleMain.instance.StartCoroutine(this._StartCastSkill(3));
        }

        this.attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, this.part, this.level, this.star, attrCharGain);
        // Base plus star add times star, with no level term: base 2 and star add 1 at 3 stars
        // gives 5, before any character gain.
        this.attackCount = VSUtils.ReadAttrInt(skillBaseAttrNode, "count", 0) + VSUtils.ReadAttrInt(skillStarUpAddNode, "count", 0) * this.star;
        // attrCharGain may be null, and then no gain is added.
        if (attrCharGain != null)
        {
            this.attackCount += attrCharGain.GetAttrGainInt("count", attackCount);
        }

        this.flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", flyerTypeName);
        this.fpName = VSUtils.ReadAttrStr(skillBaseAttrNode, "firePoint", fpName);
        // bullet2 defaults to the first-stage bullet name, which is why the "bullet" attribute is
        // read on the line above.
        this.flyerTypeName2 = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet2", this.flyerTypeName);
        // Second-stage scale, distance and speed each default to 1 when absent.
        this.attack2scale = VSUtils.ReadAttrFloat(skillBaseAttrNode, "attack2scale",1);
        this.attackDistance2 = VSUtils.ReadAttrFloat(skillBaseAttrNode, "attackDistance2",1);
        this.speed2 = VSUtils.ReadAttrFloat(skillBaseAttrNode, "speed2",1);

        for (int i = 0; i < unit.transform.childCount; i++)
        {
            if (unit.transform.GetChild(i).name.StartsWith(fpName))
            {
                this.firePoints.Add(this.unit.transform.GetChild(i));
            }
        }      
    }
}
