/*
 * Runs a single-part combat unit whose stats come from a named SimpleUnit XML definition. Init
 * reuses or adds the Part, weapon, armor and shield generator components that the document asks
 * for, and tints and reskins sprites by faction. It then applies character bonuses, computes
 * attributes and shown skills, and measures the collider bound before the base Init. Recalc clears
 * accumulated info and repeats the shield check and attribute pass on an existing unit. Update
 * calls Die once hp reaches zero, and Teleport shrinks the unit, moves it in a coroutine and
 * scales it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;
using CibaLibs;
using DG.Tweening;

public class SimpleUnit : Unit {

    [HideInInspector]
    public Part part;
    [HideInInspector]
    public Weapon weapon;
    [HideInInspector]
    public ShieldGen shieldGen;
    [HideInInspector]
    public Armor armor;

    /// <summary>
    /// Hull damage particle object, created on the first StartHullDamage call and reused
    /// afterwards.
    /// </summary>
    private GameObject m_hullDamage;
    /// <summary>
    /// Summoner passed to Init, kept so Recalc can reapply character bonuses with the same unit.
    /// </summary>
    private Unit summoner;

    /// <summary>
    /// A playerId of -1 skips the heavy-shield tech check. If the definition document is missing,
    /// the method logs an error and returns without calling base.Init.
    /// </summary>
    public void Init(int playerId, string nameIn, int levelIn, int starIn, int f, bool isSummoner = false, Unit summoner = null) {
        unitClass = UnitClass.Simple;
        unitName = nameIn;
        gameObject.name = nameIn;
        faction = f;
        this.playerId = playerId;
        gameObject.layer = LayerManager.GetLayer(this).unitLayer;
        this.summoner = summoner;

        // Reuses a Part already on the object and adds one only when absent, so repeated Init
        // calls do not stack components.
        part = GetComponent<Part>();
        if (part == null) {
            part = gameObject.AddComponent<Part>();
        }

        mainFrame = gameObject.GetComponent<MainFrame>();

        XmlDocument doc = SimpleUnitDefine.GetUnitDoc(unitName);
        if (doc == null) {
            Debug.LogError("SimpleUnit GetUnitDoc fail: " + unitName);
            return;
        }

        // Load Unit Attribute
        XmlElement rootInfo = (XmlElement)doc.SelectSingleNode("/SimpleUnit/Info");
        mainInfo.LoadInfo(SimpleUnitDefine.GetPartInfo(doc, PartType.MainFrame));
        shieldInfo.LoadInfoForSimpleUnit(SimpleUnitDefine.GetBaseAttrInfo(doc, PartType.MainFrame));

        // Size is derived from defence type. Enum values below 3 map onto UnitSize by number.
        // Super maps to Huge, and Building or any other type maps to Large. A unitSize attribute
        // in Info overrides this.
        UnitSize defaultSize = UnitSize.Large;
        if ((int)mainInfo.defenceType < 3) {
            defaultSize = (UnitSize)mainInfo.defenceType;
        } else if (mainInfo.defenceType == DefenceType.Super) {
            defaultSize = UnitSize.Huge;
        } else if (mainInfo.defenceType == DefenceType.Building) {
            defaultSize = UnitSize.Large;
        }

        unitSize = VSUtils.ReadAttrEnum(rootInfo, "unitSize", defaultSize);
        // Each ReadAttr call passes the current field as fallback, so a missing attribute keeps
        // the value already set.
        unitType = VSUtils.ReadAttrEnum(rootInfo, "unitType", unitType);
        hpBarPos = VSUtils.ReadAttrFloat(rootInfo, "hpBarPos", hpBarPos);
        hpBarLen = VSUtils.ReadAttrFloat(rootInfo, "hpBarLen", hpBarLen);

        // 武器
        XmlElement eWeapon = (XmlElement)doc.SelectSingleNode("/SimpleUnit/Weapon");
        // An empty class attribute means no weapon. Otherwise the class name is resolved with
        // Type.GetType, and that component is reused or added.
        string eWeaponClass = VSUtils.ReadAttrStr(eWeapon, "class");
        if (eWeaponClass != string.Empty) {
            weapon = (Weapon)gameObject.GetComponent(Type.GetType(eWeaponClass));
            if (weapon == null) {
                weapon = (Weapon)gameObject.AddComponent(Type.GetType(eWeaponClass));
            }
        }
      
        // 装甲
        XmlElement eArmor = (XmlElement)doc.SelectSingleNode("/SimpleUnit/Armor");
        // Armor is added whenever the Armor element is present, whatever it contains.
        if (eArmor != null) {
            armor = gameObject.GetComponent<Armor>();
            if (armor == null) {
                armor = gameObject.AddComponent<Armor>();
            }
        }

        // 护盾
        bool shieldEnable = VSUtils.ReadAttrBool(rootInfo, "shield", false);
        // A definition without a shield still gets one when the unit belongs to a player (playerId
        // not -1), its defence type is Heavy, and that player's HeavyShield tech is above zero.
        if (!shieldEnable && playerId != -1) {
            bool isHeavy = mainInfo.defenceType == DefenceType.Heavy;
            bool hasHeavyShield = isHeavy && PlayerData.player[playerId].tech.GetTech(VSTechType.HeavyShield) > 0;
            if (isHeavy && hasHeavyShield) {
                shieldEnable = true;
            }
        }
        if (shieldEnable) {
            shieldGen = gameObject.GetComponent<ShieldGen>();
            if (shieldGen == null) {
                shieldGen = gameObject.AddComponent<ShieldGen>();
            }
        }

        // Load part
        part.LoadSimpleUnit(doc, levelIn, starIn);

        // Color
        style = Common.factions[faction].style;
        // The main sprite is dimmed to 0.9 grey. When the faction's defaultPartLooks is nonzero, a
        // variant named after the sprite plus an underscore and that number is loaded from
        // SimpleUnit/Sprite, so hull with looks 2 becomes hull_2. The original sprite stays if no
        // such variant exists.
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        float fColor = 0.9f;
        sr.color = new Color(fColor, fColor, fColor, 1.0f);
        if (Common.factions[faction].defaultPartLooks != 0) {
            string spriteName = sr.sprite.name + "_" + Common.factions[faction].defaultPartLooks.ToString();
            Sprite newSprite = Resources.Load<Sprite>("SimpleUnit/Sprite/"+spriteName);
            if (newSprite != null) {
                sr.sprite = newSprite;
            }
        }

        // Children tagged UnitSub get the same tint and faction sprite swap as the main renderer.
        // Other children are left as they are.
        for (int i = 0; i < transform.childCount; i++) {
            if (transform.GetChild(i).tag == "UnitSub") {
                float fColor2 = 0.9f;
                SpriteRenderer sr2 = transform.GetChild(i).GetComponent<SpriteRenderer>();
                sr2.color = new Color(fColor2, fColor2, fColor2, 1.0f);
                if (Common.factions[faction].defaultPartLooks != 0) {
                    string spriteName = sr2.sprite.name + "_" + Common.factions[faction].defaultPartLooks.ToString();
                    Sprite newSprite = Resources.Load<Sprite>("SimpleUnit/Sprite/" + spriteName);
                    if (newSprite != null) {
                        sr2.sprite = newSprite;
                    }
                }
            }
        }

        // Cal Char
        CalApplyChar(summoner); 

        // Cal Atribbute
        CalcAttribute(doc);

        // Out skill
        CalcShowOnlySkill();

        // Registers the part's skills only after CalcShowOnlySkill has added or removed its
        // display-only entries.
        skillList.Add(this, part, part.skillInfoList);

        // Bound
        _CalcBound();

        // A shield created in CalcAttribute is initialised with this unit before base.Init.
        if (shield != null) {
            shield.Init(this);
        }

        base.Init();
    }

    /// <summary>
    /// Measures the collider with rotation reset to zero, so the axis-aligned bounds match the
    /// unrotated unit. The bounds are stored relative to the unit position and the angle is then
    /// restored. boundRadius is the half-diagonal: extents of 3 by 4 give 5.
    /// </summary>
    void _CalcBound() {
        Vector3 save = transform.eulerAngles;
        transform.eulerAngles = new Vector3(0, 0, 0);
        Collider2D bc = gameObject.GetComponent<Collider2D>();
        bound = bc.bounds;
        bound.center -= transform.position;

        boundRadius = bound.extents.magnitude;

        transform.eulerAngles = save;
    }

    void _CalcBound_Old() {
        Vector3 save = transform.eulerAngles;
        transform.eulerAngles = new Vector3(0, 0, 0);
        bound = new Bounds();
        bound.center = new Vector3(0, 0, 0);
        bound.extents = new Vector2(0, 0);

        Collider2D[] bcList = gameObject.GetComponents<Collider2D>();
        if (bcList.Length > 0) {
            bound = bcList[0].bounds;
        }
        for (int i = 1; i < bcList.Length; i++) {
            Bounds b = bcList[i].bounds;
            Vector3 max = this.bound.max;
            Vector3 min = this.bound.min;
            if (b.max.x > max.x) {
                max.x = b.max.x;
            }
            if (b.max.y > max.y) {
                max.y = b.max.y;
            }
            if (b.min.x < min.x) {
                min.x = b.min.x;
            }
            if (b.min.y < min.y) {
                min.y = b.min.y;
            }
            this.bound.SetMinMax(min, max);
        }
        bound.center -= transform.position;

        float newMaxX = Mathf.Max(bound.max.x, -bound.min.x);
        float newMaxY = Mathf.Max(bound.max.y, -bound.min.y);
        float newMinX = Mathf.Min(bound.min.x, -bound.max.x);
        float newMinY = Mathf.Min(bound.min.y, -bound.max.y);
        bound.max = new Vector3(newMaxX, newMaxY, 0);
        bound.min = new Vector3(newMinX, newMinY, 0);

        boundRadius = bound.extents.magnitude * 0.707f; // 除以根2

        transform.eulerAngles = save;
    }

    /// <summary>
    /// Rebuilds attributes without recreating components, except that the shield generator is added
    /// or destroyed to match the current shield rule. Info and skills are cleared first, so the
    /// passes below do not add onto old values.
    /// </summary>
    public override void Recalc() {
        XmlDocument doc = SimpleUnitDefine.GetUnitDoc(unitName);

        if (doc == null) {
            return;
        }

        // Load Unit Attribute
        XmlElement rootInfo = (XmlElement)doc.SelectSingleNode("/SimpleUnit/Info");

        bool shieldEnable = VSUtils.ReadAttrBool(rootInfo, "shield", false);
        if (!shieldEnable && playerId != -1) {
            bool isHeavy = mainInfo.defenceType == DefenceType.Heavy;
            bool hasHeavyShield = isHeavy && PlayerData.player[playerId].tech.GetTech(VSTechType.HeavyShield) > 0;
            if (isHeavy && hasHeavyShield) {
                shieldEnable = true;
            }
        }
        if (shieldEnable && shieldGen == null) {
            shieldGen = gameObject.AddComponent<ShieldGen>();
        } else if (!shieldEnable && shieldGen != null) {
            // DestroyImmediate removes the component at once, before the attribute pass, rather
            // than at frame end.
            GameObject.DestroyImmediate(shieldGen);
            shieldGen = null;
        }

        // Clear
        skillList.Clear();
        shieldInfo.Clear();
        engine.Clear();
        mainInfo.Clear();

        // 只有一个有属性的part
        CalApplyChar(summoner);

        // Calc
        CalcAttribute(doc);

        // Out skill
        CalcShowOnlySkill();

        skillList.Add(this, part, part.skillInfoList);
    }

    /// <summary>
    /// Adds or removes the display-only DefencePenetration and Shield entries, so the shown list
    /// follows the current weapon and shield info.
    /// </summary>
    void CalcShowOnlySkill() {
        if (weapon != null && weapon.attackInfo.defencePenetration > 0) {
            part.skillInfoList.AddForShow("DefencePenetration", part);
        } else {
            part.skillInfoList.DeleteForShow("DefencePenetration");
        }

        if (shieldInfo.shieldEnable) {
            part.skillInfoList.AddForShow("Shield", part);
        } else {
            part.skillInfoList.DeleteForShow("Shield");
        }
    }

    /// <summary>
    /// Sends MC_CalAttributeAtUnit with the document to every component on the object, ignoring
    /// objects without a receiver, then applies main and engine info. curHp is reset to hp only
    /// after all applies have run.
    /// </summary>
    void CalcAttribute(XmlDocument doc) {
        // Main Frame
        SendMessage("MC_CalAttributeAtUnit", doc, SendMessageOptions.DontRequireReceiver);
        mainInfo.Apply(this);
        engine.Apply();

        // shield
        if (shieldInfo.shieldEnable && shield == null) {
            // A shield object is created once, when shield info enables it, and reused on later
            // recalculations. It is not removed here when shields turn off.
            shield = Shield.CreateShield();
        }
        if (shield != null) {
            shieldInfo.Apply(shield);
        }

        curHp = hp;
    }

    /// <summary>
    /// Clears the part's other characters, applies global ones for this player and summoner, and
    /// loads the resulting skills and common characters. It then copies the part's level onto the
    /// unit.
    /// </summary>
    private void CalApplyChar(Unit summoner) {
        // 只有一个有属性的part
        part.charList.ClearOthers();
        part.ApplyGlobalCharSimpleUnit(playerId, this, summoner);
        part.skillInfoList.LoadChar(part);

        part.LoadCommonChar();
        level = part.level;
    }

    /// <summary>
    /// Marks the unit dying with zero hp. Without an AOEHolder, it shows an explosion sized by
    /// unitSize and waits 0.5 seconds before dropping items, firing onDie and freeing. With one, it
    /// starts the AOE and does all three at once.
    /// </summary>
    public void Die() {
        state = UnitState.Dying;
        curHp = 0;
        AOEHolder aoe = GetComponent<AOEHolder>();
        if (aoe == null) {

            //start die action
            EffectManager.CreateEffect("Explode", unitSize.ToString(), Color.white, style, transform.position);

            float showTime = 0.5f;

            DOVirtual.DelayedCall(showTime, () => {
                //drop item
                VSItemDropper itemDropper = GetComponent<VSItemDropper>();
                if(itemDropper != null)
                {
                    itemDropper.Drop();
                }

                //OnDie
                if (onDie != null) {
                    onDie();
                }
                Free();
            });

        }
        else { //invoke AOE

            aoe.StartAOE();

            //drop item
            VSItemDropper itemDropper = GetComponent<VSItemDropper>();
            if (itemDropper != null) {
                itemDropper.Drop();
            }

            //OnDie
            if (onDie != null) {
                onDie();
            }
            Free();
        }
    }

    /// <summary>
    /// Does nothing while paused or outside battle. Invalid units still run base Update but are not
    /// checked for death.
    /// </summary>
    public void Update() {
        if (Common.pause) {
            return;
        }

        if (!Common.isInBattle) {
            return;
        }

        if (!isValid) {
            base.Update();
            return;
        }

        // Death is detected here by polling hp each frame, not inside damage handling.
        if (curHp <= 0) {
            Die();
        }

        base.Update();
    }

    public override void StartSmoke() {
    }

    public override void StopSmoke() {
    }

    /// <summary>
    /// Creates the particle object once, parented at local z -0.1 with unit scale and an emission
    /// radius of boundRadius. It then plays the effect on every call.
    /// </summary>
    public override void StartHullDamage() {
        if (m_hullDamage == null) {
            m_hullDamage = StyleDefine.Instantiate(this, "HullDamage");
            m_hullDamage.transform.SetParent(transform);
            m_hullDamage.transform.localPosition = new Vector3(0, 0, -0.1f);
            m_hullDamage.transform.localScale = new Vector3(1f, 1f, 1f);
            var pShape = m_hullDamage.GetComponent<ParticleSystem>().shape;
            pShape.radius = boundRadius;
        }

        if (m_hullDamage) {
            m_hullDamage.GetComponent<ParticleSystem>().Play();
        }
    }

    public override void StopHullDamage() {
        if (m_hullDamage) {
            m_hullDamage.GetComponent<ParticleSystem>().Stop();
        }
    }

    /// <summary>
    /// Ignored while invalid or teleporting. Otherwise the direction goes to both the onFaceTo and
    /// onAimTo listeners.
    /// </summary>
    public override void AimTo(Vector3 dir) {
        if (!isValid) {
            return;
        }

        if (inTelport) {
            return;
        }

        if (onFaceTo != null) {
            onFaceTo(dir);
        }

        if (onAimTo != null) {
            onAimTo(dir);
        }
    }

    /// <summary>
    /// Scale captured at teleport start, restored by the grow tween or by Free.
    /// </summary>
    Vector2 orignScale = Vector2.one;
    /// <summary>
    /// The shrink runs from 0.3 to 0.6 seconds after Teleport. This resumes at 0.5 s, starts the
    /// 0.3 s grow back to orignScale, and moves and rotates the unit at the same moment.
    /// _CompleteTeleport clears inTelport when the grow ends.
    /// </summary>
    IEnumerator _TeleportTo(Vector3 position, Vector3 face) {
        yield return new WaitForSeconds(0.5f);

        iTween.ScaleTo(gameObject, iTween.Hash("x", orignScale.x, "y", orignScale.y, "time", 0.3f, "delay", 0, "space", Space.Self, "easetype", iTween.EaseType.linear, "oncomplete", "_CompleteTeleport"));

        this.position = position;
        rotateZ = VSUtils.DirToAngle(face);
        mainFrame.EndTeleport(position, face);
    }

    void _CompleteTeleport() {
        inTelport = false;
    }

    /// <summary>
    /// Stops movement, firing, facing, aiming and targeting before setting inTelport, because AimTo
    /// is ignored once teleporting. Effects are placed at both ends. orignScale is captured after
    /// the coroutine starts but before its first wait ends.
    /// </summary>
    public override void Teleport(Vector3 position, Vector3 face) {
        MoveTo(Vector3.zero);
        Fire(FireControl.Release);
        FaceTo(Vector3.zero);
        AimTo(Vector3.zero);
        AimTarget(null);

        inTelport = true;

        mainFrame.StartTeleport();

        GameObject go = EffectManager.CreateEffect("Teleport", "From", Color.white, style, CibaMath.Z(transform.position), 2.0f);
        GameObject go2 = EffectManager.CreateEffect("Teleport", "To", Color.white, style, CibaMath.Z(position), 2.0f);

        StartCoroutine(_TeleportTo(position, face));

        orignScale.x = transform.localScale.x;
        orignScale.y = transform.localScale.y;

        iTween.ScaleTo(gameObject, iTween.Hash("x", orignScale.x * 0.1f, "y", orignScale.y * 0.1f, "time", 0.3f, "delay", 0.3f, "space", Space.Self, "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// Keeps the teleport flag in a local before clearing it, so a unit freed mid-teleport gets its
    /// shrunk scale reset to orignScale.
    /// </summary>
    public override void Free() {
        bool wasInTelport = inTelport;
        inTelport = false;
        state = UnitState.Free;
        curHp = 0;
        skillList.Free();
        UnitManager.Free(this);
        buffList.Clear();

        // fix unit teleport free bug
        if (wasInTelport) {
            transform.localScale = orignScale;
        }
    }

    /// <summary>
    /// Readies a freed unit for reuse. It resets the shield, restores full hp, clears speed buffs
    /// and damage records, and sets Borning state.
    /// </summary>
    public override void Reinit() {
        if (shield) {
            shield.Reinit();
        }
        curHp = hp;
        StopSmoke();
        engine.moveSpeedBuffAdd = 0;
        engine.accelerationBuffAdd = 0;
        unitTakeDamage.Clear();
        skillList.Reinit();
        state = UnitState.Borning;   // make borning animation.
    }
}
