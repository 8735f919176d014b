using UnityEngine;

/// <summary>
/// Controller of the VS2 loadout slots: the player whose fleet the slots edit.
/// </summary>
public class VS2FleetMain : MonoBehaviour
{
    public static VS2FleetMain instance;

    public PlayerData playerData;

    void Awake()
    {
        instance = this;
        playerData = WorldData.player;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
