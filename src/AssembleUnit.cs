/*
 * Builds a unit from an XML description of parts plugged into slots, then derives its stats from
 * those parts. A subclass supplies the document through ReadAssembleUnitXMLNodeImp. _Init creates
 * the root part from /Unit/Root under a Slot on this object, reads size and type from /Unit/Info,
 * and creates the shield. It then runs Recalc before shield.Init and base.Init. Recalc rescans the
 * child parts and rebuilds, in this order, the characteristics parts share, the attributes, the
 * skill list and the bounding area. During a battle, Update kills the unit once its hp reaches
 * zero, and Die frees it half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using DG.Tweening;
using CibaLibs;
using UnityEngine;

public abstract class AssembleUnit : Unit
{
    [HideInInspector]
    public Part rootPart;
    [HideInInspector]
    public Slot rootSlot;
    [HideInInspector]
    public Part[] allParts;
    /// <summary>
    /// Set by CalAttribute from the root part's GetPowerCostAll.
    /// </summary>
    [HideInInspector]
    public int curPowerUsed;
    /// <summary>
    /// Filled by Recalc from each part's partSub, and null when no such part exists; if several
    /// parts share a subtype, the last one scanned wins.
    /// </summary>
    [HideInInspector]
    public ShieldGen shieldGen;
    [HideInInspector]
    public Armor armorLeft;
    [HideInInspector]
    public Armor armorRight;
    [HideInInspector]
    public Armor armorBack;

    /// <summary>
    /// Power still free, e.g. a supply of 100 with parts costing 70 leaves 30; nothing clamps it,
    /// so it goes negative when parts cost more than the supply.
    /// </summary>
    public int leftPower { get { return powerSupply - curPowerUsed; } }

    /// <summary>
    /// Must return a document with /Unit/Info, /Unit/Data and /Unit/Root elements; returning null
    /// makes _Init stop before anything is built.
    /// </summary>
    protected abstract XmlDocument ReadAssembleUnitXMLNodeImp();

    protected void _Init()
    {
        XmlDocument unitXML_doc = (XmlDocument)ReadAssembleUnitXMLNodeImp();
        if(unitXML_doc == null)
        {
            // On a null document the unit is left with no root part, slot or shield.
            return;
        }
        XmlElement infoNode = (XmlElement)unitXML_doc.SelectSingleNode("/Unit/Info");
        XmlElement dataNode = (XmlElement)unitXML_doc.SelectSingleNode("/Unit/Data");
        XmlElement rootNode = (XmlElement)unitXML_doc.SelectSingleNode("/Unit/Root");
        // Reuses a Slot already on this object, so a repeated _Init does not add a second one.
        rootSlot = this.GetComponent<Slot>();
        if (rootSlot == null)
        {
            rootSlot = this.gameObject.AddComponent<Slot>();
        }
        // Marks the unit's own slot as the one holding the MainFrame subtype.
        rootSlot.slotEnable = PartSub.MainFrame;

        GameObject rootPartObj = Part.CreatePart(rootNode, null, this);
        rootPartObj.transform.SetParent(transform);
        rootPartObj.transform.localPosition = Vector3.zero;
        rootPart = rootPartObj.GetComponent<Part>();
        // The slot and the part are linked both ways, so each can find the other.
        rootSlot.partPlugin = rootPart;
        rootPart.slotPlug = rootSlot;
        mainFrame = rootPart.GetComponent<MainFrame>();
        // Reads faction, so the caller must set faction before calling _Init.
        style = Common.factions[faction].style;
        // Missing attributes keep the current values as defaults.
        unitSize = VSUtils.ReadAttrEnum<UnitSize>(infoNode, "unitSize", unitSize);
        unitType = VSUtils.ReadAttrEnum<UnitType>(infoNode, "unitType", unitType);
        
        // The root part must carry a MainFrame component, because its object name selects the part
        // definition that shieldInfo and mainInfo load from.
        XmlElement partInfo = PartDefine.GetInfo(mainFrame.name);
        shieldInfo.LoadInfo(partInfo);
        mainInfo.LoadInfo(partInfo);
        // The shield is created before Recalc because CalAttribute applies shieldInfo to it, and
        // it is initialised after Recalc so Init sees the recalculated values.
        shield = Shield.CreateShield();
        Recalc();
        shield.Init(this);

        base.Init();
        
        
    }

    /// <summary>
    /// Does nothing while paused or outside battle; an invalid unit skips the death check but still
    /// runs the base update.
    /// </summary>
    public override void Update()
    {
        if(Common.pause)
        {
            return;
        }
        if (!Common.isInBattle)
        {
            return;
        }

        if (!isValid)
        {
            base.Update();
            return;
        }
        if (curHp <= 0)
        {
            Die();
        }
        base.Update();
    }

    /// <summary>
    /// Marks the unit as dying at zero hp, plays an explosion sized by the unitSize name, and calls
    /// Free through a DOTween delayed call 0.5 seconds later.
    /// </summary>
    public void Die()
    {
        state = UnitState.Dying;
        curHp = 0;
        curHp = 0;
        state = UnitState.Dying;
        EffectManager.CreateEffect("Explode", unitSize.ToString(), Color.white, style, transform.position, 1);
        DOVirtual.DelayedCall(0.5f, () => {
            Free();
        });
    }
    /// <summary>
    /// Marks the unit free and destroys its game object, and with it every attached part.
    /// </summary>
    public override void Free()
    {
        state = UnitState.Free;
        Destroy(gameObject);
    }

    IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }

    /// <summary>
    /// Reparents the part under this unit and clears its slot plug so it acts as a root; the caller
    /// must run Recalc for stats to follow.
    /// </summary>
    public void SetRoot(Part part)
    {
        rootPart = part;
        part.transform.SetParent(transform);
        part.slotPlug = null;
        part.SetUnit(this);
    }
    /// <summary>
    /// CalApplyChar runs first because it loads the characteristics and skill info that
    /// CalAttribute and CalSkill read; _CalcBound needs the root part's collider.
    /// </summary>
    public override void Recalc()
    {
        // Unity's default excludes inactive children, so only active parts count.
        allParts = GetComponentsInChildren<Part>();
        // Reset first so a removed part leaves no stale reference behind.
        shieldGen = null;
        armorBack = null;
        armorLeft = null;
        armorRight = null;
        for(int i = 0; i < allParts.Length; ++i )
        {
            if (allParts[i].partSub == PartSub.ShieldGen)
            {
                // The as-cast yields null when the part's implementation is of another type.
                shieldGen = allParts[i].partImp as ShieldGen;
            }
            else if (allParts[i].partSub == PartSub.ArmorBack)
            {
                armorBack = allParts[i].partImp as Armor;
            }
            else if (allParts[i].partSub == PartSub.ArmorLeft)
            {
                armorLeft = allParts[i].partImp as Armor;
            }
            else if (allParts[i].partSub == PartSub.ArmorRight)
            {
                armorRight = allParts[i].partImp as Armor;
            }
        }

        CalApplyChar();
        CalAttribute();
        CalSkill();
        _CalcBound();

        level = rootPart.level;
    }

    /// <summary>
    /// Rebuilds the skill list from every part's skillInfoList and leaves it untouched when there
    /// is no root part.
    /// </summary>
    private void CalSkill()
    {
        if(rootPart != null)
        {
            skillList.Clear();
            for (int j = 0; j < allParts.Length; j++)
            {
                skillList.Add(this, allParts[j], allParts[j].skillInfoList);
            }
        }
    }

    /// <summary>
    /// Measures the root part's collider with the unit unrotated, so the box is axis-aligned in the
    /// unit's own frame. It stores the box relative to the unit's position and restores the
    /// rotation. The radius is half the diagonal, e.g. extents (3,4) give 5.
    /// </summary>
    private void _CalcBound()
    {
        Vector3 origin = transform.eulerAngles;
        transform.eulerAngles = new Vector3(0, 0, 0);

        Collider2D col = rootPart.GetComponent<Collider2D>();
        bound = col.bounds;
        bound.center -= transform.position;
        boundRadius = bound.extents.magnitude;
    
        transform.eulerAngles = origin;
    }
    private void _CalcBound_Old()
    {
        Vector3 oriRot = transform.eulerAngles;
        transform.eulerAngles = new Vector3(0, 0, 0);

        bound.center = Vector3.zero;
        bound.extents = Vector2.zero;

        List<Bounds> boundList = new List<Bounds>();

        rootPart.CalBoundingBox(rootPart, boundList);
        if(boundList.Count > 0)
        {
            bound = boundList[0];
        }
        for (int i = 1; i < boundList.Count; ++i)
        {
            Bounds b = boundList[i];
            Vector3 maxV = bound.max;
            Vector3 minV = bound.min;
            if (b.max.x > maxV.x)
            {
                maxV.x = b.max.x;
            }
            if (b.max.y > maxV.y)
            {
                maxV.y = b.max.y;
            }
            if (b.min.x < minV.x)
            {
                minV.x = b.min.x;
            }
            if (b.min.y < minV.y)
            {
                minV.y = b.min.y;
            }
            bound.SetMinMax(minV, maxV);
        }
        bound.center -= transform.position;
        
        float boundMaxX = Mathf.Max(bound.max.x, -bound.min.x);
        float boundMaxY = Mathf.Max(bound.max.y, -bound.min.y);
        float boundMinX = Mathf.Min(bound.min.x, -bound.max.x);
        float boundMinY = Mathf.Min(bound.min.y, -bound.max.y);
        bound.max = new Vector3(boundMaxX, boundMaxY, 0);
        bound.min = new Vector3(boundMinX, boundMinY, 0);
        
        boundRadius = bound.extents.magnitude * 0.707f;
        transform.eulerAngles = oriRot;
    }
    /// <summary>
    /// Clears the accumulators, lets each part add its share through the broadcast, then applies
    /// the totals; curHp is reset to full hp, so a Recalc also heals the unit.
    /// </summary>
    private void CalAttribute()
    {
        if (rootPart != null)
        {
            shieldInfo.Clear();
            engine.Clear();
            mainInfo.Clear();
            // Reaches the root part and all its children; DontRequireReceiver lets parts without
            // the handler pass silently.
            rootPart.BroadcastMessage("MC_CalAttributeAtPart", SendMessageOptions.DontRequireReceiver);
            mainInfo.Apply(this);
            shieldInfo.Apply(shield);
            engine.Apply();
            curHp = hp;
            curPowerUsed = rootPart.GetPowerCostAll();
        }
    }

    /// <summary>
    /// Runs in three passes. First it clears what each part took from others. Next, each global
    /// characteristic a part provides itself is offered to every other part that passes ApplyCheck.
    /// Last, each part applies its global characteristics and loads them into its skills and common
    /// stats.
    /// </summary>
    private void CalApplyChar()
    {
        for (int i = 0; i < allParts.Length; ++i)
        {
            allParts[i].charList.ClearOthers();
        }
        for (int i = 0; i < allParts.Length; ++i)
        {
            Part p = allParts[i];
            for (int j = 0; j < p.charList.Count; ++j)
            {
                Characteristic c = p.charList[j];
                // Only characteristics the part provides itself are shared, so ones it received
                // from others are not passed on again.
                if (c.scope == CharScope.Global && c.provider == p)
                {
                    for (int k = 0; k < allParts.Length; ++k)
                    {
                        Part cp = allParts[k];
                        if (cp != p)
                        {
                            bool apply = CharAppliable.ApplyCheck(cp, c.type, c.targetName);
                            if (apply)
                            {
                                cp.charList.ApplyFromOther(c);
                            }
                        }
                    }
                }
            }
        }
        for (int i = 0; i < allParts.Length; ++i)
        {
            allParts[i].ApplyGlobalChar(playerId);
            allParts[i].skillInfoList.LoadChar(allParts[i]);
            allParts[i].LoadCommonChar(); 
        }

        level = rootPart.level;
    }

    /// <summary>
    /// Destroying the root part's object also destroys every part plugged below it.
    /// </summary>
    public override void Clear()
    {
        base.Clear();
        if (rootPart != null)
        {
            Destroy(rootPart.gameObject);
        }
        rootPart = null;
        
    }
}
