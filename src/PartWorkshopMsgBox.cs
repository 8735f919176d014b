using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Part workshop box ("MessageBoxPartWorkshop"): the money, bills and product points held, then one item
/// (a Text with a Button) for each fragment type, which makes a random part of that type for its VSConfig
/// costs (fragments, money and product points), then one item for each product of the workshop
/// (PartProductData): a design on offer is started for its product cost (money, product points, and its
/// time on network time), a started one is finished at once for its bills, a complete one is collected.
/// A design on offer can also be bought at once for its bills. Made parts go to the warehouse. When no
/// design is on offer, a random one of PartDesignDefine is. Closes with YES.
/// </summary>
public class PartWorkshopMsgBox : MonoBehaviour
{
    public Text textAccount;
    public Transform content;
    public GameObject itemPrefab;
    public Button buttonClose;

    void Awake()
    {
        if (buttonClose != null) buttonClose.onClick.AddListener(OnClickClose);
    }

    void OnEnable()
    {
        Renew();
    }

    public void Renew()
    {
        VSPlayerAccountData account = VSWorldData.account;
        PartProductData product = VSWorldData.partProduct;
        product.Refresh();
        if (!product.products.Exists(p => p.state == PartProductState.NoStart))
        {
            PartProductData.Product offer = new PartProductData.Product();
            offer.name = PartDesignDefine.Random();
            offer.state = PartProductState.NoStart;
            product.products.Add(offer);
            product.Save();
        }

        textAccount.text = account.money + " " + account.bill + " " + account.productPoint;

        for (int i = content.childCount - 1; i >= 0; --i)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        content.DetachChildren();

        for (int i = 0; i < (int)PartFragmentType.__Count; ++i)
        {
            string type = ((PartFragmentType)i).ToString();
            _AddItem(type + " " + VSWorldData.partFragment.Get((PartFragmentType)i) + "/" + VSConfig._.partCreateFragmentCost[i]
                + " " + VSConfig._.partCreateMoneyCost[i] + " " + VSConfig._.partCreateProductPointCost[i],
                () => OnClickCreate(type));
        }

        for (int i = 0; i < product.products.Count; ++i)
        {
            int index = i;
            PartProductData.Product p = product.products[i];
            PartDesign design = PartDesignDefine.Get(p.name);
            string partName = design.partData.name;
            string text = CibaLocalization.GetCore(PartDefine.GetType(partName).ToString(), partName) + " " + p.state;
            switch (p.state)
            {
                case PartProductState.NoStart:
                    text += " " + design.productCost.moneyCost + " " + design.productCost.productPointCost
                        + " " + _Duration(design.productCost).ToString() + " " + design.billPurchaseCost.billCost;
                    _AddItem(text, () => OnClickStart(index));
                    break;
                case PartProductState.Progressing:
                    text += " " + _TimeLeft(p) + " " + design.billPurchaseCost.billCost;
                    _AddItem(text, () => OnClickBuy(index));
                    break;
                default:
                    _AddItem(text, () => OnClickCollect(index));
                    break;
            }
        }
    }

    void _AddItem(string text, UnityEngine.Events.UnityAction onClick)
    {
        GameObject item = Instantiate(itemPrefab);
        item.transform.SetParent(content);
        item.transform.localScale = Vector3.one;
        item.SetActive(true);
        item.GetComponent<Text>().text = text;
        Button button = item.GetComponent<Button>();
        if (button != null)
        {
            button.onClick.AddListener(onClick);
        }
    }

    static System.TimeSpan _Duration(ProductCost cost)
    {
        return new System.TimeSpan(cost.day, cost.hour, cost.min, cost.sec);
    }

    static string _TimeLeft(PartProductData.Product p)
    {
        if (!CibaNetworkTime.isStateOK)
        {
            return "--:--";
        }
        System.TimeSpan left = p.endTime - CibaNetworkTime.time;
        return ((int)left.TotalHours) + ":" + left.Minutes.ToString("00") + ":" + left.Seconds.ToString("00");
    }

