/*
 * Gathers the stat rows among its direct children and forwards each Show to all of them, so every
 * row decides whether it displays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VSGenericInfo_CharInfoPanel : MonoBehaviour
{
    List<VSGenericInfo_CharInfoItem> items = new List<VSGenericInfo_CharInfoItem>();

    void Awake()
    {
        for (int i = 0; i < transform.childCount; ++i)
        {
            var item = transform.GetChild(i).GetComponent<VSGenericInfo_CharInfoItem>();
            if (item)
                items.Add(item);
        }
    }

    public void Show(Unit unit)
    {
        items.ForEach(x => x.Show(unit, false));
    }

    public void MC_Show(VSGenericSource source)
    {
        if (source.type == GenericType.BaseSkill)
        {
            items.ForEach(x => x.Disable());
        }
        else
        {
            // Base and Turret sources get the high-HP bar scale. BaseSkill sources hide every row
            // instead.
            items.ForEach(x => x.Show(source.unit, source.type == GenericType.Base || source.type == GenericType.Turret, source.unitBasic));
        }
    }
}
