/*
 * Shield hit points sit in front of a unit, with their own defence, resistances and timed
 * regeneration. CreateShield instantiates the prefab, Init attaches and sizes it on a unit, and
 * Start builds the glow and shine effects and fills curHp, but only in battle. TakeDamage lowers
 * curHp or calls Broken, which starts repair mode. Update then regenerates in half-second cycles
 * and calls Repair once the shield is full. The timers m_StartRTimer and m_RTimer are shared by
 * TakeDamage, Update, Repair and Broken, so each of them resets the others' countdowns.
 */
using UnityEngine;
using System.Collections.Generic;


public class Shield : MonoBehaviour 
{
    /// <summary>
    /// Current shield points. TakeDamage lowers it and Update raises it; only the normal
    /// regeneration branch clamps it to hp, while the repair branch hands off to Repair, which sets
    /// it to hp.
    /// </summary>
    [HideInInspector]
    public int           curHp = 0;
    [HideInInspector]
    public int           hp = 0;
    [HideInInspector]
    public int           defence = 0;
    /// <summary>
    /// Regeneration per second. Update adds RECOVERY_CYCLE * rps per cycle, so rps 10 gives 5
    /// points every half second.
    /// </summary>
    [HideInInspector]
    public float         rps = 0f;
    /// <summary>
    /// Set by Broken and by hiding the shield. While true, IsWork reports false and Update uses the
    /// faster repair branch.
    /// </summary>
    [HideInInspector]
    public bool          inRepiar = false;
    /// <summary>
    /// A radius of zero is derived in Init from the unit's bound radius or from the other axis.
    /// </summary>
    [HideInInspector]
    public float         shieldRadiusX = 0f;
    [HideInInspector]
    public float         shieldRadiusY = 0f;
    [HideInInspector]
    public float         shieldOffsetX = 0f;
    [HideInInspector]
    public float         shieldOffsetY = 0f;
    public ResistanceList resistanceList = new ResistanceList();
    public Unit          unit;
    public GameObject    shineEffectProto;
    public GameObject    onEffectProto;
    private ShieldOnEffect m_EffectOn;
    [HideInInspector]
    public float         sizeScale = 1f;
    

    private List<ShieldShineEffect> m_EffectShine = new List<ShieldShineEffect>();
    private const float RECOVERY_CYCLE = 0.5f;
    /// <summary>
    /// Delay after any hit before normal regeneration resumes; it also becomes the first cycle
    /// length after a hit that gets through.
    /// </summary>
    private const float RECOVERY_STOP_ON_DAMAGE = 3f;
    private const float RECOVERY_FACTOR_IN_REPAIR = 2f;
    /// <summary>
    /// Counts down inside one regeneration cycle. Update adds RECOVERY_CYCLE to it instead of
    /// resetting it, so time left over from long frames carries over.
    /// </summary>
    float        m_RTimer = 0;
    float        m_StartRTimer = 0;//多少秒后才恢复

    /// <summary>
    /// Loads the prefab from Resources and returns its Shield component, or null if the prefab is
    /// missing. The unit is still unset, so Init must run before Start or Start builds nothing.
    /// </summary>
    public static Shield CreateShield()
    {
        string shieldPath = "Common/Shield";
        GameObject shieldObj = Resources.Load<GameObject>(shieldPath);
        if (shieldObj == null)
        {
            Debug.LogError("Load Skill/Shield fail: " + shieldPath);
            return null;
        }
        GameObject shieldInstance = Instantiate(shieldObj);
        shieldInstance.name = "Shield";
        Shield shield = shieldInstance.GetComponent<Shield>();
        return shield;
    }

    /// <summary>
    /// Only Start assigns this. While it is null the effects are not built either, and Renew,
    /// Repair and Broken return without doing anything.
    /// </summary>
    Collider2D      _shieldCollider = null;

