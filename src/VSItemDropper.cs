/*
 * Decides when killed units drop pickups, using counters that every dropper shares through static
 * fields. Bosses always scatter money. Other units add points until a threshold is passed, then
 * one item drops and the threshold is rolled again. Init resets the counters.
 */
using UnityEngine;

public class VSItemDropper : MonoBehaviour
{
    static int dropPoints;
    static int dropCount = 100;
    public static int dropNext = 0;

    public static VSItemType typeSpecified;
    /// <summary>
    /// A type set in typeSpecified replaces the next random drop once, then is cleared;
    /// valueSpecified stays.
    /// </summary>
    public static int valueSpecified = 1;

    public static VSItemDropNotify onItemDrop = null;
    public static VSItemGetNotify onItemGet = null;

    public static bool start = true;

    public static void Init()
    {
        dropPoints = 0;
        dropCount = 100;
        dropNext = (int)CibaRandom.GaussianDistribution(dropCount, 1f);
    }

    public void Drop()
    {
        if (start == false)
            return;

        if (VSUnitConfigDefine.Has(name) == false)
            return;

        if (VSUnitConfigDefine.Get(name).isBoss == true)
        {
            int baseMoney = VS2BattleMain.instance.bossDropMoneyBase;
            // With three or fewer bosses this gives 4 or 5 coins, otherwise 2 or 3. Each coin
            // takes an equal share of the base, scaled by 0.9 to 1.2.
            int count = VS2BattleMain.instance.bossTotalCount <= 3 ? UnityEngine.Random.Range(4, 6) : UnityEngine.Random.Range(2, 4);
            baseMoney /= count;
            for (int i = 0; i < count; ++i)
            {
                int dropMoney = (int)(UnityEngine.Random.Range(0.9f, 1.2f) * baseMoney);
                // Each coin lands in its own trimmed sector: with 4 coins, coin 1 falls between 99
                // and 162 degrees, 100 to 199 units out.
                VS2BattleMain.instance.CreateItemDrop(transform.position + VSUtils.AngleToDir(UnityEngine.Random.Range(360.0f / count * i * 1.1f, 360.0f / count * (i + 1) * 0.9f)) * UnityEngine.Random.Range(100, 200), VSItemType.Money, dropMoney);
            }

            return;
        }

        // A unit of strength 2.34 adds 23 points.
        int pointThis = Mathf.RoundToInt(VSUnitConfigDefine.Get(name).strength * 10);
        dropPoints += pointThis;

        if (dropPoints > dropNext)
        {
            if (typeSpecified != VSItemType.None)
            {
                VS2BattleMain.instance.CreateItemDrop(transform.position, typeSpecified, valueSpecified);
                typeSpecified = VSItemType.None;
            }
            else
            {
                VS2BattleMain.instance.CreateItemDrop(transform.position);
            }
            int x = 0;
            dropNext = (int)CibaRandom.GaussianDistribution(dropCount + x, 1f);
            dropPoints = 0;
        }
    }
}
