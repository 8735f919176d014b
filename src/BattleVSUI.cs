/*
 * Battle HUD singleton that coordinates five lane ("way") buttons and three unit buttons as two
 * radio groups. It also fills both bases' hp bars each frame. Buttons call back through instance
 * to clear the other buttons in their group and to record the active index. Init must run before
 * the buttons are used, because it gives each button its index and data.
 */
using UnityEngine;
using UnityEngine.UI;

class BattleVSUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so the buttons can reach the live HUD.
    /// </summary>
    public static BattleVSUI instance;
    public Image imageMyHpBar;
    public Image imageEnemyHpBar;

    public BattleVSWayButton[] buttonWays;
    public BattleVSUnitButton[] buttonUnits;

    [HideInInspector]
    public int activeWay;
    [HideInInspector]
    public int activeUnit;

    public Color activeColor = Color.cyan;

    /// <summary>
    /// The loop count is fixed at 5, so buttonWays needs at least five entries. The same holds for
    /// three units below.
    /// </summary>
    public void SetOtherWayUnactive(int id)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i != id)
            {
                buttonWays[i].SetWayUnactive();
            }
        }
    }

    public void SetOtherUnitUnactive(int id)
    {
        for (int i = 0; i < 3; i++)
        {
            if (i != id)
            {
                buttonUnits[i].SetUnitUnactive();
            }
        }
    }


    /// <summary>
    /// unitInfos needs at least three entries. The way defaults to index 2, the middle of five, and
    /// the unit defaults to index 0.
    /// </summary>
    public void Init(UnitCreateInfo[] unitInfos)
    {
        for (int i = 0; i < 5; i++)
        {
            buttonWays[i].Init(i);
        }
        activeWay = 2;
        buttonWays[activeWay].SetWayActive();

        for (int i = 0; i < 3; i++)
        {
            buttonUnits[i].Init(i, unitInfos[i]);
        }
        activeUnit = 0;
        buttonUnits[activeUnit].SetUnitActive();
    }


    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }


    void Update()
    {
        // Base 0 is this side's and base 1 is the enemy's. A missing or destroyed base is skipped,
        // and its bar keeps its last fill.
        if (BattleVSMain.instance.unitBase[0])
        {
            // For example, curHp 30 of hp 120 fills the bar to 0.25.
            imageMyHpBar.fillAmount = (float)BattleVSMain.instance.unitBase[0].curHp / BattleVSMain.instance.unitBase[0].hp;
        }
        if (BattleVSMain.instance.unitBase[1])
        {
            imageEnemyHpBar.fillAmount = (float)BattleVSMain.instance.unitBase[1].curHp / BattleVSMain.instance.unitBase[1].hp;
        }
    }
}
