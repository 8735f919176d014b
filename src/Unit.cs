/*
 * Defines the abstract base for battle units and two helper classes that compute their stats. A
 * unit's lifecycle runs through the state field: Init and Reinit set Borning, Valid moves Borning
 * to Valid, and Free sets Free; damage only lands on a Valid unit, and Fire, FaceTo, AimTo and
 * AimTarget also require it. Control calls such as MoveTo, Fire and AimTo do not act themselves
 * but forward to delegates that components register through the Reg methods. Damage enters through
 * TakeDamage, which lowers curHp in TakeDamageNormal, notifies buffs, the attacker and the damage
 * source, and on a kill credits the killer and the other recorded attackers. UnitGainInfo reads
 * per-part stats from XML; UnitMainInfo sums them and writes hp, defence, power supply and dodge
 * onto a Unit in Apply.
 */
#define ADDPOS
using UnityEngine;
using CibaPool;
using CibaLibs;
using System;
using System.Collections.Generic;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using Pathfinding;
using Scenario;
using SpecialEffect;
using Map;

public abstract class Unit : MonoBehaviour
{
    [HideInInspector]
    public string unitName = string.Empty;
    /// <summary>
    /// Lifecycle state read by isValid, isAlive and isDie; Init, Reinit, Valid and Free are the
    /// methods here that change it.
    /// </summary>
    [HideInInspector]
    public UnitState state;
    [HideInInspector]
    public int faction;
    [HideInInspector]
    public int playerId;

    [HideInInspector] public int level;
    [HideInInspector]
    public Style style;
    [HideInInspector]
    public int curHp;
    [HideInInspector]
    public int hp;
    [HideInInspector]
    public int defence;
    /// <summary>
    /// Added to defence by defenceBuffed, which is the value TakeDamageNormal passes to the defence
    /// formula.
    /// </summary>
    [HideInInspector]
    public int defenceBuffAdd;
    [HideInInspector]
    public int powerSupply;
    [HideInInspector]
    public Shield shield;
    [HideInInspector]
    public float boundRadius;
    [HideInInspector]
    public Bounds bound;
    [HideInInspector]
    public Unit targetLocked;
    [HideInInspector]
    public bool inTelport;
    public ResistanceList resistanceList = new ResistanceList();
    public EngineInfo engine = new EngineInfo();
    public UnitMainInfo mainInfo = new UnitMainInfo();
    public ShieldInfo shieldInfo = new ShieldInfo();
    [HideInInspector]
    public SkillList skillList = new SkillList();
    [HideInInspector]
    public BuffList buffList = new BuffList();

    [HideInInspector]
    public UnitClass unitClass;
    [HideInInspector]
    public UnitType unitType = UnitType.Ship;
    [HideInInspector]
    public UnitSize unitSize = UnitSize.Middle;
    /// <summary>
    /// Percent chance of ignoring a hit in TakeDamageNormal, compared against a roll from 0 to 100;
    /// UnitMainInfo.Apply caps it at 80.
    /// </summary>
    [HideInInspector]
    public float dodge;
    [HideInInspector]
    public float hpBarPos;
    [HideInInspector]
    public float hpBarLen;

    public UnitDieDelegate onDie;

    /// <summary>
    /// Distinct valid attackers that have hit this unit since the last Clear or Reinit; when the
    /// unit dies, each one other than the killer gets OnKillAssist.
    /// </summary>
    protected List<Unit> unitTakeDamage = new List<Unit>();

    public bool isValid {
        get { return state == UnitState.Valid; }
    }
    public bool isAlive
    {
        get { return state == UnitState.Valid && curHp > 0; }
    }
    public bool isDie
    {
        get { return state == UnitState.Dying || state == UnitState.Free; }
    }
    public int defenceBuffed
    {
        get { return defenceBuffAdd + defence; }
    }

    public Transform tempEffectNode { get; protected set; }
    /// <summary>
    /// Treats UnitType as bit flags: true when the argument shares any bit with this unit's type,
    /// so a combined mask matches several types at once.
    /// </summary>
    public bool IsTypeUnit(UnitType type) { return ((type & unitType) != 0); }

