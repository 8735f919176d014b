using UnityEngine;

/// <summary>
/// VS2 info panel: every child with an MC_Show(VS2GenericSource) method refreshes from the source,
/// and one operation button is made for each button info.
/// </summary>
public class VS2GenericInfoMainPanel : MonoBehaviour
{
    public Transform buttonNode;
    public GameObject prefabOperButton;

    public void Show(VS2GenericSource source, VS2GenericOperButtonInfo[] buttons)
    {
        BroadcastMessage("MC_Show", source, SendMessageOptions.DontRequireReceiver);

        if (buttonNode == null || prefabOperButton == null) return;
        for (int i = buttonNode.childCount - 1; i >= 0; --i)
        {
            Destroy(buttonNode.GetChild(i).gameObject);
        }
        buttonNode.DetachChildren();
        if (buttons == null) return;
        foreach (VS2GenericOperButtonInfo info in buttons)
        {
            GameObject go = Instantiate(prefabOperButton);
            go.transform.SetParent(buttonNode);
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            go.GetComponent<VS2GenericOperButton>().Init(info, source);
        }
    }
}
