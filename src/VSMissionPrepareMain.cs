using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller of the old mission-prepare screen: shows the panel of the selected item type, and
/// holds the preview units of the player's base and turrets (from VSGenericPlayerFleet) and the
/// enemy base.
/// </summary>
public class VSMissionPrepareMain : MonoBehaviour
{
    public static VSMissionPrepareMain instance;

    public VSFleetInfo panelFleetInfo;
    public GameObject panelMissionPrepare;

    /// <summary>
    /// Item panels, one per VSFleetInfo.ItemType.
    /// </summary>
    public GameObject[] itemPanels;

    public Unit player0base;
    public Unit enemy1base;
    public List<Unit> player0Turrets = new List<Unit>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (player0base == null)
        {
            player0base = VSGenericPlayerFleet.unitBase;
        }
        if (player0Turrets.Count == 0)
        {
            player0Turrets.AddRange(VSGenericPlayerFleet.turrets);
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    public void SetUIActive(VSFleetInfo.ItemType t)
    {
        VSFleetUIEvent.curItemType = t;
        for (int i = 0; itemPanels != null && i < itemPanels.Length; ++i)
        {
            if (itemPanels[i] != null)
            {
                itemPanels[i].SetActive(i == (int)t);
            }
        }
    }
}
