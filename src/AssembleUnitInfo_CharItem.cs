/*
 * Shows one stat of an assembled unit, and the GameObject's own name picks which stat. MC_Show
 * receives the unit, usually from the main panel's broadcast. It writes the short value into the
 * child "Value" Text and builds a longer tooltip string in info. A later pointer press shows that
 * string in a popup.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AssembleUnitInfo_CharItem : MonoBehaviour, IPointerDownHandler
{
    Text textValue;

    /// <summary>
    /// Tooltip text kept from the last MC_Show. An empty value means a press shows no popup.
    /// </summary>
    string info = string.Empty;

    void Awake()
    {
        
    }

    public void MC_Show(AssembleUnit unit)
    {
        // The Text is looked up on every call, because Awake does nothing. This needs a child
        // named "Value" with a Text component.
        textValue = transform.Find("Value").GetComponent<Text>();

        string name = this.name;
        // A name that is not listed falls to default and leaves both the shown value and info as
        // they were.
        switch (name)
        {
            case "HP":
                textValue.text = ((int)unit.hp).ToString();
                info = unit.mainInfo.ToHpText() + "\n";
                info += unit.mainInfo.ToDefenceText();
                break;
            case "MoveSpeed":
                textValue.text = unit.engine.moveSpeed.ToString();
                info = unit.engine.ToMoveSpeedText();
                break;
            case "ShieldHP":
                // The shield counts only if it exists and has hp above zero. Otherwise the item
                // shows 0 and no tooltip.
                if (unit.shield != null && unit.shield.hp > 0)
                {
                    textValue.text = ((int)unit.shield.hp).ToString();
                    info = unit.shieldInfo.ToHpText() + "\n";
                    info += unit.shieldInfo.ToDefenceText() + "\n";
                    info += unit.shieldInfo.ToRpsText();
                }
                else
                {
                    textValue.text = "0";
                    info = string.Empty;
                }
                break;
            case "Attack":
                float dps = 0;
                // The shown value is the sum of dps over the Weapon components under the root
                // part, truncated to an int. For example, 12.7 + 8.6 = 21.3 shows "21".
                Weapon[] weapons = unit.rootPart.GetComponentsInChildren<Weapon>();
                for (int i = 0; i < weapons.Length; i++)
                {
                    dps += weapons[i].dps;
                }
                textValue.text = ((int)dps).ToString();
                info = Const.AttributeText("TotalDPS", ((int)dps).ToString());
                break;
            case "Power":
                // Power usage is tinted yellow once it reaches 75% of supply. With a supply of
                // 100, a usage of 74 shows plain and 75 shows yellow.
                if (unit.curPowerUsed < unit.powerSupply * 0.75f)
                {
                    textValue.text = unit.curPowerUsed + "/" + unit.powerSupply;
                }
                else
                {
                    textValue.text = "<color=#FFFF00FF>" + unit.curPowerUsed + "</color>/" + unit.powerSupply;
                }
                info = unit.mainInfo.ToPowerSupplyText() + "\n";
                info += Const.AttributeText("PowerUsed", unit.curPowerUsed.ToString());
                break;
            case "ArmorLeft":
                bool haveLeftArmor = false;
                // The first part whose partSub matches is used and the loop stops. That part must
                // carry an Armor component. The right and back cases below follow the same steps.
                for (int i = 0; i < unit.allParts.Length; i++)
                {
                    if (unit.allParts[i].partSub == PartSub.ArmorLeft)
                    {
                        Armor armor = unit.allParts[i].GetComponent<Armor>();
                        textValue.text = armor.armor.ToString();
                        info = CibaLocalization.Get("PartSub", unit.allParts[i].partSub.ToString()) + "\n";
                        info += armor.ToArmorText() + "\n";
                        info += armor.ToArmorHpText() + "\n";
                        info += armor.ToArmorRpsText();
                        haveLeftArmor = true;
                        break;
                    }
                }
                // With no matching armor part, the item shows 0 and clears info, so a press opens
                // no popup.
                if (!haveLeftArmor)
                {
                    textValue.text = "0";
                    info = string.Empty;
                }
                break;
            case "ArmorRight":
                bool haveRightArmor = false;
                for (int i = 0; i < unit.allParts.Length; i++)
                {
                    if (unit.allParts[i].partSub == PartSub.ArmorRight)
                    {
                        Armor armor = unit.allParts[i].GetComponent<Armor>();
                        textValue.text = armor.armor.ToString();
                        info = CibaLocalization.Get("PartSub", unit.allParts[i].partSub.ToString()) + "\n";
                        info += armor.ToArmorText() + "\n";
                        info += armor.ToArmorHpText() + "\n";
                        info += armor.ToArmorRpsText();
                        haveRightArmor = true;
                        break;
                    }
                }
                if (!haveRightArmor)
                {
                    textValue.text = "0";
                    info = string.Empty;
                }
                break;
            case "ArmorBack":
                bool haveBackArmor = false;
                for (int i = 0; i < unit.allParts.Length; i++)
                {
                    if (unit.allParts[i].partSub == PartSub.ArmorBack)
                    {
                        Armor armor = unit.allParts[i].GetComponent<Armor>();
                        textValue.text = armor.armor.ToString();
                        info = CibaLocalization.Get("PartSub", unit.allParts[i].partSub.ToString()) + "\n";
                        info += armor.ToArmorText() + "\n";
                        info += armor.ToArmorHpText() + "\n";
                        info += armor.ToArmorRpsText();
                        haveBackArmor = true;
                        break;
                    }
                }
                if (!haveBackArmor)
                {
                    textValue.text = "0";
                    info = string.Empty;
                }
                break;
            default:
                break;
        }

    }

    public void OnPointerDown(PointerEventData data)
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1);
        // The click sound plays on every press. The popup opens at the pointer's screen position
        // only when there is tooltip text.
        if(info != string.Empty)
        {
            RectTransform rect = GetComponent<RectTransform>();
            CibaPopupTextWindow.ShowMsg(info, data.position);
        }
    }
}
