/*
 * A part design, deserializable from XML, that pairs a PartData template with production and
 * purchase costs and a weight. Create copies a loaded define by name. CreateRandom makes a random
 * high-quality part and takes its costs from config tables indexed by the part's quality.
 * CreatePartData clones only the define's part data.
 */
using System.Xml.Serialization;
using Ciba.VirusSurvival;

[XmlRootAttribute("PartDesign")]
public class PartDesign {
	
	[XmlAttribute]
	public bool isSpecial = false;

	[XmlAttribute]
	public float weight;
	
	[XmlElement("ProductCost")]
	public ProductCost productCost;

	[XmlElement("BillPurchaseCost")]
	public BillPurchaseCost billPurchaseCost;

	[XmlElement("PartData")]
	public PartData partData;

	/// <summary>
	/// The costs are cloned and partData is cloned, so the copy shares no objects with the define.
	/// weight is not copied and stays 0. define.partData must not be null.
	/// </summary>
	public void CopyFromDefine(PartDesign define)
	{
		isSpecial = define.isSpecial;
		if (define.productCost != null)
		{
			productCost = define.productCost.Clone();
		}
		else
		{
			productCost = null;
		}
		if (define.billPurchaseCost != null)
		{
			billPurchaseCost = define.billPurchaseCost.Clone();
		}
		else
		{
			billPurchaseCost = null;
		}
		partData = define.partData.Clone();
	}

	public static PartDesign CreateRandom()
	{
		PartDesign info = new PartDesign();
		info.isSpecial = false;

		// pd.quality is used as an index into both config cost tables, so it must be within their
		// length.
		PartData pd = info.partData = PartRandom.CreatePartHighQuality();

		info.productCost = new ProductCost();
		info.productCost.day = VSConfig.@_.partDesignRandomProductCost[pd.quality].day;
		info.productCost.hour = VSConfig.@_.partDesignRandomProductCost[pd.quality].hour;
		info.productCost.min = VSConfig.@_.partDesignRandomProductCost[pd.quality].min;
		info.productCost.sec = VSConfig.@_.partDesignRandomProductCost[pd.quality].sec;
		info.productCost.productPointCost = VSConfig.@_.partDesignRandomProductCost[pd.quality].productPointCost;
		// Unlike the time and point costs, the money cost is computed from the generated part
		// instead of being read from the table.
		info.productCost.moneyCost = VSConst.GetPartDesignRandomProductMoneyCost(pd);

		info.billPurchaseCost = new BillPurchaseCost ();
		info.billPurchaseCost.billCost = VSConfig.@_.partDesignRandomBillPurchaseCost [pd.quality].billCost;


		return info;
	}

	public static PartDesign Create(string name)
	{
		// name must be a loaded design, because Get returns null for an unknown name and
		// CopyFromDefine dereferences its argument.
		PartDesign defineInfo = PartDesignDefine.Get(name);
		PartDesign info = new PartDesign ();
		info.CopyFromDefine (defineInfo);
		return info;
	}

	public static PartData CreatePartData(string name)
	{
		PartDesign defineInfo = PartDesignDefine.Get(name);
		if (defineInfo == null)
		{
			return null;
		}
		// The clone lets callers change the returned part without altering the stored define.
		return defineInfo.partData.Clone ();
	}
}
