/*
 * Keeps one active child cell per point of player 0's building, clones the first child as a
 * template when more are needed and hides the surplus. It rebuilds only when the point count
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;

//能量显示小方格
internal class VS2BattleLeftPointGrid : MonoBehaviour
{
    /// <summary>
    /// Starts at 1, so a first-frame point count of 1 skips the rebuild and leaves the children as
    /// laid out.
    /// </summary>
    int curCount = 1;
	void Update ()
    {
	    if(VS2BattleMain.instance.player0Building != null)
        {
            if (VS2BattleMain.instance.player0Building.point != curCount)
            {
                int i = 0;
                // Clones child 0, so at least one child must exist.
                while(transform.childCount < VS2BattleMain.instance.player0Building.point)
                {
                    GameObject go = GameObject.Instantiate<GameObject>(transform.GetChild(0).gameObject);
                    go.transform.SetParent(transform);
                }
                for (; i < VS2BattleMain.instance.player0Building.point; i++)
                {
                    if(transform.GetChild(i).gameObject.activeSelf == false)
                    {
                        transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
                // i continues from the point count, so only the children past it are hidden. For
                // example, 3 points with 5 children leaves 0–2 active and 3–4 hidden.
                for (; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).gameObject.activeSelf == true)
                    {
                        transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
                curCount = VS2BattleMain.instance.player0Building.point;
            }
        }
	}
}
