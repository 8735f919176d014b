/*
 * Sets the Image sprite from Resources according to source type. Unit and Base use unit icons,
 * Turret uses turret icons, and BaseSkill uses a skill icon chosen by skill name.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class VSGenericInfo_Icon : MonoBehaviour
{

    public void MC_Show(VSGenericSource source)
    {
        // Any other type keeps the previous sprite. A path with no matching resource makes Load
        // return null, which clears the sprite.
        if (source.type == GenericType.Unit)
        {
            string path = "GUI/UnitIcon/" + source.unit.unitName;
            GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
        }
        else if (source.type == GenericType.Turret)
        {
            string path = "GUI/TurretIcon/" + source.unit.unitName;
            GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
        }
        else if (source.type == GenericType.BaseSkill)
        {
            string path = "GUI/SkillIcon/" + source.skillName;
            GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
        }
        else if (source.type == GenericType.Base)
        {
            string path = "GUI/UnitIcon/" + source.unit.unitName;
            GetComponent<Image>().sprite = Resources.Load<Sprite>(path);
        }
    }
}
