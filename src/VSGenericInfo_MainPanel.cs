/*
 * Relays one source to every MC_Show receiver on this object and its children.
 */
using UnityEngine;

public class VSGenericInfo_MainPanel : MonoBehaviour
{
    public void Show(VSGenericSource source)
    {
        BroadcastMessage("MC_Show", source, SendMessageOptions.DontRequireReceiver);
    }
}