    /// <summary>
    /// Radii over 250 dim the glow and shine effects to 0.66 alpha so large shields don't overpower
    /// the screen.
    /// </summary>
    bool            _shieldBigSize = false;

    /// <summary>
    /// Restores full points, leaves repair mode and shows the glow. The object is hidden when hp is
    /// 0. It uses the collider and effect that Start created.
    /// </summary>
    public void Reinit()
    {
        curHp = hp;
        inRepiar = false;
        _shieldCollider.enabled = true;
        m_EffectOn.gameObject.SetActive(true);
        m_RTimer = 0;
        if (hp == 0)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);

        _invincible = false;
    }

    /// <summary>
    /// 从飞行状态回来后的恢复
    /// </summary>
    public void Renew()
    {
        if (_shieldCollider == null)
            return;
        if (curHp > 0)
        {
            gameObject.SetActive(true);
            inRepiar = false;
            _shieldCollider.enabled = true;
            m_EffectOn.gameObject.SetActive(true);
        }
    }

    bool    _invincible = false;
    /// <summary>
    /// While on, TakeDamage returns 0 before any timer or dodge logic. Turning it off also hides
    /// the object and sets inRepiar, and an inactive object gets no Update, so Renew or Reinit is
    /// needed to bring it back.
    /// </summary>
    public void Invincible(bool yes)
    {
        gameObject.SetActive(yes);
        inRepiar = !yes;
        _invincible = yes;
    }

    /// <summary>
    /// 在飞行状态
    /// </summary>
    /// <param name="yes"></param>
    public void EnableShield(bool yes)
    {
        gameObject.SetActive(yes);
        inRepiar = !yes;
    }


    /// <summary>
    /// Example: both radii zero and boundRadius 100 give 100 * 1.1 + 50 = 160 for each axis. A
    /// single zero axis copies the other one.
    /// </summary>
    public void Init(Unit u)
    {
        unit = u;
        gameObject.layer = LayerManager.GetLayer(unit).unitLayer;
        transform.parent = null;
        if (shieldRadiusX == 0 && shieldRadiusY == 0)
        {
            shieldRadiusX = shieldRadiusY = unit.boundRadius * 1.1f + 50;
        }
        else if (shieldRadiusY == 0)
        {
            shieldRadiusY = shieldRadiusX;
        }
        else if (shieldRadiusX == 0)
        {
            shieldRadiusX = shieldRadiusY;
        }
        // Scale is set while unparented, and SetParent keeps the world transform, so the world
        // size equals shieldRadiusX whatever the unit's own scale is. Only X is used for both
        // axes.
        transform.localScale = new Vector3(shieldRadiusX, shieldRadiusX);
        transform.SetParent (u.transform);
        // Set after parenting, so the offset is in the unit's local space.
        transform.localPosition = new Vector3(shieldOffsetX, shieldOffsetY, 0);
        transform.localEulerAngles = Vector3.zero;
        // Outside battle the shield is always hidden; in battle it is hidden only when it has no
        // hp.
        if (!Common.isInBattle)
            gameObject.SetActive(false);
        else
        {
            if (hp <= 0)
                gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies the same visibility rule as the end of Init, for use after hp has been recalculated.
    /// </summary>
    public void Recalc()
    {
        if (!Common.isInBattle)
            gameObject.SetActive(false);
        else
        {
            if (hp <= 0)
                gameObject.SetActive(false);
        }
    }

    void Start()
    {
        if (unit == null)
        {
            return; //createshield的时候缺少有Init
        }
        // Outside battle nothing is built, so the collider stays null and the state-changing
        // methods become no-ops.
        if (!Common.isInBattle)
            return;
        _shieldCollider = GetComponent<Collider2D>();
        Color factionColor = Common.factions[unit.faction].mainColor;
        _shieldBigSize = shieldRadiusX > 250;
        GameObject onEffectObj = Instantiate(onEffectProto);
        onEffectObj.transform.SetParent(transform);
        // Effects are parented to the shield, so this scale is relative to the radius-scaled
        // shield.
        onEffectObj.transform.localScale = Vector3.one * 2.35f;
        onEffectObj.transform.localPosition = new Vector3(0, 0, -0.1f);
        onEffectObj.transform.localEulerAngles = Vector3.zero;
        m_EffectOn = onEffectObj.GetComponent<ShieldOnEffect>();
        m_EffectOn.alphaScale = _shieldBigSize ? 0.66f : 1;
        m_EffectOn.SetColor(factionColor);
        Effect.SetOrder(unit, m_EffectOn.gameObject, 30);
        // Three shine effects let overlapping hits flash at the same time; _FindShine chooses
        // which one plays.
        for (int i = 0; i < 3; i++)
        {
            GameObject shineObj = Instantiate(shineEffectProto);
            shineObj.transform.SetParent(m_EffectOn.transform);
            shineObj.transform.localScale = Vector3.one;
            shineObj.transform.localPosition = new Vector3(0, 0, -0.01f);
            shineObj.transform.localEulerAngles = new Vector3(0, 0, -30);
            ShieldShineEffect shine = shineObj.GetComponent<ShieldShineEffect>();
            m_EffectShine.Add(shine);
            shine.alphaScale = _shieldBigSize ? 0.66f : 1;
            shine.SetColor(factionColor);
            Effect.SetOrder(unit, shineObj, 30);
        }

        // curHp is first filled here, after Init has had the chance to receive hp through
        // ShieldInfo.Apply.
        curHp = hp;
        if (hp == 0)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// 当有伤害
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="info">伤害种类</param>
    /// <param name="attackPos">攻击者位置,世界坐标</param>
    /// <returns> 返回溢出的伤害量 </returns>
    public int TakeDamage(int damage, AttackInfo info, bool crit, Vector3 attackPos, Unit fromUnit, IDamageSource damageSource)
    {
        if (!Common.isInBattle)
            return 0;
        if (_invincible)
            return 0;

        int overed = 0;

        if (damage <= 0)
            return 0;

        m_StartRTimer = RECOVERY_STOP_ON_DAMAGE;
        m_RTimer = RECOVERY_CYCLE;
        if (unit.dodge > 0)
        {
            float dodgeProb = unit.dodge;
            dodgeProb *= DodgeProbScale.Get(info.damageType);
            // Dodge chance is a percentage scaled per damage type; 99.999 or more skips the roll
            // and always dodges.
            if (dodgeProb >= 99.999f || Random.Range(0, 100f) < dodgeProb)
            {
                BattleTextPopManager.DrawGoodState(CibaLocalization.GetScene("Dodge"), unit.faction, attackPos, false);
                return 0;
            }
        }
        int lastDamage = AttackInfo.DamageOnDefence(damage, info, defence, DefenceType.Shield, resistanceList);
        unit.OnShieldDamageBy(fromUnit, damageSource, lastDamage);
        if (lastDamage > 0)
        {
            // Overrides the half-cycle set above, so after a non-breaking hit normal regeneration
            // waits 3 s on m_StartRTimer and then another 3 s on this timer before the first tick.
            // Broken resets this timer to 0.5 when the hit breaks the shield.
            m_RTimer = RECOVERY_STOP_ON_DAMAGE;
            if (lastDamage >= curHp)
            {
                overed = lastDamage - curHp;
                Broken(attackPos);
            }
            else
            {
                BattleTextPopManager.DrawDamageShield(lastDamage, unit.faction, attackPos, crit);
                curHp -= lastDamage;
            }
            Vector3 dir = attackPos - unit.transform.position;
            float hitAngle = CibaDir2D.DirToAngle(dir);
            hitAngle = Mathf.Repeat(hitAngle, 360);
            // Snaps the hit direction to a multiple of 60 degrees. Example: 95 / 60 = 1.58 rounds
            // to 2, so the flash plays at 120.
            hitAngle = Mathf.RoundToInt(hitAngle / 60) * 60;
            m_EffectShine[_FindShine()].Play(hitAngle);
        }
        return overed;
    }
    /// <summary>
    /// Returns the first shine that isn't playing. If all are playing, it returns the one with the
    /// least play time left, so a busy shine gets cut short.
    /// </summary>
    private int _FindShine()
    {
        int focus = -1;
        float minLeftTime = 9999;
        for (int i = 0; i < m_EffectShine.Count; ++i)
        {
            if (m_EffectShine[i].playLeftTime < minLeftTime)
            {
                focus = i;
                minLeftTime = m_EffectShine[i].playLeftTime;
            }
            if (!m_EffectShine[i].inPlay)
                return i;
        }
        return focus;
    }
    public void Update()
    {
        if (Common.pause || !Common.isInBattle)
            return;
        // Pins the world rotation to a fixed value so the shield doesn't turn with its unit.
        transform.eulerAngles = Vector3.one;
        if (m_StartRTimer > 0)
        {
            m_StartRTimer -= Time.deltaTime;
        }
        // Repair branch: an rps of zero or less falls back to 5. Each cycle adds (int)(0.5 * rate
        // * 2), which equals the rate, so rps 5 restores 5 points per half second. Reaching hp
        // hands off to Repair.
        if (inRepiar)
        {
            float repairSpeed = rps;
            if (repairSpeed <= 0)
                repairSpeed = 5f;
            m_RTimer -= Time.deltaTime;
            if (m_RTimer < 0)
            {
                m_RTimer = m_RTimer + RECOVERY_CYCLE;
                curHp += (int)(RECOVERY_CYCLE * repairSpeed * RECOVERY_FACTOR_IN_REPAIR);
                if (curHp >= hp)
                    Repair();
            }
        }
        else if (m_StartRTimer <= 0)
        {
            // Normal branch: it runs only after the post-hit delay. The per-cycle gain is
            // truncated, so rps 3 gives (int)1.5 = 1 point per cycle.
            m_StartRTimer = 0;
            if (rps > 0)
            {
                m_RTimer -= Time.deltaTime;
                if (m_RTimer < 0)
                {
                    m_RTimer += RECOVERY_CYCLE;
                    curHp += (int)(RECOVERY_CYCLE * rps);
                    if (curHp > hp)
                        curHp = hp;
                }
            }
        }
    }

    /// <summary>
    /// The shield blocks only while it has points and is not repairing or hidden.
    /// </summary>
    public bool IsWork()
    {
        return curHp > 0 && !inRepiar;
    }

    /// <summary>
    /// 恢复
    /// </summary>
    public void Repair()
    {
        if (_shieldCollider == null)
            return;

        inRepiar = false;
        m_RTimer = RECOVERY_CYCLE;
        _shieldCollider.enabled = true;
        m_EffectOn.gameObject.SetActive(true);
        curHp = hp;
        BattleTextPopManager.DrawGoodState(CibaLocalization.GetScene("ShieldRepair"), unit.faction, transform.position, false);
    }


    /// <summary>
    /// 被击破
    /// </summary>
    public void Broken(Vector3 attackPos)
    {
        if (_shieldCollider == null)
            return;
        curHp = 0;
        BattleTextPopManager.DrawBadState(CibaLocalization.GetScene("ShieldBroken"), unit.faction, attackPos, true);
        inRepiar = true;
        m_RTimer = RECOVERY_CYCLE;
        _shieldCollider.enabled = false;
        m_EffectOn.gameObject.SetActive(false);
        Color factionColor = Common.factions[unit.faction].mainColor;
        EffectManager.CreateEffect("ShieldExplode", unit.unitSize.ToString(), factionColor, unit.style, unit.position, 1.0f);
    }
    
}