    public bool isBase
    {
        get { return this.unitSize == UnitSize.Huge; }
    }
    public bool isHuge {
        get { return this.unitSize == UnitSize.Huge; }
    }
    /// <summary>
    /// Relies on the declaration order of UnitSize, so every size ordered at or after VeryLarge
    /// counts.
    /// </summary>
    public bool isVeryLarge
    {
        get { return this.unitSize >= UnitSize.VeryLarge; }
    }
    public bool isSpecial {
        get { return this.unitType == UnitType.Building || this.unitType == UnitType.Base; }
    }

    public DefenceType defenceType {
        get { return this.mainFrame.defenceType; }
    }

    public MainFrame mainFrame;
    [HideInInspector]
    public Vector3 position;
    [HideInInspector]
    public float rotateZ;
    [HideInInspector]
    public Vector3 up;

    /// <summary>
    /// Point ahead of the unit along up at 1.25 bound radii; with radius 2 and a unit-length up, it
    /// lies 2.5 units from the centre.
    /// </summary>
    public Vector3 front
    {
        get { return position + up * boundRadius * 1.25f; }
    }
    public float faceAngle
    {
        get { return rotateZ; }
    }
    public Vector3 faceDir
    {
        get { return up; }
    }

    protected UnitFireDelegate onFire;
    protected UnitMoveDelegate onMove;
    protected UnitFaceToDelegate onFaceTo;
    protected UnitMoveToDelegate onMoveTo;
    protected UnitAimToDelegate onAimTo;
    protected UnitAimTargetDelegate onAimTarget;

    public bool inMoving { get { return mainFrame.inMoving; } }
    public Vector3 velocity { get { return mainFrame.velocity; } }
    public float speed { get { return mainFrame.speed; } }

    /// <summary>
    /// Only one persistence slot is defined, with index 0 for the engine; FluxSetPersistence takes
    /// such an index.
    /// </summary>
    public const int FLUX_PERSISTENCE_TYPE_COUNT = 1;
    public const int FLUX_PERSISTENCE_TYPE_ENGINE = 0;

    /// <summary>
    /// In this base class no unit is fluxable or overloaded, and the flux setters below do nothing.
    /// </summary>
    public virtual bool Fluxable() { return false; }
    public virtual bool IsOverload() { return false; }

    public virtual void FluxAddCoolabe(float flux) { }
    public virtual void FluxSetPersistence(int fluxId, float flux) { }

	/// <summary>
	/// Moves only from Borning, so calling it on a Free or already Valid unit changes nothing.
	/// </summary>
	public void Valid()
	{		
		if(state == UnitState.Borning)
		{
			state = UnitState.Valid;
		}
	}
    /// <summary>
    /// Creates a TempEffect child at the unit's origin for tempEffectNode, and adds a kinematic
    /// Rigidbody2D when none exists, so the object's colliders follow the transform without being
    /// driven by physics forces.
    /// </summary>
    protected void Awake()
    {
        var tempNode = new GameObject("TempEffect");
        tempNode.transform.parent = transform;
        tempNode.transform.localPosition = Vector3.zero;
        tempEffectNode = tempNode.transform;

        if (this.GetComponent<Rigidbody2D>() == null) {
            var body = this.gameObject.AddComponent<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Kinematic;
        }
    }
    /// <summary>
    /// Resets bound radius, level to 1, hp and defence, empties skills, buffs and the attacker
    /// list, and destroys the shield component if one is set; curHp and state are left as they are.
    /// </summary>
    public virtual void Clear()
    {
        boundRadius = 0;
        level = 1;
        this.hp = 0;
        defence = 0;
        skillList.Clear();
        buffList.Clear();
        if (shield != null) {
            Destroy(shield);
        }
        unitTakeDamage.Clear();
    }
    
	/// <summary>
	/// Drops any locked target and resyncs the cached position and angle from the transform, so
	/// they match before the next Update runs.
	/// </summary>
	private void OnEnable() {
        targetLocked = null;
        this.position = this.transform.position;
        this.rotateZ = this.transform.eulerAngles.z;
    }

    private void Start()
    {
        position = this.transform.position;
        rotateZ = this.transform.eulerAngles.z;
    }

    /// <summary>
    /// Reuses the TextDraw component or adds one on first use, then shows the text at the unit's
    /// current position.
    /// </summary>
    protected void ShowText(string text)
    {
        var textDraw = this.GetComponent<TextDraw>();
        if (textDraw == null) {
            textDraw = this.gameObject.AddComponent<TextDraw>();
        }
        textDraw.Show(text, 0.8f, this.transform.position, 0f, 1f, 0f);
    }
    public abstract void Recalc();

