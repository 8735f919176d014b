/*
 * Holds one side's battle data. The static pair puts the local player from WorldData in slot 0 and
 * a fresh enemy in slot 1, so WorldData.Load must run before LoadPlayer.
 */
using UnityEngine;

public class PlayerData
{
    public int playerId;
    public int faction;

    public VSPlayerTechData tech;
    public VSDriverData driver;
    public VSPlayerFleetData fleet;
    public VSPlayerFleetInUseData fleetInUse;
    public CustomUnitData customUnit;

    public PartWarehouseData partWarehouse;

    public static PlayerData[] player = new PlayerData[2];

    public static void LoadPlayer()
    {
        //player->player1 enemy->player2
        player[0] = WorldData.player;
        player[1] = new PlayerData()
        {
            playerId = 1,
            faction = 2,
            tech = new VSPlayerTechData(),
            driver = new VSDriverData()
        };
    }

    /// <summary>
    /// Clears this player's shared GlobalBattle entry before tech and driver write into it, so
    /// repeated calls do not pile up values.
    /// </summary>
    public void CalcGlobal()
    {
        GlobalBattle.chars[playerId].Clear();
        tech.SetGlobal(GlobalBattle.chars[playerId]);
        driver.SetGlobal(GlobalBattle.chars[playerId]);
    }
}
