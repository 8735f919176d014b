/// <summary>
/// Opens the chest dialog after a purchase and sets up its panel from the "tenfold", "chestType"
/// and "protect" parameters.
/// </summary>
public class PurchaseChest : ShopPurchaseController {
    public override void OnPurchaseSucc()
    {
        bool isTenfold = param.GetBool("tenfold", false);
        string chestType = param.GetStr("chestType", string.Empty);
        bool debrisProt = param.GetBool("protect", false);

        CibaModalDialog md = CibaModalDialogManager.Show("MessageBoxChest");
        // The tenfold path passes only whether the type is "Part". In the single path, any other
        // chestType, including a missing one, becomes a blueprint chest.
        if (isTenfold)
        {
            md.GetComponent<VSChestPanel>().InitShopChest_10(null, chestType == "Part", debrisProt);
        }
        else
        {
            if (chestType == "Part")
            {
                md.GetComponent<VSChestPanel>().InitPartChest(null);
            }
            else
            {
                md.GetComponent<VSChestPanel>().InitBlueprintChest(null);
            }
        }
    }
}
