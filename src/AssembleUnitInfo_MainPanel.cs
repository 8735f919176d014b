/*
 * Refreshes every info widget under this panel by sending MC_Show with the unit to this object and
 * all its children. Children without that method are skipped, with no error.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssembleUnitInfo_MainPanel : MonoBehaviour
{
    public void Show(AssembleUnit unit)
    {
        BroadcastMessage("MC_Show", unit, SendMessageOptions.DontRequireReceiver);
    }
}
