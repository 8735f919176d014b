/*
 * Limits a shop item to a stock of uses that refills by one each recoverMinutes of network time,
 * with a larger cap for VIP players. Two fields in the shop record hold the state, "curCount" and
 * "lastTime". OnTimeUpdate adds recovered uses and advances lastTime, OnPurchaseSucc spends one,
 * and the timer and corner texts read both. Every time-based step waits until CibaNetworkTime is
 * ready.
 */
using System;
using UnityEngine;

public class RefreshCountRecover : ShopRefreshController {
    private int maxCountNormal = 1;
    private int maxCountVip = 6;
    private int recoverMinutes = 30;

    public override void Init(InfoControllerParam p, InfoShop infoShop, DataShopRecord dataShop)
    {
        base.Init(p, infoShop, dataShop);
        // A missing key reads as 0 and replaces the field's starting value.
        this.maxCountNormal = p.GetInt("maxCountNormal", 0);
        this.maxCountVip = p.GetInt("maxCountVip", 0);
        this.recoverMinutes = p.GetInt("recoverMinutes", 0);
        CheckTime();
    }

    /// <summary>
    /// Seeds an unset lastTime with the current network time so that recovery counts from then. The
    /// value is written to the record but not saved here.
    /// </summary>
    void CheckTime()
    {
        if (CibaNetworkTime.isStateOK)
        {
            DateTime dt = dataShop.dataFields.GetDateTime("lastTime", CibaNetworkTime.NO_INIT_DATETIME);
            if (CibaNetworkTime.IsNoInitTime(dt))
            {
                dt = CibaNetworkTime.time;
                dataShop.dataFields.Set("lastTime", dt);
            }
        }
    }

    public string GetTimer()
    {
        if (!CibaNetworkTime.isStateOK)
        {
            return "--:--";
        }
        CheckTime();
        DateTime lastTime = dataShop.dataFields.GetDateTime("lastTime", CibaNetworkTime.NO_INIT_DATETIME);
        DateTime now = CibaNetworkTime.time;

        DateTime next = lastTime.AddMinutes(recoverMinutes);
        TimeSpan tsLeft = next.Subtract(now);

        // Example: lastTime 10:00, recoverMinutes 30 and now 10:17:15 leave 765 seconds, shown as
        // "12:45". Minutes are not capped, so 100 or more show three digits.
        long tl = (long)tsLeft.TotalSeconds;
        if (tl <= 0)
        {
            return "--:--";
        }

        return (tl / 60).ToString("D2") + ":" + (tl % 60).ToString("D2");
    }

    public override string GetStateDesc()
    {
        int maxCount = VSWorldData.info.isVip ? maxCountVip : maxCountNormal;
        int curCount = dataShop.dataFields.GetInt("curCount", 0);
        // No timer is running when the stock is full, so the text is empty.
        if (curCount >= maxCount)
        {
            return string.Empty;
        }

        return CibaLocalization.Format(5, "Default", "RefreshTimerText", new object[] { GetTimer() });
    }

    public override string GetCornerMark()
    {
        int maxCount = VSWorldData.info.isVip ? maxCountVip : maxCountNormal;
        int curCount = dataShop.dataFields.GetInt("curCount", 0);
        return curCount + "/" + maxCount;
    }

    public override bool IsShow()
    {
        return true;
    }

    public override bool IsReady(out string errorMsg)
    {
        if (!CibaNetworkTime.isStateOK)
        {
            errorMsg = CibaLocalization.Get(5, "Default", "NetworkError");
            return false;
        }

        int curCount = dataShop.dataFields.GetInt("curCount", 0);
        // A fresh record reads 0, so a new item is refused until its first step recovers.
        if (curCount == 0)
        {
            errorMsg = CibaLocalization.Get(5, "Default", "NotRecovered");
            return false;
        }
        errorMsg = string.Empty;
        return true;
    }

    public override void OnTimeUpdate(DateTime timeNow)
    {
        if (!CibaNetworkTime.isStateOK)
        {
            return;
        }

        CheckTime();

        DateTime lastTime = dataShop.dataFields.GetDateTime("lastTime", CibaNetworkTime.NO_INIT_DATETIME);
        int maxCount = VSWorldData.info.isVip ? maxCountVip : maxCountNormal;
        int curCount = dataShop.dataFields.GetInt("curCount", 0);
        // Nothing moves while the stock is full, so lastTime can fall far behind. OnPurchaseSucc
        // resets it for that case.
        if(curCount < maxCount)
        {
            // Example: lastTime 10:00, a step of 30 and now 11:10 give 70 / 30 = 2.33, floored to
            // 2 uses.
            int recoverCount = Mathf.FloorToInt((float)(timeNow.Subtract(lastTime).TotalMinutes) / recoverMinutes);
            if(recoverCount > 0)
            {
                curCount += recoverCount;
                if(curCount > maxCount)
                {
                    curCount = maxCount;
                }
                // lastTime moves only by whole steps, so the leftover 10 minutes in that example
                // count toward the next use.
                lastTime = lastTime.AddMinutes(recoverCount * recoverMinutes);
                dataShop.dataFields.Set("curCount", curCount);
                dataShop.dataFields.Set("lastTime", lastTime);
                VSWorldData.shopList.Save();
            }
        }
    }

    public override void OnPurchaseSucc()
    {
        int curCount = dataShop.dataFields.GetInt("curCount", 0);
        int maxCount = VSWorldData.info.isVip ? maxCountVip : maxCountNormal;
        // Spending from a full stock restarts the clock at the purchase, so the stale lastTime
        // gives no instant refills.
        if (curCount >= maxCount) //刷新时间计时
        {
            dataShop.dataFields.Set("lastTime", CibaNetworkTime.time);
        }
        curCount --;
        dataShop.dataFields.Set("curCount", curCount);
        // The base call counts the purchase and saves the shop list, which also stores the
        // curCount and lastTime set above.
        base.OnPurchaseSucc();
    }
}
