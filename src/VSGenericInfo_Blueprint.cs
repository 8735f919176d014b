/*
 * Fills a Text with the source's blueprint count when an MC_Show broadcast arrives. For a Base
 * source it hides the Text's first child and clears the text instead.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class VSGenericInfo_Blueprint : MonoBehaviour
{
    Text textName;

    void Awake()
    {
        textName = GetComponent<Text>();
    }

    public void MC_Show(VSGenericSource source)
    {
        if (source.type == GenericType.Base)
        {
            textName.transform.GetChild(0).gameObject.SetActive(false);
            textName.text = string.Empty;
        }
        else
        {
            textName.transform.GetChild(0).gameObject.SetActive(true);
            var count = source.GetBlueprintCount();
            textName.text = count.ToString();
        }
    }
}
