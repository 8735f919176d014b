/*
 * Each frame, once player 0's building exists, writes that building's point count into the
 * attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

//能量显示文本
internal class VS2BattleLeftPointText : MonoBehaviour
{
    bool start;
    void Update ()
    {
        if (VS2BattleMain.instance.player0Building != null)
        {
            GetComponent<Text>().text = VS2BattleMain.instance.player0Building.point.ToString();
        }
    }
}
