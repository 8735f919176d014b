/*
 * Tracks fuel and its regeneration timer, a fuel price surcharge, a pirate fast-battle counter and
 * purchase flags, saved through DataUtils. Timestamps start at the 1888 sentinel and count as
 * unset while their year matches it. Each time-based method does nothing until CibaNetworkTime
 * reports a usable state. Refresh regenerates fuel and drains the battle counter, RefreshFuelAdd
 * decays the surcharge, and TimeCheck initializes every unset timestamp in one save. Money
 * operations pass through to VSWorldData.account.
 */
using System.Xml.Serialization;

using UnityEngine;

[XmlRoot("VSPlayerInfo")]
public class VSPlayerInfoData
{
    public const string filename = "VSPlayerInfo";

    [XmlElement("Fuel")]
    public long fuel = 0;
    [XmlElement("MaxFuel")]
    public long maxFuel = 0;
    [XmlElement("FuelIncTime")]
    public System.DateTime fuelIncTime = NO_INIT_DATETIME;
    [XmlElement("FuelPriceAdd")]
    public int fuelPriceAdd = 0;
    [XmlElement("FuelPriceReduceTime")]
    public System.DateTime fuelPriceReduceTime = NO_INIT_DATETIME;
    /// <summary>
    /// Marked XmlIgnore, so it is never written and starts at 0 after each load.
    /// </summary>
    [XmlIgnore]
    public int videoViewCount = 0;
    [XmlElement("PirateFastBattleCount")]
    public int pirateFastBattleCount = 0;
    [XmlElement("PirateFastBattleCountTime")]
    public System.DateTime pirateFastBattleCountTime = NO_INIT_DATETIME;

    [XmlElement("IsVip")]
    public bool isVip;

    [XmlElement("Chest_VedioCount")]
    public int Chest_VedioCount;

    [XmlElement("BuyBillsCount")]
    public int BuyBillsCount;
    [XmlIgnore]
    static System.DateTime NO_INIT_DATETIME = new System.DateTime(1888,8,8);

    public VSPlayerInfoData()
    {

    }
    public void Save()
    {
        DataUtils.SaveDataToSave(this, filename);
    }
    public void AddMoney(int n)
    {
        VSWorldData.account.AddMoney(n);
        VSWorldData.account.Save();
    }

