/*
 * Static hub for all player save data and world constants. Load builds every data object: each
 * file-backed one is read from the save if present, otherwise created from an initial asset or
 * constructor. Any such creation sets a flag that triggers SaveAll at the end. The Check passes
 * run only after every object exists, and fleet is checked before research, because research Check
 * reads and unlocks fleet entries. SaveAll and TimeRefresh assume Load has completed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

internal class VSWorldData
{
    /// <summary>
    /// Sectors are 50 units wide, so the world spans 100 by 80 sectors, or 5000 by 4000 units.
    /// </summary>
    public const float sectorSize = 50f;
    public const int worldSizeXBySector = 100;//世界大小
    public const int worldSizeYBySector = 80;

    public static Dictionary<int, FactionData> factions = null;
    public static Dictionary<int, PlanetData> planets = new Dictionary<int, PlanetData>();

    public static VSPlayerFleetData fleet;
    public static VSPlayerFleetInUseData fleetInUse;
    public static VSPlayerInfoData info;
    public static VSPlayerTechData tech;
    public static VSDriverData driver;
    public static VSPlayerAccountData account;
    public static VSMissionPassData missionPass;
    public static VSDialogPlayData dialogPlay;
    public static VSResearch reserach;
    public static VSSettlementData settlement;
    public static VSEndlessData endless;
    public static DataShopList shopList;
    public static PartWarehouseData partWarehouse;
    public static PartFragmentData partFragment;
    public static PartProductData partProduct;
    public static CustomUnitData customUnit;
    public static VSPlayerExpData exp;

    public static void Load()
    {
        factions = FactionData.Load();
        bool isInitNewFile = false;

        if (!DataUtils.ExistsFileInSave("VSPlayerInfo"))
        {
            info = DataUtils.LoadDataFromAsset<VSPlayerInfoData>("Data/Init/VSPlayerInfo", true);
            info.FirstCreate();
            isInitNewFile = true;
        }
        else
        {
            info = DataUtils.LoadDataFromSave<VSPlayerInfoData>("VSPlayerInfo", true);
        }

        if (!DataUtils.ExistsFileInSave("VSMissionPass"))
        {
            missionPass = DataUtils.LoadDataFromAsset<VSMissionPassData>("Data/Init/VSMissionPass", true);
            isInitNewFile = true;
        }
        else
        {
            missionPass = DataUtils.LoadDataFromSave<VSMissionPassData>("VSMissionPass", true);
        }

        if (!DataUtils.ExistsFileInSave("VSPlayerFleet"))
        {
            fleet = DataUtils.LoadDataFromAsset<VSPlayerFleetData>("Data/Init/VSPlayerFleet", true);
            isInitNewFile = true;
        }
        else
        {
            fleet = DataUtils.LoadDataFromSave<VSPlayerFleetData>("VSPlayerFleet", true);
        }

        if (!DataUtils.ExistsFileInSave("VSDialogPlay"))
        {
            dialogPlay = new VSDialogPlayData();
            isInitNewFile = true;
        }
        else
        {
            dialogPlay = DataUtils.LoadDataFromSave<VSDialogPlayData>("VSDialogPlay", true);
        }

        if (!DataUtils.ExistsFileInSave("VSSettlement"))
        {
            settlement = DataUtils.LoadDataFromAsset<VSSettlementData>("Data/Init/VSSettlement", true);
            isInitNewFile = true;
        }
        else
        {
            settlement = DataUtils.LoadDataFromSave<VSSettlementData>("VSSettlement", true);
        }

        if (!DataUtils.ExistsFileInSave("VSDriverData"))
        {
            driver = new VSDriverData();
            isInitNewFile = true;
        }
        else
        {
            driver = DataUtils.LoadDataFromSave<VSDriverData>("VSDriverData", true);
            driver.Check();
        }
        // Research always goes through its own Load, which reads or migrates its file and loads
        // its definitions. It never sets isInitNewFile.
        reserach = new VSResearch();
        reserach.Load();

        if (!DataUtils.ExistsFileInSave("VSEndlessData"))
        {
            endless = new VSEndlessData();
            endless.Reset();
            isInitNewFile = true;
        }
        else
        {
            endless = DataUtils.LoadDataFromSave<VSEndlessData>("VSEndlessData", true);
            endless.AfterLoad();
        }


        // These types load themselves, so whether their files existed does not affect
        // isInitNewFile.
        account = VSPlayerAccountData.Load();
        partWarehouse = PartWarehouseData.Load();
        partFragment = PartFragmentData.Load();
        partProduct = PartProductData.Load();
        tech = VSPlayerTechData.Load();
        fleetInUse = VSPlayerFleetInUseData.Load();
        customUnit = CustomUnitData.Load();
        exp = VSPlayerExpData.Load();
        shopList = DataShopList.Load();

        partWarehouse.Check();
        partWarehouse.CalcMemoryData();
        tech.Check();
        fleet.Check();
        fleetInUse.Check();
        info.Check();
        reserach.Check();
        customUnit.Check();
        exp.Check();


        if (isInitNewFile)
        {
            SaveAll();
        }

        WorldData.Load();
    }


    /// <summary>
    /// Writes the listed objects plus every planet and faction. dialogPlay, customUnit, exp and the
    /// part data are not written here.
    /// </summary>
    public static void SaveAll()
    {
        fleet.Save();
        info.Save();
        missionPass.Save();
        reserach.Save();
        settlement.Save();
        driver.Save();
        endless.Save();
        shopList.Save();
        tech.Save();
        account.Save();
        fleetInUse.Save();
        foreach (var planet in planets.Values)
        {
            planet.Save();
        }
        foreach (var faction in factions.Values)
        {
            faction.Save();
        }
    }

    //地图打开时，刷新黑市
    public static void TimeRefresh()
    {
        info.TimeCheck();
        info.Refresh();
        shopList.Refresh();
        partProduct.Refresh();
        partWarehouse.Refresh();
    }
}
