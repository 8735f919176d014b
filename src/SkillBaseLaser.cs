/*
 * Trigger skill that sweeps two reusable pierce rays along a channel. OnInit loads the attack,
 * computes the count and creates two unmanaged ray objects parented to the caster. OnStartCast
 * does nothing if the first ray was never created; otherwise it puts a source 1000 beyond the
 * caster's base line at the channel's x and starts a coroutine on the battle main instance. For
 * each attack, the coroutine fires the first ray at a random x within 300 of that source. After
 * 35% of the period, it fires the second ray 150 to 300 further right, wrapped back into the same
 * 600-wide band. The rest of the period then passes before the next pair.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml;

public class SkillBaseLaser : BaseSkill
{
    public float hpRecoverPercent;
    public float radius;

    private int attackCount;
    private RayPierce ray;
    private RayPierce ray2;
    private AttackInfo attackInfo = new AttackInfo();
    private string flyerTypeName = "RayLaser";

    protected override void OnEndCast()
    {

    }

    protected override void OnStartCast()
    {
        if (ray == null)
        {
            return;
        }
        Vector3 posSrc = Vector3.zero;
        posSrc.x = VSConst.battleVSmoveChannelPosX[castChannel];
        if (isPlayer0)
        {
            posSrc.y = -VSConst.battleVSBasePosY - 1000;
        }
        else
        {
            posSrc.y = VSConst.battleVSBasePosY + 1000;
        }
        VS2BattleMain.instance.StartCoroutine(_CreateRayLaser(posSrc));
    }

    private System.Collections.IEnumerator _CreateRayLaser(Vector3 pos)
    {
        // Period per pair of shots; a single attack uses the whole duration.
        float time = duration / Mathf.Max(1, attackCount - 1);
        // Each pass fires one ray from each object and consumes one full period of time.
        for (int i = 0; i < attackCount; ++i)
        {
            // Random x within ±300 of the channel source; y stays at the source line and z is set
            // to -1.
            Vector3 p = new Vector3(UnityEngine.Random.Range(pos.x - 300, pos.x + 300), pos.y, -1);
            Vector3 up = new Vector3(0, 1, 0);


            ray.transform.position = p;
            // Rays point +y for player 0 and -y for the other side.
            if (isPlayer0)
            {
                ray.transform.up = new Vector3(0, 1, 0);
            }
            else
            {
                ray.transform.up = new Vector3(0, -1, 0);
            }
            // The same attackInfo is reused for every shot of both rays.
            ray.Attack(attackInfo);

            yield return new WaitForSeconds(time * .35f);

            // Wraps out-of-band x back by 600: with pos.x 0, p.x 250 and an offset of 200, q.x is
            // 450, which exceeds 300 and becomes -150.
            Vector3 q =  p + new Vector3(UnityEngine.Random.Range(150f, 300f), 0,0);
            if (q.x > pos.x + 300)
            {
                q.x -= 600;
            }

            if (q.x < pos.x - 300)
            {
                q.x += 600;
            }
            ray2.transform.position = q;
            if (isPlayer0)
            {
                ray2.transform.up = new Vector3(0, 1, 0);
            }
            else
            {
                ray2.transform.up = new Vector3(0, -1, 0);
            }
            ray2.Attack(attackInfo);
            yield return new WaitForSeconds(time * .65f);
        }
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        mode = SkillMode.TriggerCast;
        castType = VSUtils.ReadAttrEnum<CastType>(skillNode, "castType", CastType.Channel);

        attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, part, level, star, attrCharGain);

        flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", flyerTypeName);

        // Count is the base count plus the per-star add times star, and any character gain is then
        // added on top.
        attackCount = VSUtils.ReadAttrInt(skillBaseAttrNode, "count", 0) + VSUtils.ReadAttrInt(skillStarUpAddNode, "count", 0) * star;
        if (attrCharGain != null)
        {
            attackCount += attrCharGain.GetAttrGainInt("count", attackCount);
        }

        skillPoint = VSUtils.ReadAttrInt(skillBaseAttrNode, "skillPoint", 0);

        // Set after LoadSkill, so it replaces whatever bullet speed the XML gave.
        attackInfo.bulletSpeed = 9999;
        // Each ray is set up only if its object was created; OnStartCast checks only the first
        // ray.
        GameObject go = BulletManager.CreateUnmanaged(flyerTypeName, unit);
        if (go)
        {
            ray = go.GetComponent<RayPierce>();
            // Parented to the caster with zero local offset and rotation; the coroutine later
            // overwrites its position and up direction on every shot.
            ray.transform.parent = unit.transform;
            ray.transform.localPosition = Vector3.zero;
            ray.transform.localEulerAngles = Vector3.zero;
            ray.Init(unit);
        }
        go = BulletManager.CreateUnmanaged(flyerTypeName, unit);
        if (go)
        {
            ray2 = go.GetComponent<RayPierce>();
            ray2.transform.parent = unit.transform;
            ray2.transform.localPosition = Vector3.zero;
            ray2.transform.localEulerAngles = Vector3.zero;
            ray2.Init(unit);
        }

    }
}
