/*
 * Gives static access to the local player's data. Load builds the player 0 record, with faction 1,
 * from the objects held by VSWorldData, and the properties read straight through to VSWorldData on
 * every access.
 */
using UnityEngine;

public class WorldData 
{
    public static PlayerData player;

    //inner fast ref
    public static PartWarehouseData partWarehouse
    {
        get { return VSWorldData.partWarehouse; }
    }
    public static PartFragmentData partFragment
    {
        get { return VSWorldData.partFragment; }
    }
    public static PartProductData partProduct
    {
        get { return VSWorldData.partProduct; }
    }
    public static CustomUnitData customUnit
    {
        get { return VSWorldData.customUnit; }
    }

    /// <summary>
    /// Must run before PlayerData.LoadPlayer, which copies this record into slot 0.
    /// </summary>
    public static void Load()
    {
        player = new PlayerData()
        {
            playerId = 0,
            faction = 1,
            tech = VSWorldData.tech,
            driver = VSWorldData.driver,
            fleet = VSWorldData.fleet,
            fleetInUse = VSWorldData.fleetInUse,
            partWarehouse = VSWorldData.partWarehouse,
            customUnit = VSWorldData.customUnit
        };
    }
}