    bool _Refuse(string key)
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIError);
        CibaPopupTextWindow.ShowMsgWithKey(key);
        return false;
    }

    bool _CheckCost(AccountType t, int amount)
    {
        if (VSWorldData.account.CheckCost(t, amount))
        {
            return true;
        }
        return _Refuse(t == AccountType.Bill ? "NoEnoughBill" : t == AccountType.Money ? "NoEnoughMoney" : "NoEnoughProductPoint");
    }

    /// <summary>
    /// A random part of that fragment type, for its fragments, money and product points.
    /// </summary>
    public void OnClickCreate(string fragmentType)
    {
        PartFragmentType ft = (PartFragmentType)System.Enum.Parse(typeof(PartFragmentType), fragmentType);
        int i = (int)ft;
        int fragmentCost = VSConfig._.partCreateFragmentCost[i];
        int moneyCost = VSConfig._.partCreateMoneyCost[i];
        int pointCost = VSConfig._.partCreateProductPointCost[i];
        if (VSWorldData.partFragment.Get(ft) < fragmentCost)
        {
            _Refuse("NoEnoughFragment");
            return;
        }
        if (!_CheckCost(AccountType.Money, moneyCost) || !_CheckCost(AccountType.ProductPoint, pointCost))
        {
            return;
        }
        PartData part = PartRandom.CreatePart(ft);
        if (part == null)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        VSWorldData.partFragment.Cost(ft, fragmentCost);
        VSWorldData.account.Cost(AccountType.Money, moneyCost, false);
        VSWorldData.account.Cost(AccountType.ProductPoint, pointCost, true);
        VSWorldData.partWarehouse.AddPart(part, true);
        VSAudioPlayer.PlayOneShot(VSAudio.UIGetItem);
        Renew();
    }

    /// <summary>
    /// Starts the design on offer for its money and product points; it is complete after its time.
    /// </summary>
    public void OnClickStart(int index)
    {
        PartProductData.Product p = VSWorldData.partProduct.products[index];
        if (p.state != PartProductState.NoStart)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        if (!CibaNetworkTime.isStateOK)
        {
            _Refuse("NetworkError");
            return;
        }
        ProductCost cost = PartDesignDefine.Get(p.name).productCost;
        if (!_CheckCost(AccountType.Money, cost.moneyCost) || !_CheckCost(AccountType.ProductPoint, cost.productPointCost))
        {
            return;
        }
        VSWorldData.account.Cost(AccountType.Money, cost.moneyCost, false);
        VSWorldData.account.Cost(AccountType.ProductPoint, cost.productPointCost, true);
        p.state = PartProductState.Progressing;
        p.endTime = CibaNetworkTime.time + _Duration(cost);
        VSWorldData.partProduct.Save();
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        Renew();
    }

    /// <summary>
    /// The part of a design on offer or in production at once, for its bills.
    /// </summary>
    public void OnClickBuy(int index)
    {
        PartProductData.Product p = VSWorldData.partProduct.products[index];
        if (p.state == PartProductState.Complete)
        {
            OnClickCollect(index);
            return;
        }
        int billCost = PartDesignDefine.Get(p.name).billPurchaseCost.billCost;
        if (!_CheckCost(AccountType.Bill, billCost))
        {
            return;
        }
        VSWorldData.account.Cost(AccountType.Bill, billCost, true);
        _Give(index);
    }

    public void OnClickCollect(int index)
    {
        VSWorldData.partProduct.Refresh();
        if (VSWorldData.partProduct.products[index].state != PartProductState.Complete)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        _Give(index);
    }

    void _Give(int index)
    {
        PartProductData product = VSWorldData.partProduct;
        VSWorldData.partWarehouse.AddPart(PartDesign.CreatePartData(product.products[index].name), true);
        product.products.RemoveAt(index);
        product.Save();
        VSAudioPlayer.PlayOneShot(VSAudio.UIGetItem);
        Renew();
    }

    public void OnClickClose()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        CibaModalDialogManager.Exit(ModalDialogExitCode.YES);
    }
}
