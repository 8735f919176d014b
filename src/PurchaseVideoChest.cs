/// <summary>
/// Opens the chest dialog and sets its panel up as a blueprint chest, without reading any
/// parameters.
/// </summary>
public class PurchaseVideoChest : ShopPurchaseController {
    public override void OnPurchaseSucc()
    {
        CibaModalDialog md = CibaModalDialogManager.Show("MessageBoxChest");
        md.GetComponent<VSChestPanel>().InitBlueprintChest(null);
    }
}