    /// <summary>
    /// The account is saved whether or not the cost was paid; the return value is the account's own
    /// result.
    /// </summary>
    public bool CostMoney(int cost)
    {
        bool paid = VSWorldData.account.CostMoney(cost);
        VSWorldData.account.Save();
        return paid;
    }
    /// <summary>
    /// Formats the remaining time as minutes:seconds without padding, so 125 seconds left gives
    /// "2:5". It shows "--:--" when fuel is full or network time is unavailable.
    /// </summary>
    public string GetFuelAddLeftTime()
    {
        if (CibaNetworkTime.isStateOK && fuel < maxFuel)
        {
            System.DateTime cur = CibaNetworkTime.time;
            System.DateTime fuelReadyTime = fuelIncTime.AddMinutes(VSConst.fuelIncMinutes);
            System.TimeSpan dis = fuelReadyTime.Subtract(cur);
            long sec = (long)dis.TotalSeconds;
            return (sec/60) + ":" + (sec % 60);
        }
        return "--:--";
    }
    /// <summary>
    /// Returns the fraction of the current interval already elapsed. With a 10-minute interval and
    /// 150 seconds left, this is 1 - 150/600 = 0.75.
    /// </summary>
    public float GetFuelAddLeftRate()
    {
        if (fuel >= maxFuel) return 0;
        if (CibaNetworkTime.isStateOK)
        {
            System.DateTime cur = CibaNetworkTime.time;
            System.DateTime fuelReadyTime = fuelIncTime.AddMinutes(VSConst.fuelIncMinutes);
            System.TimeSpan dis = fuelReadyTime.Subtract(cur);
            return 1 - (float)dis.TotalSeconds / (60 * VSConst.fuelIncMinutes);
        }
        return 0;
    }
    public void RefreshFuelAdd()
    {
        if (!CibaNetworkTime.isStateOK) return;
        if (fuelPriceReduceTime.Year == NO_INIT_DATETIME.Year)
        {
            fuelPriceReduceTime = CibaNetworkTime.time;
            Save();
            return;
        }
        System.DateTime cur = CibaNetworkTime.time;
        // One surcharge point is removed per whole 10 minutes, and the timestamp moves forward by
        // exactly that many steps. So 25 minutes elapsed removes 2 points and carries 5 minutes
        // into the next check.
        int c = Mathf.FloorToInt((float)cur.Subtract(fuelPriceReduceTime).TotalMinutes / 10);
        if (c > 0)
        {
            fuelPriceReduceTime = fuelPriceReduceTime.AddMinutes(c * 10);
            fuelPriceAdd -= c;
            if (fuelPriceAdd <= 0) fuelPriceAdd = 0;
            Save();
        }
    }
    /// <summary>
    /// Raises fuel and the surcharge by one, but only while fuel is below the cap; no money changes
    /// and nothing is saved here.
    /// </summary>
    public void BuyFuel()
    {
        if(fuel < maxFuel){
            fuelPriceAdd += 1;
            fuel += 1;
        }
    }
    public void Refresh()
    {
        if (!CibaNetworkTime.isStateOK) return;
        if (fuel < 0) 
        {
            fuel = 0;
            Save();
        }

        // Each sentinel initialization returns at once, so regeneration starts on a later call,
        // and two unset timers need two calls.
        if (fuelIncTime.Year == NO_INIT_DATETIME.Year)
        {
            fuelIncTime = CibaNetworkTime.time;
            Save();
            return;
        }
        if (pirateFastBattleCountTime.Year == NO_INIT_DATETIME.Year)
        {
            pirateFastBattleCountTime = CibaNetworkTime.time;
            Save();
            return;
        }

        System.DateTime cur = CibaNetworkTime.time;
        bool needSave = false;
        int c = Mathf.FloorToInt((float)cur.Subtract(fuelIncTime).TotalMinutes / VSConst.fuelIncMinutes);
        if (c > 0)
        {
            needSave = true;
            fuel += c;
            // At the cap the timer restarts at the current time, so time spent full is not banked.
            // Below the cap it advances by whole intervals and keeps the remainder.
            if (fuel >= maxFuel)
            {
                fuel = maxFuel;
                fuelIncTime = cur;
            }
            else
            {
                fuelIncTime = fuelIncTime.AddMinutes(c * VSConst.fuelIncMinutes);
            }
        }

        // The counter drops by one for each whole elapsed minute; reaching zero resets its timer
        // to the current time.
        int f = Mathf.FloorToInt((float)cur.Subtract(pirateFastBattleCountTime).TotalMinutes / 1);
        if (f > 0)
        {
            needSave = true;
            pirateFastBattleCount -= f;
            if (pirateFastBattleCount <= 0)
            {
                pirateFastBattleCount = 0;
                pirateFastBattleCountTime = cur;
            }
            else
            {
                pirateFastBattleCountTime = pirateFastBattleCountTime.AddMinutes(f);
            }
        }

        if (needSave)
        {
            Save();
        }
    }
    public void FirstCreate()
    {
    }
    public void TimeCheck()
    {
        if (CibaNetworkTime.isStateOK)
        {
            bool needSave = false;
            if (fuelIncTime.Year == NO_INIT_DATETIME.Year)
            {
                needSave = true;
                fuelIncTime = CibaNetworkTime.time;
            }
            if (fuelPriceReduceTime.Year == NO_INIT_DATETIME.Year)
            {
                fuelPriceReduceTime = CibaNetworkTime.time;
                needSave = true;
            }
            if (pirateFastBattleCountTime.Year == NO_INIT_DATETIME.Year)
            {
                pirateFastBattleCountTime = CibaNetworkTime.time;
                needSave = true;
            }
            if (needSave)
            {
                Save();
            }
        }
    }
    public void Check()
    {

    }
}
