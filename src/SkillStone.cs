/*
 * Fires one bullet of a configured type from each child of the unit whose name starts with a
 * configured prefix, either all at once or spread over the cast duration. OnInit reads the bullet
 * type, spread options and start delay from XML, collects the fire points and, in battle, starts a
 * coroutine that enables autoCast after the delay. OnReinit disables autoCast and restarts that
 * wait. When duration is below 0.001 OnStartCast fires every point in the same frame; otherwise it
 * starts one delayed coroutine per point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml;

public class SkillStone : Skill
{
    public float radius;
    AttackInfo attackInfo = new AttackInfo();

    string flyerTypeName = "Stone1";
    List<Transform> firePoints = new List<Transform>();
    int attackCount;
    int circleCount;
    float delay;
    bool angleDiff;
    bool randomTime;

    protected override void OnEndCast()
    {
        
    }

    protected override void OnStartCast()
    {
        
        if (firePoints.Count != 0)
        {
            
            if (duration < 0.001f)
            {
                for (int j = 0; j < firePoints.Count; j++)
                {
                    AttackInfo newInfo = attackInfo.Copy();

                    Vector3 pos = firePoints[j].position;
                    // Range is scaled by a random 0.8–1.2; with angleDiff, rotate speeds step down
                    // from 1.2 × base by 0.4 × base / count per point, so base 100 and 4 points
                    // give 120, 110, 100, 90.
                    newInfo.bulletDistance *= UnityEngine.Random.Range(0.8f, 1.2f);
                    float rs = newInfo.bulletRotateSpeed * 1.2f;
                    float difRs = -newInfo.bulletRotateSpeed * 0.4f / firePoints.Count;
                    if (angleDiff)
                        newInfo.bulletRotateSpeed = rs + difRs * j;
                    BulletManager.CreateBullet(flyerTypeName,firePoints[j].up, pos,unit, newInfo);
                }
            }
            else
            {
                // The first point fires at once and the last at duration: duration 2 with 5 points
                // gives 0.5 s steps, and Max(1, …) stops a single point from dividing by zero.
                float t = duration / Mathf.Max(1, firePoints.Count - 1);
                for (int j = 0; j < firePoints.Count; j++)
                {
                    VS2BattleMain.instance.StartCoroutine(_CreateOneMissiles(t, j));
                }
            }
        }

    }

    IEnumerator _CreateOneMissiles(float time, int idx)
    {
        AttackInfo info = attackInfo.Copy();

        // randomTime swaps the index-based delay for a random time between 0 and duration; this
        // path steps rotate speed by only 0.2 × base / count, giving 120, 115, 110, 105 for base
        // 100 and 4 points.
        yield return new WaitForSeconds(randomTime?UnityEngine.Random.Range(0,duration):time * idx);

		// The unit may have been destroyed during the wait; then no bullet is fired.
		if(unit != null)
		{
	        Vector3 pos = firePoints[idx].position;
	        info.bulletDistance *= UnityEngine.Random.Range(0.8f, 1.2f);
	        float rs = info.bulletRotateSpeed * 1.2f;
	        float difRs = -info.bulletRotateSpeed * 0.2f / firePoints.Count;
	        if (angleDiff)
	            info.bulletRotateSpeed = rs + difRs * idx;
	        BulletManager.CreateBullet(flyerTypeName,firePoints[idx].up, pos,unit, info);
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
        
        if(Common.isInBattle)
            VS2BattleMain.instance.StartCoroutine(_StartCastSkill(delay));
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        
        mode = SkillMode.TriggerCast;
        autoCast = false;
        
        attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, part, level,star,attrCharGain);

        flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", flyerTypeName);
        angleDiff = VSUtils.ReadAttrBool(skillBaseAttrNode, "angleDiff", angleDiff);
        randomTime = VSUtils.ReadAttrBool(skillBaseAttrNode, "randomTime", randomTime);
        delay = VSUtils.ReadAttrFloat(skillBaseAttrNode,"delay",3f);

        string firePoint = VSUtils.ReadAttrStr(skillBaseAttrNode,"firePoint",string.Empty);

        // Only direct children are matched by prefix; without a firePoint attribute the list stays
        // empty and casting fires nothing.
        if(firePoint != string.Empty)
        {
            for (int i = 0; i < unit.transform.childCount; i++)
            {
                if (unit.transform.GetChild(i).name.StartsWith(firePoint))
                {
                    firePoints.Add(unit.transform.GetChild(i));
                }
            }
        }

        if(Common.isInBattle)
            VS2BattleMain.instance.StartCoroutine(_StartCastSkill(delay));
    }
}
