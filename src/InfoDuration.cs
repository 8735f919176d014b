/*
 * Plain XML-serializable value types. Duration holds day, hour, min and sec attributes,
 * ProductCost adds production-point and money costs, and BillPurchaseCost holds a bill cost.
 */
using System.Xml.Serialization;
using Ciba.VirusSurvival;

public class Duration
{
	[XmlAttribute]
	public int day = 0;

	[XmlAttribute]
	public int hour = 0;

	[XmlAttribute]
	public int min = 0;

	[XmlAttribute]
	public int sec = 0;
}

public class ProductCost : Duration
{
	[XmlAttribute]
	public int productPointCost = 0;

	[XmlAttribute]
	public int moneyCost = 0;

	public ProductCost Clone()
	{
		// All fields are ints, so the memberwise copy is fully independent of the original.
		return (ProductCost)this.MemberwiseClone ();
	}
}

public class BillPurchaseCost
{
	[XmlAttribute]
	public int billCost;

	public BillPurchaseCost Clone()
	{
		return (BillPurchaseCost)this.MemberwiseClone ();
	}
}
