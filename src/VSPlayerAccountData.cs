using System.Xml.Serialization;

/// <summary>
/// The player's currencies: money, bills and product points. A missing save is seeded from
/// Data/Init/VSPlayerAccount when that asset exists, else starts empty, and is saved at once.
/// </summary>
[XmlRoot("VSPlayerAccount")]
public class VSPlayerAccountData
{
    public const string filename = "VSPlayerAccount";
    public const string initPath = "Data/Init/VSPlayerAccount";

    [XmlElement("Money")]
    public long money;
    [XmlElement("Bill")]
    public long bill;
    [XmlElement("ProductPoint")]
    public long productPoint;

    public VSPlayerAccountData()
    {
    }

    public static VSPlayerAccountData Load()
    {
        if (DataUtils.ExistsFileInSave(filename))
        {
            return DataUtils.LoadDataFromSave<VSPlayerAccountData>(filename, true);
        }
        VSPlayerAccountData data = DataUtils.LoadDataFromAsset<VSPlayerAccountData>(initPath, false);
        if (data == null)
        {
            data = new VSPlayerAccountData();
            data.FirstInit();
        }
        data.Save();
        return data;
    }

    public void FirstInit()
    {
        money = 0;
        bill = 0;
        productPoint = 0;
    }

    public void Save()
    {
        DataUtils.SaveDataToSave(this, filename);
    }

    public void AddMoney(int n)
    {
        money += n;
    }

    /// <summary>
    /// Takes the money only when there is enough; does not save.
    /// </summary>
    public bool CostMoney(int cost)
    {
        if (money < cost)
        {
            return false;
        }
        money -= cost;
        return true;
    }

    long _Get(AccountType t)
    {
        switch (t)
        {
            case AccountType.Bill:
                return bill;
            case AccountType.ProductPoint:
                return productPoint;
            default:
                return money;
        }
    }

    public bool CheckCost(AccountType t, int amount)
    {
        return _Get(t) >= amount;
    }

    /// <summary>
    /// Takes the amount when there is enough, and saves the account when asked.
    /// </summary>
    public bool Cost(AccountType t, int amount, bool save)
    {
        if (!CheckCost(t, amount))
        {
            return false;
        }
        switch (t)
        {
            case AccountType.Bill:
                bill -= amount;
                break;
            case AccountType.ProductPoint:
                productPoint -= amount;
                break;
            default:
                money -= amount;
                break;
        }
        if (save)
        {
            Save();
        }
        return true;
    }
}