    /// <summary>
    /// Passing isReg false removes the handler instead; removing a handler that was never added
    /// leaves the delegate unchanged. The other Reg methods follow the same pattern.
    /// </summary>
    public virtual void RegFire(UnitFireDelegate call, bool isReg = true)
    {
        if (isReg) {
            this.onFire += call;
        } else {
            this.onFire -= call;
        }
    }
    public virtual void RegMove(UnitMoveDelegate call, bool isReg = true)
    {
        if (isReg)
        {
            this.onMove += call;
        }
        else
        {
            this.onMove -= call;
        }
    }
    public virtual void RegFaceTo(UnitFaceToDelegate call, bool isReg = true)
    {
        if (isReg)
        {
            this.onFaceTo += call;
        }
        else
        {
            this.onFaceTo -= call;
        }
    }
    public virtual void RegAimTo(UnitAimToDelegate call, bool isReg = true)
    {
        if (isReg)
        {
            this.onAimTo += call;
        }
        else
        {
            this.onAimTo -= call;
        }
    }
    public virtual void RegAimTarget(UnitAimTargetDelegate call, bool isReg = true)
    {
        if (isReg)
        {
            this.onAimTarget += call;
        }
        else
        {
            this.onAimTarget -= call;
        }
    }
    public virtual void RegMoveTo(UnitMoveToDelegate call, bool isReg = true)
    {
        if (isReg)
        {
            this.onMoveTo += call;
        }
        else
        {
            this.onMoveTo -= call;
        }
    }
    /// <summary>
    /// Runs after damage has landed: this unit's buffs react only while it is Valid, a valid
    /// attacker is recorded once and its buffs are told about the hit, then the damage source is
    /// notified. OnShieldDamageBy and OnArmorDamageBy keep the same order for their kinds of
    /// damage.
    /// </summary>
    public void OnDamageBy(Unit attacker, IDamageSource damageSource, int realDamage)
    {
        if (this.isValid) {
            buffList.OnDamageBy(attacker, damageSource, realDamage);
        }

        if (attacker != null && attacker.isValid) {
            if (!unitTakeDamage.Contains(attacker)) {
                unitTakeDamage.Add(attacker);
            }
            attacker.buffList.OnDamageOn(this, damageSource, realDamage);
        }

        if (damageSource != null) {
            damageSource.OnDamageOn(this, realDamage);
        }
    }

    public void OnShieldDamageBy(Unit attacker, IDamageSource damageSource, int realDamage)
    {
        if (this.isValid) {
            buffList.OnShieldDamageBy(attacker, damageSource, realDamage);
        }

        if (attacker != null && attacker.isValid) {
            if (!unitTakeDamage.Contains(attacker)) {
                unitTakeDamage.Add(attacker);
            }
            attacker.buffList.OnShieldDamageOn(this, damageSource, realDamage);
        }

        if (damageSource != null) {
            damageSource.OnShieldDamageOn(this, realDamage);
        }
    }

    public void OnArmorDamageBy(Unit attacker, IDamageSource damageSource, int realDamage) {
        if (this.isValid) {
            buffList.OnArmorDamageBy(attacker, damageSource, realDamage);
        }

        if (attacker != null && attacker.isValid) {
            if (!unitTakeDamage.Contains(attacker)) {
                unitTakeDamage.Add(attacker);
            }
            attacker.buffList.OnArmorDamageOn(this, damageSource, realDamage);
        }

        if (damageSource != null) {
            damageSource.OnArmorDamageOn(this, realDamage);
        }
    }

    /// <summary>
    /// Skips the hit outside battle, on a unit that is not Valid, when the attack info ignores this
    /// unit, or when hp is already 0. A dodged hit still reaches OnDamageBy with 0 damage, so the
    /// attacker is recorded anyway. If hp reaches 0, the killer gets OnKillEnemy and every other
    /// valid recorded attacker gets OnKillAssist; if A and B both hit and B lands the last blow, B
    /// is credited with the kill and A with the assist.
    /// </summary>
    public virtual void TakeDamage(int damage, AttackInfo info, bool crit, Vector3 attackPos, Unit fromUnit, IDamageSource damageSource)
    {
        if (!Common.isInBattle) {
            return;
        }

        if (!this.isValid) {
            return;
        }
        if (info.IsIgnore(this)) {
            return;
        }
        if (this.curHp <= 0) {
            return;
        }
        int realDamage = TakeDamageNormal(damage, info, crit, attackPos);
        this.OnDamageBy(fromUnit, damageSource, realDamage);
        if (this.curHp <= 0) {
            if (fromUnit != null && fromUnit.isValid) {
                fromUnit.OnKillEnemy(this);
            }
            // fromUnit is already in the list because OnDamageBy has just added it, so it has to
            // be excluded explicitly here.
            unitTakeDamage.ForEach(delegate(Unit u) {
                if (u != null && u != fromUnit && u.isValid) {
                    u.OnKillAssist(this);
                }
            });
        }
    }
    public virtual void OnKillEnemy(Unit unitKilled) {

    }
    public virtual void OnKillAssist(Unit unitKilled) {

    }

