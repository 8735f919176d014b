using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller of the world map scene: loads the game for the scene, picks the marker where the
/// random pirate mission shows, rebuilds the mission markers on a difficulty switch, and runs the
/// timers (fuel, shop, parts, settlement income) while the map is open.
/// </summary>
public class VSWorldMapMain : MonoBehaviour
{
    public static VSWorldMapMain instance;

    /// <summary>
    /// The showSub of the pirate marker that shows the current random pirate mission; -1 until the
    /// map picks one, and again after a new pirate mission is made.
    /// </summary>
    public static int RandomMissionShowSub = -1;

    public VSWorldMapUI ui;
    public GameObject missionNode;
    public VSWorldMapPlayerUnitHelper playerUnitHelper;

    void Awake()
    {
        instance = this;
        CibaNetworkTime.Init();
        Common.Init(GameState.WorldMap);
        VSMissionDefine.SetDiffcult();

        if (RandomMissionShowSub < 0)
        {
            List<int> subs = new List<int>();
            foreach (VSMissionPirate pirate in _FindAll<VSMissionPirate>(missionNode.transform))
            {
                if (!subs.Contains(pirate.showSub))
                {
                    subs.Add(pirate.showSub);
                }
            }
            RandomMissionShowSub = subs.Count > 0 ? subs[Random.Range(0, subs.Count)] : 0;
        }
    }

    void Start()
    {
        VSAudioPlayer.PlayBGM(5, true);
        if (CibaNetworkTime.isStateOK)
        {
            VSWorldData.settlement.Refresh(CibaNetworkTime.time);
        }
    }

    void Update()
    {
        VSWorldData.TimeRefresh();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Markers re-read the missions and their pass state of the current difficulty.
    /// </summary>
    public void Reload()
    {
        foreach (VSMissionIcon icon in _FindAll<VSMissionIcon>(missionNode.transform))
        {
            icon.Reload();
        }
        foreach (VSMissionPirate pirate in _FindAll<VSMissionPirate>(missionNode.transform))
        {
            pirate.gameObject.SetActive(true);
            pirate.Reload();
        }
    }

    /// <summary>
    /// The components under node, inactive ones included (hidden markers are found again).
    /// </summary>
    static List<T> _FindAll<T>(Transform node) where T : Component
    {
        return new List<T>(node.GetComponentsInChildren<T>(true));
    }
}
