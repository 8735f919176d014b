using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The item list of the shop box ("MessageBoxShop"): one item (a Text with a Button) for each shop of
/// ShopMain shown in the current tab, with its price, corner mark and state. The tab buttons carry a
/// VSShopGuide, which shows the tab's panel and highlight by the button's name; each also calls
/// OnClickTab with that name ("Recommend", "BuyBill", "Gift", "Other"; Recommend first, as the guide
/// starts). Buying goes through Shop.PurharseCheck and Shop.Purchase, and the list is redrawn after.
/// </summary>
public class VSShopList : MonoBehaviour
{
    public Transform content;
    public GameObject itemPrefab;

    string _tab = "Recommend";

    void OnEnable()
    {
        Renew();
    }

    // Redrawn once a second, so that the timers and recovered counts show as they change.
    float _timer = 0f;
    void Update()
    {
        _timer += Time.unscaledDeltaTime;
        if (_timer > 1f)
        {
            _timer = 0f;
            Renew();
        }
    }

    public void OnClickTab(string tab)
    {
        _tab = tab;
        Renew();
    }

    bool _InTab(Shop shop)
    {
        switch (_tab)
        {
            case "Recommend":
                return shop.IsRecommmend();
            case "BuyBill":
                return shop.infoShop.shopType == ShopType.Bill;
            case "Gift":
                return shop.infoShop.shopType == ShopType.Gift;
            default:
                return shop.infoShop.shopType != ShopType.Bill && shop.infoShop.shopType != ShopType.Gift;
        }
    }

    public void Renew()
    {
        for (int i = content.childCount - 1; i >= 0; --i)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        content.DetachChildren();

        foreach (Shop shop in ShopMain.shopList)
        {
            if (!shop.IsShow() || !_InTab(shop))
            {
                continue;
            }
            string name = shop.infoShop.name;
            GameObject item = Instantiate(itemPrefab);
            item.transform.SetParent(content);
            item.transform.localScale = Vector3.one;
            item.SetActive(true);

            Text text = item.GetComponent<Text>();
            text.text = CibaLocalization.GetCore("Shop", name) + " " + shop.GetCornerMark()
                + " " + shop.GetButtonTitle() + " " + shop.infoShop.costType + " " + shop.infoShop.price
                + " " + shop.GetStateDesc();

            Button button = item.GetComponent<Button>();
            if (button != null)
            {
                button.interactable = shop.IsEnable();
                button.onClick.AddListener(() => OnClickBuy(name));
            }
        }
    }

    public void OnClickBuy(string shopName)
    {
        Shop shop = ShopMain.shopList.Find(s => s.infoShop.name == shopName);
        string errorMsg;
        if (!shop.PurharseCheck(out errorMsg))
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            if (errorMsg != string.Empty)
            {
                CibaPopupTextWindow.ShowMsg(errorMsg, new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
            }
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        shop.Purchase();
        Renew();
    }
}
