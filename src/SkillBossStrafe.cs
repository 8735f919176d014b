/*
 * Boss strafing run: every child whose name starts with "Strafe" fires a fan of attackCount
 * bullets spread over 90 degrees around its up axis, one bullet at a time across the skill
 * duration. Firing is gated by startFire, which a one-second coroutine sets after init and reinit,
 * and the volley timer is refilled with duration, so volleys follow one another back to back. The
 * sweep order flips after each volley and alternates between fire points, and each bullet is
 * shifted sideways along the fire point's right axis by its fan index.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class SkillBossStrafe : Skill
{
    public float hpRecoverPercent;
    public float radius;
    int attackCount;
    int circleCount;
    private float m_FireCooldown;
    float _findCDTimer;
    Unit m_Dest1, m_Dest2;

    private AttackInfo attackInfo = new AttackInfo();
    private string flyerTypeName = "Missile";
    private int channel = -1;
    private int playerId = -1;
    private bool startFire;
    List<Transform> firePoints = new List<Transform>();
    /// <summary>
    /// Sweep order sign: 1 fires the fan from index 0 upward, -1 reverses it, and _FireImp flips it
    /// after every volley.
    /// </summary>
    int dir = 1;
  

    public override void OnUpdate()
    {
        if (this.startFire)
        {
            m_FireCooldown -= Time.deltaTime;
            if (m_FireCooldown <= 0)
            {
                _FireImp();
                // Refilling with duration means the next volley starts when the last bullet of
                // this one is due.
                m_FireCooldown += duration;
            }
        }

        this._findCDTimer -= Time.deltaTime;

        base.OnUpdate();
    }

    void _FireImp()
    {
        for (int i = 0; i < firePoints.Count; i++)
        {
            // The fan spans 90 degrees, so the step is 90/(count-1); with count 4 the step is 30,
            // giving -45, -15, 15 and 45. Integer division truncates the step, and count 1 uses a
            // divisor of 1.
            float a = 90 / Mathf.Max(1, this.attackCount-1);
            float baseAngle = VSUtils.DirToAngle(this.firePoints[i].up);
            for (int j = 0; j < this.attackCount; j++)
            {
                int k = j;
                if (this.dir < 0)
                {
                    // Reversing for a negative dir and again for odd fire points makes
                    // neighbouring points sweep opposite ways; for an odd point with dir -1 the
                    // two reversals cancel.
                    k = this.attackCount- k - 1;
                }
                if (i % 2 == 1)
                {
                    k = attackCount - k - 1;
                }

                // Example: baseAngle 90, count 4 and a of 30 give 45, 75, 105 and 135 for k 0 to
                // 3.
                float ang = baseAngle - 45f + a * k;
                // The delay uses j, not k, so bullets leave in sweep order: with duration 1.5 and
                // count 4 they leave at 0, 0.5, 1 and 1.5 seconds.
                VS2BattleMain.instance.StartCoroutine(this._FireOne(duration / Mathf.Max(1, this.attackCount-1) * j, this.firePoints[i], k, VSUtils.AngleToDir(ang)));
            }
        }
        this.dir = -dir;
    }

    IEnumerator _FireOne(float time, Transform t, int idx,  Vector3 dir)
    {
        yield return new WaitForSeconds(time);
        // Skips the shot if the unit or the fire point was destroyed during the wait.
        if (this.unit != null && t != null)
        {
            // Integer division again: count 4 gives 53, so indices 0 to 3 sit at 80, 27, -26 and
            // -79 along the right axis.
            float widthPerBullet = 160 / Mathf.Max(1, this.attackCount - 1);
            Vector3 position = t.position + t.right * (80 - idx * widthPerBullet);
            BulletManager.CreateBullet(flyerTypeName, dir, position, unit, attackInfo);
        }
    }

    protected override void OnEndCast()
    {
    }

    protected override void OnStartCast()
    {
    }

    IEnumerator _StartCastSkill(float time)
    {
        yield return new WaitForSeconds(time);
        this.startFire = true;    
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        base.mode = SkillMode.TriggerCast;
        this.startFire = false;
        if (Common.isInBattle)
        {
            VS2BattleMain.instance.StartCoroutine(this._StartCastSkill(1));
        }

        this.attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, this.part, this.level, this.star, attrCharGain);
        this.flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", flyerTypeName);
        // Base plus star add times star; a count of 0 fires nothing.
        this.attackCount = VSUtils.ReadAttrInt(skillBaseAttrNode, "count", 0) + VSUtils.ReadAttrInt(skillStarUpAddNode, "count", 0) * this.star;
        for (int i = 0; i < unit.transform.childCount; i++)
        {
            if (unit.transform.GetChild(i).name.StartsWith("Strafe"))
            {
                this.firePoints.Add(this.unit.transform.GetChild(i));
            }
        }

        this.playerId = this.unit.playerId;

        this.channel = -1;
        if (unit.GetComponent<VSUnitAI>())
        {
            this.channel = unit.GetComponent<VSUnitAI>().channel;
        }
    }

    protected override void OnReinit()
    {
        // Repeats the player, channel and start-delay setup of OnInit without reloading fire
        // points or attack info.
        this.playerId = this.unit.playerId;

        this.channel = -1;
        if (unit.GetComponent<VSUnitAI>())
        {
            this.channel = unit.GetComponent<VSUnitAI>().channel;
        }

        this.startFire = false;
        if (Common.isInBattle)
        {
            VS2BattleMain.instance.StartCoroutine(this._StartCastSkill(1));
        }
    }
}
