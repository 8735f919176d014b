/*
 * Makes a base unit whose health lives in a shared BaseHull and which carries a turret unit on
 * each child named TurretPoint. Init creates each turret, turns it by player, makes it invincible
 * and gives it turret AI. It also disables the base's own region collider while a turret exists,
 * and Update turns it back on once the turret is gone. Damage to the base is reduced by defence
 * and taken from the hull, and kill and assist credit is given when the hull reaches zero.
 */
using UnityEngine;

public class SimpleUnitBase : SimpleUnit {

    [HideInInspector]
    public SimpleUnitTurret turret;
    [HideInInspector]
    public int channel;

    protected BaseHull baseHull;
    protected Collider2D regionCollider;

    /// <summary>
    /// True once the shared hull, not this unit's own hp, is at zero.
    /// </summary>
    public bool destroyed {
        get {
            return baseHull.curHp <= 0;        
        }
    }

    protected void Awake() {
        regionCollider = GetComponent<Collider2D>();

        base.Awake();
    }

    public void Init(BaseHull baseHull, int player, int faction, string turretName, int level, int star, int channel) {
        Valid();
        this.channel = channel;
        this.baseHull = baseHull;

        // Every matching child gets its own turret, but the turret field keeps only the last one
        // created.
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).name.StartsWith("TurretPoint")) {
                turret = (SimpleUnitTurret)UnitManager.CreateSimpleUnitNoReg(player, turretName, level, star, faction);
                turret.transform.SetParent(transform.GetChild(i));
                turret.transform.localPosition = new Vector3(0f, 0f, 0f);

                // Player 0 turrets are set to angle 0, and all other players' turrets to 180.
                if (player == 0) {
                    turret.transform.eulerAngles = new Vector3(0, 0, 0);
                } else {
                    turret.transform.eulerAngles = new Vector3(0, 0, 180);
                }

                turret.Invincible(true);
                turret.Valid();

                // 合体时就关闭自己的regioncollider，因为自己变为不可见了，没有得到显示，也不会因为受伤变红等等
                regionCollider.enabled = false;
                
                VSUnitAI_Turret ai = turret.gameObject.AddComponent<VSUnitAI_Turret>();
                ai.Init(player, channel);
            }
        }

        _isLock = true;
    }

    /// <summary>
    /// Starts true to match the invincible turret set up in Init, so a first LockTurretShield(true)
    /// returns at once.
    /// </summary>
    private bool _isLock = true;

    public void LockTurretShield(bool isLock) {
        if (isLock == _isLock) {
            return;
        }

        _isLock = isLock;

        if (turret != null && turret.isValid) {
            turret.Invincible(isLock);
        }
    }

    public void Update() {
        if (Common.pause) {
            return;
        }

        // Once the turret is missing or invalid, the region collider is turned back on so the base
        // itself can be hit again.
        if (turret == null || !turret.isValid) {
            if (!regionCollider.enabled) {
                regionCollider.enabled = true;
            }
        }

        base.Update();
    }

    // 所有前缀为OnDamage的方法是collider被子弹打中才会调用到来的伤害
    // 而没有OnDamage前缀的TakeDamage是直接计算扣血的
    public override void TakeDamage(int damage, AttackInfo info, bool crit, Vector3 attackPos, Unit fromUnit, IDamageSource damageSource) {
        if (info.IsIgnore(this)) {
            return;
        }

        // Hits after the hull has reached zero do nothing, so kill credit is given only once.
        if (baseHull.curHp <= 0) {
            return;
        }

        // take damage
        int realDamage = TakeDamageNormal(damage, info, crit, attackPos);

        // Attack event
        OnDamageBy(fromUnit, damageSource, realDamage);

        if (baseHull.curHp <= 0) {
            if (fromUnit != null && fromUnit.isValid) {
                fromUnit.OnKillEnemy(this);
            }

            // Every other valid unit in unitTakeDamage, apart from the killer, gets assist credit.
            unitTakeDamage.ForEach((u) => {
                if (u != null && u != fromUnit && u.isValid) {
                    u.OnKillAssist(this);
                }
            });
        }
    }

    /// <summary>
    /// Non-positive damage returns 0 without touching the hull. Otherwise the defence-reduced
    /// amount is taken from the hull, clamped at zero, and shown as popup text. The unit's own
    /// curHp is not changed.
    /// </summary>
    protected override int TakeDamageNormal(int damage, AttackInfo info, bool crit, Vector3 attackPos) {
        if (damage <= 0) {
            return 0;
        }

        int realDamage = AttackInfo.DamageOnDefence(damage, info, defenceBuffed, defenceType, resistanceList);

        baseHull.curHp -= realDamage;
        if (baseHull.curHp < 0) {
            baseHull.curHp = 0;
        }

        BattleTextPopManager.DrawDamageUnit(realDamage, faction, attackPos, crit);

        return realDamage;
    }

}
