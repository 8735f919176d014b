/// <summary>
/// Gives feedback only: on success, a chest sound and an OK box with the localized success text; on
/// failure, a cancel sound and the failure text.
/// </summary>
public class PurchasePayMsgBox : ShopPurchaseController {
    public override void OnPurchaseSucc()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIChestGet, 1f);
        CibaModalDialogManager.Show_MessageBoxOK().ShowMsgWithText(CibaLocalization.Get(5, "Default", "PaySuccess"));
    }

    public override void OnPurchaseFail()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UICancel, 1f);
        CibaModalDialogManager.Show_MessageBoxOK().ShowMsgWithText(CibaLocalization.Get(5, "Default", "PayFail"));
    }
}