    /// <summary>
    /// Bypasses dodge, defence, resistances and every buff, attacker and kill notification; it only
    /// subtracts, clamps hp at 0 and shows the number.
    /// </summary>
    public virtual void TakeDamageSimple(int damage, Vector3 attackPos)
    {
        if (!this.isValid) {
            return;
        }
        if (damage <= 0) {
            return;
        }

        this.curHp -= damage;
        if (this.curHp < 0) {
            this.curHp = 0;
        }
        BattleTextPopManager.DrawDamageUnit(damage, faction, attackPos);
    }

    //返回最终实际伤害
    protected virtual int TakeDamageNormal(int damage, AttackInfo info, bool crit, Vector3 attackPos)
    {
        if (!this.isValid) {
            return 0;
        }
        if (damage <= 0) {
            return 0;
        }
        // Dodge is scaled per damage type and then rolled as a percentage: dodge 30 with a scale
        // of 0.5 gives 15, and the hit is dodged when the roll is below 15. A scaled value of
        // 99.999 or more always dodges without rolling.
        if (dodge > 0) {
            float dodge = this.dodge;
            dodge = dodge * DodgeProbScale.Get(info.damageType);
            if (dodge >= 99.999f || UnityEngine.Random.Range(0f, 100f) < dodge) {
                BattleTextPopManager.DrawGoodState(CibaLocalization.GetScene("Dodge"), this.faction, attackPos);
                return 0;
            }
        }
        // Damage after defence and resistances comes from AttackInfo.DamageOnDefence; curHp is
        // then clamped at 0, so the returned value can be larger than the hp actually removed.
        int realDamage = AttackInfo.DamageOnDefence(damage, info, this.defenceBuffed, this.defenceType, this.resistanceList);

        this.curHp -= realDamage;
        if (this.curHp < 0) {
            this.curHp = 0;
        }

        BattleTextPopManager.DrawDamageUnit(realDamage, this.faction, attackPos, crit);

        return realDamage;
    }
    /// <summary>
    /// Caches position with z flattened to 0, facing and angle on every unpaused frame, even for
    /// units that are not Valid; skills and buffs tick only while the unit is Valid.
    /// </summary>
    public virtual void Update() {
        if (Common.pause) {
            return;
        }
        this.position = this.transform.position;
        this.position.z = 0;

        this.up = this.transform.up;
        this.rotateZ = this.transform.eulerAngles.z;
        if (!this.isValid) {
            return;
        }
        skillList.Update();
        buffList.Update();
    }

