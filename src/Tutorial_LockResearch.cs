/*
 * When this tutorial step activates, switches the research panel with OnClickHeavy.
 */
using UnityEngine;

public class Tutorial_LockResearch : MonoBehaviour {

    public VSResearchPanel panel;

    void OnEnable()
    {
        panel.OnClickHeavy();
    }
}
