/*
 * Shop definitions deserialized from XML. InfoShopList is the root list of Shop entries, and
 * InfoShopProduct holds two arrays of product ids. InfoShop.Init loads both assets once into
 * static fields, and Get searches the list by name, so Init must run before Get.
 */
using System.Collections.Generic;

using System.Xml.Serialization;
using Ciba.VirusSurvival;

[XmlRootAttribute("ShopList")]
public class InfoShopList : List<InfoShop> {}

[XmlRootAttribute("ShopProduct")]
public class InfoShopProduct
{
	[XmlArray("ProductList")]
	[XmlArrayItem("ProductId")]
	public string[] productId;

	[XmlArray("ProductCosumeList")]
	[XmlArrayItem("ProductId")]
	public string[] productCosumeId;
}

[XmlType("Shop")]
public class InfoShop {
	[XmlIgnore]
	public static InfoShopList shopList = null;

	[XmlIgnore]
	public static InfoShopProduct shopProduct;

	[XmlAttribute]
	public ShopType shopType = ShopType.Other;

	[XmlAttribute]
	public string name;

	[XmlAttribute]
	public CostType costType = CostType.Money;

	/// <summary>
	/// When the price attribute is absent, the shop keeps this default of 99999.
	/// </summary>
	[XmlAttribute]
	public int price = 99999;

	[XmlAttribute]
	public string productId = string.Empty;

	[XmlAttribute]
	public bool isRecommend;

	[XmlAttribute]
	public string icon = string.Empty;

	[XmlElement("RefreshController")]
	public InfoControllerParam infoRefreshController;

	[XmlElement("PurchaseController")]
	public InfoControllerParam[] infoPurchaseControllers;

	[XmlAttribute]
	public bool showConfirmBox = true;

	public static void Init()
	{
		// Only shopList is checked, so shopProduct is loaded on the same first call.
		if (shopList != null)
		{
			return;
		}
		shopList = CibaXmlSerialize.LoadFromAsset<InfoShopList> ("Data/Define/Shop", false);
		shopProduct = CibaXmlSerialize.LoadFromAsset<InfoShopProduct> ("Data/Define/ShopProduct", false);
	}

	public static InfoShop Get(string name)
	{
		// Find walks the list and returns the first shop whose name matches, or null if none does.
		return shopList.Find ((s) => {
			return s.name == name;
		});
	}

}