    /// <summary>
    /// Reused buffer for the raycast below, so that call allocates nothing; hits beyond 16 are
    /// dropped.
    /// </summary>
    private RaycastHit2D[] __tempHits = new RaycastHit2D[16];
    /// <summary>
    /// A ray with zero direction acts as a point query at the unit's position against its layer's
    /// unit mask, and the method returns true when any hit collider carries a working Shield. A
    /// unit whose own shield is working reports false right away.
    /// </summary>
    public bool IsProjectByOtherShield()
    {
        if (this.shield != null && this.shield.IsWork()) {
            return false;
        }

        int count = Physics2D.RaycastNonAlloc(this.transform.position, Vector2.zero, __tempHits, float.PositiveInfinity, LayerManager.GetLayer(this).unitMask);
        for (int i = 0; i < count; i++) {
            if (__tempHits[i].collider != null && __tempHits[i].collider.GetComponent<Shield>() 
                && __tempHits[i].collider.GetComponent<Shield>().IsWork()) {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Ignored during teleport. Unlike Fire or FaceTo it does not require the Valid state, and it
    /// does nothing when no handler is registered.
    /// </summary>
    public virtual void MoveTo(Vector3 destPos)
	{
        if (inTelport) {
            return;
        }
        if (this.onMoveTo != null) {
            this.onMoveTo(destPos);
        }
    }
    /// <summary>
    /// Every control except Release also triggers buffList.OnFire, after the fire handlers have
    /// run.
    /// </summary>
    public virtual void Fire(FireControl fire)
	{
        if (!this.isValid) {
            return;
        }
        if (inTelport) {
            return;
        }
        if (this.onFire != null) {
            this.onFire(fire);
        }
        if (fire != FireControl.Release) {
            buffList.OnFire();
        }
    }

    public virtual void Move(MoveControl mode) {
        if (inTelport) {
            return;
        }
        if (this.onMove != null) {
            this.onMove(mode);
        }
	}
    public virtual void FaceTo(Vector3 dir) {
        if (!this.isValid) {
            return;
        }
        if (inTelport) {
            return;
        }
        if (this.onFaceTo != null) {
            this.onFaceTo(dir);
        }
	}
    public virtual void AimTo(Vector3 dir) {
        if (!this.isValid) {
            return;
        }
        if (inTelport) {
            return;
        }
        if (this.onAimTo != null) {
            this.onAimTo(dir);
        }
    }

    public virtual void AimTarget(Unit target) {
        if (!this.isValid) {
            return;
        }
        if (inTelport) {
            return;
        }
        if (this.onAimTarget != null) {
            this.onAimTarget(target);
        }
    }

	public virtual void Teleport(Vector3 position, Vector3 face) {

	}

	/// <summary>
	/// Sets the cached position, angle and up directly and passes the same values to
	/// mainFrame.Reset; the cache is overwritten from the transform on the next unpaused Update.
	/// </summary>
	public virtual void ResetPosition(Vector3 position, Vector3 face)
	{
		this.position = position;
		rotateZ = face.DirToAngle();
		this.up = face;
		mainFrame.Reset(position, face);
	}
    public virtual void StartSmoke()
    {
        
    }
    public virtual void StopSmoke() {
        
    }

    public virtual void StartHullDamage()
    {		
       
    }

    public virtual void StopHullDamage()
    {
        
    }
    /// <summary>
    /// Marks the unit Free, zeroes hp, frees skills and hands the unit to UnitManager.Free before
    /// clearing buffs; afterwards isDie is true and every Valid-gated call is ignored.
    /// </summary>
    public virtual void Free() {
        state = UnitState.Free;
        this.curHp = 0;
        skillList.Free();
        UnitManager.Free(this);
        buffList.Clear();
    }

    /// <summary>
    /// Restores curHp to the current hp, resets the shield and the engine speed and acceleration
    /// buffs, and forgets past attackers. It ends in Borning, so Valid must be called before the
    /// unit can take damage or fire.
    /// </summary>
    public virtual void Reinit() {
        if (shield) {
            shield.Reinit();
        }
        this.curHp = hp;
        this.StopSmoke();
        engine.moveSpeedBuffAdd = 0f;
        engine.accelerationBuffAdd = 0f;
        unitTakeDamage.Clear();
        skillList.Reinit();
        state = UnitState.Borning;
    }
    public virtual void Init()
    {
        state = UnitState.Borning;
    }
}

/// <summary>
/// Holds each stat in three layers: Self from the main part, Base summed from the other parts, and
/// Char computed in Apply from percentage and flat bonuses.
/// </summary>
public class UnitMainInfo
{
    public int hpSelf;
    public int hpBase;
    public int hpChar;
    public int powerSupplySelf;
    public int powerSupplyBase;
    public int powerSupplyChar;
    public int defenceSelf;
    public int defenceBase;
    public int defenceChar;
    public float dodgeSelf;
    public float dodgeBase;

    public int hpAdd;
    public float hpAddPercent;
    public int powerSupplyAdd;
    public int defenceAdd;
    public float defenceAddPercent;
    public float dodgeAdd;

    public DefenceType defenceType;

    public ResistanceListInfo resistanceListInfo = new ResistanceListInfo();

    /// <summary>
    /// Leaves the Char totals, defenceType and resistanceListInfo untouched; Apply recomputes the
    /// Char values and LoadInfo sets defenceType.
    /// </summary>
    public void Clear() {
        hpSelf = 0;
        powerSupplySelf = 0;
        defenceSelf = 0;
        dodgeSelf = 0f;

        hpBase = 0;
        powerSupplyBase = 0;
        defenceBase = 0;
        dodgeBase = 0f;

        hpAdd = 0;
        hpAddPercent = 0f;
        powerSupplyAdd = 0;
        defenceAdd = 0;
        defenceAddPercent = 0f;
        dodgeAdd = 0f;
    }
    public void LoadInfo(XmlElement infoNode) {
        defenceType = infoNode.ReadAttrEnum<DefenceType>("defenceType");
    }
    /// <summary>
    /// The main part overwrites the Self values while every other part adds into Base, so repeating
    /// the main part keeps one copy but repeating any other part counts it again; fluxCapacityBase
    /// is not carried over.
    /// </summary>
    public void Add(UnitGainInfo other, bool isMainPart = false) {
        if (isMainPart) {
            this.hpSelf = other.hpBase;
            this.powerSupplySelf = other.powerSupplyBase;
            this.defenceSelf = other.defenceBase;
            this.dodgeSelf = other.dodgeBase;
        } else {
            this.hpBase += other.hpBase;
            this.powerSupplyBase += other.powerSupplyBase;
            this.defenceBase += other.defenceBase;
            this.dodgeBase += other.dodgeBase;
        }
    }
    /// <summary>
    /// Replaces the bonus values with those from the given part's char list rather than adding to
    /// them; a null part leaves them as they were.
    /// </summary>
    public void LoadChar(Part part)
    {
        if (part != null) {
            defenceAdd = part.charList.GetCharGainInt(CharType.DefenceAdd);
            defenceAddPercent = part.charList.GetCharGainFloat(CharType.DefenceAddPercent);
            hpAdd = part.charList.GetCharGainInt(CharType.HpAdd);
            hpAddPercent = part.charList.GetCharGainFloat(CharType.HpAddPercent);
            powerSupplyAdd = part.charList.GetCharGainInt(CharType.PowerSupplyAdd);
            dodgeAdd = part.charList.GetCharGainFloat(CharType.Dodge);

            resistanceListInfo.LoadCharUnit(part);
        }
    }
    /// <summary>
    /// Percent bonuses apply to Base plus Self, then the flat bonus is added and the result
    /// truncated toward zero: hpBase 200, hpSelf 300, hpAddPercent 10 and hpAdd 50 give hpChar
    /// (int)(500*0.1+50)=100 and u.hp 600. Power supply has no percent part, dodge is a plain sum
    /// capped at 80, and curHp is not touched here.
    /// </summary>
    public void Apply(Unit u) {        
        this.hpChar = (int)((this.hpBase + this.hpSelf) * (this.hpAddPercent / 100f) + this.hpAdd);
        this.defenceChar = (int)((this.defenceBase + this.defenceSelf) * (this.defenceAddPercent / 100f) + this.defenceAdd);
        this.powerSupplyChar = this.powerSupplyAdd;
        u.hp = this.hpChar + this.hpBase + this.hpSelf;
        u.defence = this.defenceBase + this.defenceChar + this.defenceSelf;
        u.powerSupply = powerSupplyBase + this.powerSupplyChar + this.powerSupplySelf;
        u.dodge = this.dodgeBase + this.dodgeAdd + this.dodgeSelf;
        if (u.dodge > 80f) {
            u.dodge = 80f;
        }
        resistanceListInfo.Apply(u.resistanceList);
    }

    /// <summary>
    /// Builds the suffix shown after a total using rich-text colour tags: when both values are
    /// positive it gives (+b+c) with the brackets and the c part in green, b alone gives a plain
    /// (+b), c alone gives a green (+c), and neither gives an empty string. The Self value never
    /// appears in the suffix.
    /// </summary>
    private string BaseChar(int b, int c) {
        if (b > 0 && c > 0) {
            return string.Format("<color=#00ff00ff>(</color>+{0}<color=#00ff00ff>+{1})</color>", b, c);        
        } else if (b > 0) {
            return string.Format("(+{0})", b);
        } else if (c > 0) {
            return string.Format("<color=#00ff00ff>(+{0})</color>", c);
        }
        return string.Empty;
    }

    /// <summary>
    /// Lists the defence type and each resistance line, then hp, defence and power supply only when
    /// their totals are positive.
    /// </summary>
    public void ToInfoText(PartInfoText pi) {
		pi.Add(CibaLocalization.Get("DefenceType", "Name") + " " + CibaLocalization.Get("DefenceType", this.defenceType.ToString()), string.Empty);
        for (int i = 0; i < resistanceListInfo.Length; i++) {
            pi.Add(resistanceListInfo.ToInfoText(i), string.Empty);        
        }
        if (this.hpBase + this.hpChar + this.hpSelf > 0) {
            pi.Add(Const.AttributeText("Hp", (this.hpBase + this.hpChar + this.hpSelf) + BaseChar(this.hpBase, this.hpChar)), string.Empty);
        }
        if (this.defenceBase + this.defenceChar + this.defenceSelf > 0) {
            pi.Add(Const.AttributeText("Defence", (this.defenceBase + this.defenceChar + this.defenceSelf) + BaseChar(this.defenceBase, this.defenceChar)), string.Empty);
        }
        if (powerSupplyBase + this.powerSupplyChar + this.powerSupplySelf > 0) {
            pi.Add(Const.AttributeText("PowerSupply", (powerSupplyBase + this.powerSupplyChar  + this.powerSupplySelf) + BaseChar(this.powerSupplyBase, this.powerSupplyChar)), string.Empty);
        }
    }

    public string ToHpText() {
        return Const.AttributeText("Hp", (this.hpBase + this.hpChar + this.hpSelf) + BaseChar(this.hpBase, this.hpChar)); 
    }
    public string ToDefenceText() {
        return Const.AttributeText("Defence", (this.defenceBase + this.defenceChar + this.defenceSelf) + BaseChar(this.defenceBase, this.defenceChar));
    }
    public string ToPowerSupplyText() {
        return Const.AttributeText("PowerSupply", (powerSupplyBase + this.powerSupplyChar + this.powerSupplySelf) + BaseChar(this.powerSupplyBase, this.powerSupplyChar));
    }
}

public class UnitGainInfo {
    public int hpBase;
    public int powerSupplyBase;
    public int defenceBase;
    public int fluxCapacityBase;

    public float dodgeBase;
    /// <summary>
    /// Reads the base values first. When both a levelup element and a part are given, it adds level
    /// minus 1 times the levelup value and star times the starup value, each truncated separately:
    /// hp 100, levelup 10, starup 5, level 3 and star 2 give 100+20+10=130. Dodge gets no level or
    /// star growth.
    /// </summary>
    public void Load(XmlElement e_base, XmlElement e_levelup, XmlElement e_starup, Part part) {
        this.hpBase = (int)e_base.ReadAttrFloat("hp");
        this.powerSupplyBase = (int)e_base.ReadAttrFloat("powerSupply");
        this.defenceBase = (int)e_base.ReadAttrFloat("defence");
        this.fluxCapacityBase = (int)e_base.ReadAttrFloat("fluxCapacity");
        this.dodgeBase = e_base.ReadAttrFloat("dodge");
        if (e_levelup != null && part != null) {
            this.hpBase += (int)((part.level - 1) * e_levelup.ReadAttrFloat("hp"));
            this.powerSupplyBase += (int)((part.level - 1) * e_levelup.ReadAttrFloat("powerSupply"));
            this.defenceBase += (int)((part.level - 1) * e_levelup.ReadAttrFloat("defence"));
            this.fluxCapacityBase += (int)((part.level - 1) * e_levelup.ReadAttrFloat("fluxCapacity"));

            this.hpBase += (int)(part.star * e_starup.ReadAttrFloat("hp"));
            this.powerSupplyBase += (int)(part.star * e_starup.ReadAttrFloat("powerSupply"));
            this.defenceBase += (int)(part.star * e_starup.ReadAttrFloat("defence"));
            this.fluxCapacityBase += (int)(part.star * e_starup.ReadAttrFloat("fluxCapacity"));
        }
    }

    /// <summary>
    /// Lists only positive hp, defence and power supply; dodge and flux capacity are not shown.
    /// </summary>
    public void ToInfoText(PartInfoText pi) {
        if (this.hpBase > 0) {
            pi.Add(Const.AttributeText("Hp", this.hpBase.ToString()), string.Empty);
        }
        if (this.defenceBase > 0) {
            pi.Add(Const.AttributeText("Defence", this.defenceBase.ToString()), string.Empty);
        }
        if (this.powerSupplyBase > 0) {
            pi.Add(Const.AttributeText("PowerSupply", this.powerSupplyBase.ToString()), string.Empty);
        }
    }
}
