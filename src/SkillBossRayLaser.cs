/*
 * Fires a set of ray-pierce emitters mounted on a boss unit in three staggered waves per cooldown.
 * Init spawns one RayPierce under each child whose name starts with the configured skillPointName,
 * so the emitter count equals the number of matching children. Each update, once the unit has an
 * AI channel and a one-second coroutine has turned on auto casting, the fire timer runs down; when
 * it drops below zero every emitter is queued three times, once in each third of the skill
 * duration, and the cooldown is added back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class SkillBossRayLaser : Skill
{
    /// <summary>
    /// Starts at zero, so the first volley fires on the first frame that auto casting and a channel
    /// allow.
    /// </summary>
    private float m_FireCooldown;

    private AttackInfo attackInfo = new AttackInfo();
    private string flyerTypeName = "RayLaser";
    private int channel = -1;
    private int playerId = -1;
    List<RayPierce> rays = new List<RayPierce>();

    public override void OnUpdate()
    {
        // Retries the channel lookup each frame while it is still -1; firing needs a channel of 0
        // or more.
        if (this.channel == -1 && unit.GetComponent<VSUnitAI>())
        {
            this.channel = unit.GetComponent<VSUnitAI>().channel;
        }

        if (this.channel >= 0 && autoCast)
        {
            m_FireCooldown -= Time.deltaTime;
            if (m_FireCooldown < 0)
            {
                for (int i = 0; i < rays.Count; i++)
                {
                    // Example: with duration 3 the three waves fire at random delays in 0–1, 1–2
                    // and 2–3 seconds, so each emitter attacks three times per volley.
                    VS2BattleMain.instance.StartCoroutine(_CreateRayLaser(i, UnityEngine.Random.Range(0, duration / 3f)));
                }

                for (int i = 0; i < rays.Count; i++)
                {
                    VS2BattleMain.instance.StartCoroutine(_CreateRayLaser(i, UnityEngine.Random.Range(duration / 3f, duration * 2 / 3f)));
                }

                for (int i = 0; i < rays.Count; i++)
                {
                    VS2BattleMain.instance.StartCoroutine(_CreateRayLaser(i, UnityEngine.Random.Range(duration *2 / 3f, duration)));
                }

                // Adding the cooldown instead of resetting keeps the overshoot: a timer at -0.02
                // with cooldown 5 becomes 4.98.
                m_FireCooldown += this.cooldown;
            }
        }

        base.OnUpdate();
    }

    private IEnumerator _CreateRayLaser(int i, float delay)
    {
        yield return new WaitForSeconds(delay);
        // The emitter index is resolved only after the delay, and every shot shares the same
        // attackInfo.
        this.rays[i].Attack( attackInfo);        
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
        autoCast = true;
    }

    protected override void OnReinit()
    {
        autoCast = false;
        if (Common.isInBattle)
        {
            VS2BattleMain.instance.StartCoroutine(this._StartCastSkill(1));
        }
    }

    protected override void OnInit(XmlElement skillNode, XmlElement skillBaseAttrNode, XmlElement skillLevelUpAddNode, XmlElement skillStarUpAddNode, SkillAttrCharGain attrCharGain)
    {
        base.mode = SkillMode.TriggerCast;
        autoCast = false;
        if (Common.isInBattle)
        {
            VS2BattleMain.instance.StartCoroutine(this._StartCastSkill(1));
        }

        this.attackInfo.LoadSkill(skillBaseAttrNode, skillLevelUpAddNode, skillStarUpAddNode, this.part, this.level, this.star, attrCharGain);
        this.flyerTypeName = VSUtils.ReadAttrStr(skillBaseAttrNode, "bullet", flyerTypeName);

        // An empty or missing skillPointName attribute leaves rays empty, so volleys start no
        // attacks.
        string skillPointName = VSUtils.ReadAttrStr(skillBaseAttrNode, "skillPointName", string.Empty);
        if (skillPointName != string.Empty)
        {
            for (int i = 0; i < unit.transform.childCount; i++)
            {
                // Every matching child gets its own emitter; there is no break after the first
                // match.
                if (unit.transform.GetChild(i).name.StartsWith(skillPointName))
                {
                    GameObject go = BulletManager.CreateUnmanaged(this.flyerTypeName, this.unit);
                    go.name = "Ray";
                    RayPierce rayPierce = go.GetComponent<RayPierce>();
                    rayPierce.transform.SetParent(this.unit.transform.GetChild(i));
                    rayPierce.transform.localPosition = Vector3.zero;
                    rayPierce.transform.localEulerAngles = Vector3.zero;
                    rayPierce.Init(this.unit);
                    rays.Add(rayPierce);
                }
            }
        }
        this.playerId = this.unit.playerId;

        this.channel = -1;
        if (unit.GetComponent<VSUnitAI>())
        {
            this.channel = unit.GetComponent<VSUnitAI>().channel;
        }
    }
}
