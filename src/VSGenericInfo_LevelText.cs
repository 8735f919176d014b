/*
 * Shows "Lv." followed by the source's levelWithAdd, or clears the text when the source reports
 * noLevel.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VSGenericInfo_LevelText : MonoBehaviour
{
    Text textName;

    void Awake()
    {
        textName = GetComponent<Text>();
    }

    public void MC_Show(VSGenericSource source)
    {
        if (source.noLevel)
        {
            textName.text = string.Empty;
        }
        else
        {
            textName.text = "Lv." + source.levelWithAdd;
        }
    }
}
