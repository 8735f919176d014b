/// <summary>
/// Turns on VIP: sets maxFuel to 40 and fills the fuel, sets Chest_VedioCount to 6, adds 60
/// warehouse capacity, then saves info and warehouse.
/// </summary>
public class PurchaseVip : ShopPurchaseController {
    public override void OnPurchaseSucc()
    {
        VSWorldData.info.isVip = true;
        VSWorldData.info.maxFuel = 40;
        // Adding 40 and then capping fills the tank from any fuel of 0 or more: 12 becomes 52,
        // then 40.
        VSWorldData.info.fuel += VSWorldData.info.maxFuel;
        if (VSWorldData.info.fuel > VSWorldData.info.maxFuel)
        {
            VSWorldData.info.fuel = VSWorldData.info.maxFuel;
        }
        VSWorldData.info.Chest_VedioCount = 6;
        VSWorldData.partWarehouse.AddCapacity(60);
        VSWorldData.info.Save();
        VSWorldData.partWarehouse.Save();
    }
}
