/*
 * Holds per-mission settlements that build up money over real time once their mission is passed,
 * saved under filename. Refresh turns settlements on and adds income for each whole 30-minute
 * period since lastMoneyAdd, capped per settlement. CollectMoney moves the built-up money into the
 * player's funds. Both save when they change data.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using UnityEngine;

[XmlRootAttribute("VSSettlementData")]
public class VSSettlementData
{
    private const int maxMultiple = 8;
    [XmlElementAttribute("LastMoneyAdd")]
    public DateTime lastMoneyAdd;
    public const string filename = "VSSettlement";
    [XmlElementAttribute("Settlement")]
    public List<Settle> settlements = new List<Settle>();

    public VSSettlementData()
    {
    }

    public void Save()
    {
        DataUtils.SaveDataToSave(this, filename);
    }

    /// <summary>
    /// True only when a Settle entry exists for the mission and missionPass also reports it passed.
    /// </summary>
    public bool IsSettlement(int missionId)
    {
        Settle settle = this.settlements.Find(delegate(Settle x) {
            return x.missionId == missionId;
        });
        return ((settle != null) && VSWorldData.missionPass.IsPass(missionId, -1));
    }

    public bool HasSettlement()
    {
        for (int i = 0; i < this.settlements.Count; i++)
        {
            if (this.settlements[i].isOn)
            {
                return true;
            }
        }
        return false;
    }

    public bool HasMoneyAmount()
    {
        for (int i = 0; i < this.settlements.Count; i++)
        {
            if ((this.settlements[i].money > 0) && this.settlements[i].isOn)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Empties every active settlement and pays the sum times multiple: 300 and 150 with multiple 2
    /// adds 900. It saves even when the sum is zero.
    /// </summary>
    public void CollectMoney(int multiple = 1)
    {
        int total = 0;
        for (int i = 0; i < this.settlements.Count; i++)
        {
            if (this.settlements[i].isOn)
            {
                total += this.settlements[i].money;
                this.settlements[i].money = 0;
            }
        }
        VSWorldData.info.AddMoney(total * multiple);
        this.Save();
    }

    /// <summary>
    /// noneOn is measured before any settlement is switched on, so the first activation only starts
    /// the clock and pays nothing.
    /// </summary>
    public void Refresh(DateTime now)
    {
        bool noneOn = true;
        for (int i = 0; i < this.settlements.Count; i++)
        {
            if (this.settlements[i].isOn)
            {
                noneOn = false;
                break;
            }
        }
        bool hasPassed = false;
        for (int j = 0; j < this.settlements.Count; j++)
        {
            if (VSWorldData.missionPass.IsPass(this.settlements[j].missionId, 0))
            {
                this.settlements[j].isOn = true;
                hasPassed = true;
            }
        }
        if (noneOn && hasPassed)
        {
            this.lastMoneyAdd = now;
            this.Save();
        }
        else if (!noneOn)
        {
            DateTime time = now;
            // Example: 95 minutes since lastMoneyAdd gives 3 periods, or 1.5 hours, so moneyAdd
            // 100 adds 150, capped at 800. lastMoneyAdd jumps to now, so the 5 leftover minutes
            // are not carried over.
            int periods = Mathf.FloorToInt((float)time.Subtract(this.lastMoneyAdd).TotalMinutes / 30f);
            if (periods != 0)
            {
                this.lastMoneyAdd = time;
                float hours = (periods * 30) / 60f;
                for (int i = 0; i < this.settlements.Count; i++)
                {
                    if (this.settlements[i].isOn)
                    {
                        this.settlements[i].money += Mathf.CeilToInt(this.settlements[i].moneyAdd * hours);
                        if (this.settlements[i].money > (this.settlements[i].moneyAdd * 8))
                        {
                            this.settlements[i].money = this.settlements[i].moneyAdd * 8;
                        }
                    }
                }
                this.Save();
            }
        }
    }

    public class Settle
    {
        [XmlAttributeAttribute]
        public int missionId;
        [XmlAttributeAttribute]
        public bool isOn;
        [XmlAttributeAttribute]
        public int money;
        [XmlAttributeAttribute]
        public int moneyAdd;

        public Settle()
        {
        }

        /// <summary>
        /// Uses the same cap of eight times moneyAdd that Refresh applies.
        /// </summary>
        public bool IsMax()
        {
            return (this.money >= (this.moneyAdd * 8));
        }
    }

    
}
