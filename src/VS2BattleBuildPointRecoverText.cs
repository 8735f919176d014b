/*
 * Each frame, draws the combined build-point recovery speed of player 0's building as a row of '|'
 * characters in the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

internal class VS2BattleBuildPointRecoverText : MonoBehaviour
{
    void Update()
    {
        var f1 = VS2BattleMain.instance.player0Building.recoverSpeed + VS2BattleMain.instance.player0Building.techSkillRecoverSpeedAdd;
        var f2 = VS2BattleMain.instance.player0Building.captureRecoverSpeedAdd + VS2BattleMain.instance.player0Building.buffRecoverSpeedAdd;
        // The four speed terms are summed and scaled so that a total of 2.5 gives 36 bars. For
        // example, 1.25 gives 1.25 / 2.5 * 36 = 18. The cast truncates, and a total of zero or
        // less leaves the text empty.
        int count = (int)((f1 + f2) / 2.5f * 36);        
        string str = string.Empty;
        for (int i = 0; i < count; i++)
            str += '|';
        GetComponent<Text>().text = str;
    }
}
