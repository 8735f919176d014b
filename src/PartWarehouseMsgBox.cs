/*
 * Lists the warehouse's parts as clickable items and sells the selected one. ShowView rebuilds the
 * list, giving each item a listener that passes its own part to _Select. _Select stores the
 * choice, shows its name and sell price, and enables selling only for a part with installOn 0,
 * meaning it is on no custom unit design. OnClickSell checks that rule again, pays the player,
 * removes the part and rebuilds the view.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Part warehouse box ("MessageBoxPartWarehouse"): lists the owned parts, one item (a Text with a
/// Button) each showing name, level, quality colour and an installed mark, against the capacity.
/// A part not installed on a custom unit can be sold for money. Closes with YES.
/// </summary>
public class PartWarehouseMsgBox : MonoBehaviour
{
    public Text textCapacity;
    public Transform content;
    public GameObject itemPrefab;
    public Text textSelect;
    public Button buttonSell;
    public Button buttonClose;

    PartData _select;

    void Awake()
    {
        if (buttonSell != null) buttonSell.onClick.AddListener(OnClickSell);
        if (buttonClose != null) buttonClose.onClick.AddListener(OnClickClose);
    }

    public void ShowView()
    {
        PartWarehouseData warehouse = WorldData.partWarehouse;
        textCapacity.text = warehouse.parts.Count + "/" + warehouse.capacity;

        for (int i = content.childCount - 1; i >= 0; --i)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        // Destroy only takes effect at the end of the frame, so detaching empties content at once
        // and the new items are its only children.
        content.DetachChildren();

        foreach (PartData part in warehouse.parts)
        {
            // Each listener keeps this local copy, so every click selects its own part.
            PartData p = part;
            GameObject item = Instantiate(itemPrefab);
            item.transform.SetParent(content);
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            Text text = item.GetComponent<Text>();
            text.text = CibaLocalization.GetCore(p.type.ToString(), p.name) + " Lv." + p.level
                + (p.installOn != 0 ? " *" : string.Empty);
            text.color = PartQuality.GetColor(p.quality);
            Button button = item.GetComponent<Button>();
            if (button != null)
            {
                button.onClick.AddListener(() => _Select(p));
            }
        }
        // The old selection may no longer be listed, so nothing stays selected and the sell button
        // is disabled.
        _Select(null);
    }

    void _Select(PartData p)
    {
        _select = p;
        if (textSelect != null)
        {
            textSelect.text = p == null ? string.Empty : CibaLocalization.GetCore(p.type.ToString(), p.name)
                + " " + VSConst.GetPartSellMoney(p);
        }
        if (buttonSell != null)
        {
            buttonSell.interactable = p != null && p.installOn == 0;
        }
    }

    public void OnClickSell()
    {
        if (_select == null || _select.installOn != 0)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UISell);
        // The price is read from _select before RemovePart takes it from the list and saves the
        // warehouse; the account is saved afterwards.
        VSWorldData.account.AddMoney(VSConst.GetPartSellMoney(_select));
        WorldData.partWarehouse.RemovePart(_select, true);
        VSWorldData.account.Save();
        ShowView();
    }

    public void OnClickClose()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        CibaModalDialogManager.Exit(ModalDialogExitCode.YES);
    }
}
