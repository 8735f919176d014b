/*
 * Drives one stat row of a unit info panel, and the GameObject's own name picks which stat it
 * shows. Show writes a number into the Value child and resizes the optional Bar and BarBasic
 * children against fixed per-stat maxima. It also builds a tooltip string, which OnPointerDown
 * pops up at the press point. A row whose stat does not apply deactivates itself, and each Show
 * reactivates it first, so the row returns when a later unit has the stat.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VSGenericInfo_CharInfoItem : VSGenericInfo_Clickable, IPointerDownHandler
{
    Text textValue;
    GameObject icon;
    RectTransform barBasic;
    RectTransform bar;

    /// <summary>
    /// Starts empty. Each matching case in Show overwrites it, and OnPointerDown hands it to the
    /// popup.
    /// </summary>
    string info = string.Empty;

    /// <summary>
    /// Width of a full bar, in layout units. _CalcLength returns fractions of this value.
    /// </summary>
    public float barLength = 200f;

    void Awake()
    {
        // Value and Icon are required children: Find returns null when a child is absent, and the
        // chained access then throws.
        textValue = transform.Find("Value").GetComponent<Text>();
        icon = transform.Find("Icon").gameObject;

        // Bar and BarBasic are optional. A missing child leaves its field null, so Show skips
        // resizing it.
        bar = null;
        var tr = transform.Find("Bar");
        if (tr)
            bar = tr.GetComponent<RectTransform>();

        barBasic = null;
        tr = transform.Find("BarBasic");
        if (tr)
            barBasic = tr.GetComponent<RectTransform>();
    }

    public void Enable()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps value to a width between minLength and the full barLength, with value/max capped at 1.
    /// With barLength 200 and minLength 0.1, value 2500 against max 5000 gives 0.5*0.9*200 + 20 =
    /// 110. Value 0 gives 20, and any value at or above max gives 200.
    /// </summary>
    float _CalcLength(float value, float max, float minLength = 0f)
    {
        return Mathf.Min(1, value / max) * (1 - minLength) * barLength + minLength * barLength;
    }

    public void Show(Unit unit, bool isHighHp = false, Unit unitBasic = null)
    {
        // Re-enables first because an earlier Show may have disabled this row. The cases below
        // disable it again when their stat is absent.
        Enable();

        var weapon = unit.GetComponent<Weapon>();

        // Switches on the row's own name, not on anything in the unit. A name outside these five
        // cases leaves the row active with its previous text.
        switch (name)
        {
        case "HP":
            var hp = unit.hp;
            textValue.text = ((int)hp).ToString();

            info = unit.mainInfo.ToHpText() + "\n";
            info += unit.mainInfo.ToDefenceText();

            if (bar)
                bar.sizeDelta = new Vector2(_CalcLength(hp, isHighHp ? 9000 : 5000, 0.1f), bar.sizeDelta.y);

            // BarBasic draws the comparison unit's value on the same scale. It is drawn only when
            // both that unit and the child exist.
            if (unitBasic && barBasic)
            {
                var hpb = unitBasic.hp;
                barBasic.sizeDelta = new Vector2(_CalcLength(hpb, isHighHp ? 9000 : 5000, 0.1f), barBasic.sizeDelta.y);
            }
            break;

        case "MoveSpeed":
            // A speed of 1 or less hides the row. This bar has no minimum length, so speed 200
            // against 400 gives a width of 100.
            if (unit.engine.moveSpeed <= 1)
            {
                Disable();
            }
            else
            {
                var sp = unit.engine.moveSpeed;
                textValue.text = unit.engine.moveSpeed.ToString();

                info = unit.engine.ToMoveSpeedText();

                if (bar)
                    bar.sizeDelta = new Vector2(_CalcLength(sp, 400), bar.sizeDelta.y);

                if (unitBasic && barBasic)
                {
                    var spb = unitBasic.engine.moveSpeed;
                    barBasic.sizeDelta = new Vector2(_CalcLength(spb, 400), barBasic.sizeDelta.y);
                }
            }
            break;

        case "ShieldHP":
            // The row is hidden when there is no shield, when shield hp is zero, or when the
            // unit's name contains Turret.
            if (unit.shield == null || unit.shield.hp == 0 || unit.name.Contains("Turret"))
            {
                Disable();
            }
            else
            {
                var shieldHp = unit.shield.hp;
                textValue.text = ((int)shieldHp).ToString();

                info = unit.shieldInfo.ToHpText() + "\n";
                info += unit.shieldInfo.ToDefenceText() + "\n";
                info += unit.shieldInfo.ToRpsText();

                if (bar)
                    bar.sizeDelta = new Vector2(_CalcLength(shieldHp, 4000, 0.1f), bar.sizeDelta.y);

                if (unitBasic && barBasic)
                {
                    var hpb = unitBasic.shield.hp;
                    barBasic.sizeDelta = new Vector2(_CalcLength(hpb, 4000, 0.1f), barBasic.sizeDelta.y);
                }
            }
            break;

        case "Attack":
            {
                // The row hides when there is no Weapon or attack is zero. Otherwise the branches
                // are tried in order, so an IonBullet weapon takes the first branch whatever its
                // attack mode.
                if (weapon == null || weapon.attackInfo.attack == 0)
                {
                    Disable();
                }
                else if (weapon.bulletType == "IonBullet")
                {
                    // Shows attack divided by dsc, floored. For example, attack 300 with dsc 0.5
                    // shows 600.
                    float aa = Mathf.Floor(weapon.attackInfo.attack / weapon.attackInfo.dsc);
                    textValue.text = ((int)aa).ToString();

                    info = weapon.attackInfo.ToAttackDPCText() + "\n";
                    info += weapon.attackInfo.ToAttackText() + "\n";
                    info += weapon.attackInfo.ToFireRateText() + "\n";
                    info += weapon.attackInfo.ToCritProbText() + "\n";
                    info += weapon.attackInfo.ToCritAttackAddText();
                    if (weapon.attackInfo.defencePenetration > 0)
                        info += "\n" + weapon.attackInfo.ToDefencePenetrationText();

                    if (bar)
                        bar.sizeDelta = new Vector2(_CalcLength(aa, 2000, 0.1f), bar.sizeDelta.y);

                    if (unitBasic && barBasic)
                    {
                        var wb = unitBasic.GetComponent<Weapon>();
                        float ab = Mathf.Floor(wb.attackInfo.attack / wb.attackInfo.dsc);
                        barBasic.sizeDelta = new Vector2(_CalcLength(ab, 2000, 0.1f), barBasic.sizeDelta.y);
                    }
                }
                else if (weapon.attackMode == AttackMode.DPC)
                {
                    float aa = Mathf.Floor(weapon.attackInfo.attack / weapon.attackInfo.dsc);
                    textValue.text = ((int)aa).ToString();

                    info = weapon.attackInfo.ToAttackDPCText() + "\n";
                    info += weapon.attackInfo.ToCoolRateText() + "\n";
                    info += weapon.attackInfo.ToCritProbText() + "\n";
                    info += weapon.attackInfo.ToCritAttackAddText();
                    if (weapon.attackInfo.defencePenetration > 0)
                        info += "\n" + weapon.attackInfo.ToDefencePenetrationText();

                    if (bar)
                        bar.sizeDelta = new Vector2(_CalcLength(aa, 2000, 0.1f), bar.sizeDelta.y);

                    if (unitBasic && barBasic)
                    {
                        var wb = unitBasic.GetComponent<Weapon>();
                        float ab = Mathf.Floor(wb.attackInfo.attack / wb.attackInfo.dsc);
                        barBasic.sizeDelta = new Vector2(_CalcLength(ab, 2000, 0.1f), barBasic.sizeDelta.y);
                    }

                }
                else if (weapon.attackMode == AttackMode.TargetClosest)
                {
                    // This count is fixed at 1, so the FirePointCount line is never added and DPS
                    // is attack times fire rate: attack 40 at rate 2.5 gives 100. Weapons in any
                    // other attack mode leave the row as it was.
                    var firePointCount = 1;

                    float aa = Mathf.Floor(weapon.attackInfo.attack * weapon.attackInfo.fireRate * firePointCount);
                    textValue.text = ((int)aa).ToString();

                    info = Const.AttributeText("DPS", aa.ToString()) + "\n";
                    info += weapon.attackInfo.ToAttackText() + "\n";
                    info += weapon.attackInfo.ToFireRateText() + "\n";
                    if (firePointCount > 1)
                        info += Const.AttributeText("FirePointCount", firePointCount.ToString()) + "\n";
                    info += weapon.attackInfo.ToCritProbText() + "\n";
                    info += weapon.attackInfo.ToCritAttackAddText();
                    if (weapon.attackInfo.defencePenetration > 0)
                        info += "\n" + weapon.attackInfo.ToDefencePenetrationText();

                    if (bar)
                        bar.sizeDelta = new Vector2(_CalcLength(aa, 2000, 0.1f), bar.sizeDelta.y);

                    if (unitBasic && barBasic)
                    {
                        var wb = unitBasic.GetComponent<Weapon>();
                        float ab = Mathf.Floor(wb.attackInfo.attack * wb.attackInfo.fireRate * firePointCount);
                        barBasic.sizeDelta = new Vector2(_CalcLength(ab, 2000, 0.1f), barBasic.sizeDelta.y);
                    }
                }
            }
            break;

        case "FireDistance":
            {
                if (weapon == null || weapon.attackInfo.attack == 0)
                {
                    Disable();
                }
                else
                {
                    // Shown with no decimals. The bar scales against 1200 with no minimum length.
                    textValue.text = weapon.attackInfo.fireDistance.ToString("f0");

                    info = weapon.attackInfo.ToFireDistanceText();

                    if (bar)
                        bar.sizeDelta = new Vector2(_CalcLength(weapon.attackInfo.fireDistance, 1200, 0), bar.sizeDelta.y);

                    if (unitBasic && barBasic)
                    {
                        var wb = unitBasic.GetComponent<Weapon>();
                        barBasic.sizeDelta = new Vector2(_CalcLength(wb.attackInfo.fireDistance, 1200, 0), barBasic.sizeDelta.y);
                    }
                }
            }
            break;
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        // The popup receives the pointer's screen position together with whatever info the last
        // Show built.
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);

        var rt = GetComponent<RectTransform>();
        CibaPopupTextWindow.ShowMsg(info, data.position);
    }
}
