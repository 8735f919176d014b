/*
 * Grants 7000 money on activation, guarded by the saved getFirstReward flag, so any later
 * activation pays nothing.
 */
using UnityEngine;

public class Tutorial_Pass1Reward : MonoBehaviour {
    const int reward = 7000;

    void OnEnable()
    {
        if (!VSGameSetting.instance.getFirstReward)
        {
            VSGameSetting.instance.getFirstReward = true;
            VSWorldData.info.AddMoney(reward);
            VSGameSetting.Save();
        }
    }
}
