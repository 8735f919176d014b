using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Defeat panel. VS2BattleMain has already added the (halved) battle money to the account when it
/// shows this; Show credits the bills, product points and part fragments picked up (halved before
/// in endless mode), saves, and lists what the battle paid. Parts, designs and blueprints are lost.
/// The texts are the children "Panel/TextMission", "Panel/Money", "Panel/Bill",
/// "Panel/ProductPoint" and "Panel/Fragment".
/// </summary>
public class VS2BattleLoseUI : MonoBehaviour
{
    private int _missionId;

    /// <summary>
    /// Fills the mission title while the panel is briefly active, then hides it until Show.
    /// </summary>
    public void Init(int missionId)
    {
        _missionId = missionId;

        gameObject.SetActive(true);
        string title;
        if (VSSetting.isEndlessMode)
            title = CibaLocalization.GetUI("Endless") + " " + CibaLocalization.FormatUI("LevelId", VSWorldData.endless.levelId);
        else if (missionId == 0)
            title = string.Empty;
        else
        {
            // Ten missions a chapter, as on the victory panel: id 23 is "3 - 3".
            title = string.Format("{0} - {1}", (missionId - 1) / 10 + 1, (missionId - 1) % 10 + 1);
            if (VSSetting.isHard)
                title = CibaLocalization.GetUI("Hard") + " " + title;
        }
        _SetText("Panel/TextMission", title);
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);

        VS2BattleMain battle = VS2BattleMain.instance;
        VSWorldData.account.bill += battle.billBattleGet;
        VSWorldData.account.productPoint += battle.productPointBattleGet;
        // One fragment of a random kind a pickup.
        for (int i = 0; i < battle.partFragmentCountBattleGet; ++i)
        {
            VSWorldData.partFragment.Add((PartFragmentType)Random.Range(0, (int)PartFragmentType.__Count), 1, false);
        }
        VSWorldData.account.Save();
        VSWorldData.partFragment.Save();

        _SetText("Panel/Money", battle.moneyBattleGet.ToString());
        _SetText("Panel/Bill", battle.billBattleGet.ToString());
        _SetText("Panel/ProductPoint", battle.productPointBattleGet.ToString());
        _SetText("Panel/Fragment", battle.partFragmentCountBattleGet.ToString());
    }

    // button behavior
    public void OnClickReturn()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        if (VSSetting.isEndlessMode)
            VSLoadingPanel.Load("VSEndless");
        else
            VSLoadingPanel.Load("VSWorldMap");
    }

    void _SetText(string path, string text)
    {
        Transform t = transform.Find(path);
        if (t != null)
            t.GetComponent<Text>().text = text;
    }
}
