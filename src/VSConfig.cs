/*
 * Holds cost tables deserialized from the Data/Config/VSConfig asset; Init stores the result in
 * the static field _, which readers use after Init has run.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("VSConfig")]
public class VSConfig
{
    /// <summary>
    /// Each array entry is written as a fragmentType element.
    /// </summary>
    [XmlArrayItem("fragmentType")]
    public int[] partCreateMoneyCost;

    [XmlArrayItem("fragmentType")]
    public int[] partCreateProductPointCost;

    [XmlArrayItem("fragmentType")]
    public int[] partCreateFragmentCost;

    [XmlArrayItem("quality")]
    public ProductCost[] partDesignRandomProductCost;

    [XmlArrayItem("quality")]
    public BillPurchaseCost[] partDesignRandomBillPurchaseCost;

    public static VSConfig _;

    public static void Init()
    {
        _ = CibaXmlSerialize.LoadFromAsset<VSConfig>("Data/Config/VSConfig");
    }
}
