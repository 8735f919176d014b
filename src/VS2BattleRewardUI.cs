using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Reward part of the victory panel: the one place where a won battle is paid. ShowAndGetReward
/// credits the battle money plus the pass money for new stars, the bills, product points and part
/// fragments picked up (doubled before on a pirate mission), rolls and stores a random part for
/// each part picked up, a designed part for each design and a random blueprint batch for each
/// blueprint, saves, and lists it all. When the battle offers the double reward, a rewarded video
/// (free for VIP) pays the money, bills, product points and fragments once more. Pirate and endless
/// wins also open a reward chest. The texts are the children "Money", "Bill", "ProductPoint",
/// "Fragment", "Part" and "Blueprint"; the buttons "ButtonDouble" and "ButtonChest".
/// </summary>
public class VS2BattleRewardUI : MonoBehaviour
{
    private int _missionId;
    private int _money;
    private int _bill;
    private int _productPoint;
    private int _fragment;
    private int _times;
    private bool _chestOpened;

    /// <summary>
    /// doubled pays the money, bills, product points and fragments twice from the start.
    /// </summary>
    public void ShowAndGetReward(int missionId, bool doubled)
    {
        gameObject.SetActive(true);
        _missionId = missionId;
        _chestOpened = false;

        VS2BattleMain battle = VS2BattleMain.instance;
        _money = battle.moneyBattleGet + battle.passMoney;
        _bill = battle.billBattleGet;
        _productPoint = battle.productPointBattleGet;
        _fragment = battle.partFragmentCountBattleGet;
        _times = 0;
        _CreditCurrency(doubled ? 2 : 1);

        for (int i = 0; i < battle.partBattleGet; ++i)
        {
            VSWorldData.partWarehouse.AddPart(PartRandom.CreatePart(), false);
        }
        for (int i = 0; i < battle.partDesignBattleGet; ++i)
        {
            VSWorldData.partWarehouse.AddPart(PartDesign.CreatePartData(PartDesignDefine.Random()), false);
        }
        int blueprintCount = 0;
        for (int i = 0; i < battle.blueprintBattleGet; ++i)
        {
            // A low-tier batch (15 to 24) of a random research; a bad roll gives nothing.
            VSResearch.RandomRewardInfo item = VSWorldData.reserach.RandomBlueprint(1);
            if (item.isBad)
                continue;
            VSWorldData.reserach.Add(item.name, item.count);
            blueprintCount += item.count;
        }

        VSWorldData.account.Save();
        VSWorldData.partFragment.Save();
        VSWorldData.partWarehouse.Save();
        VSWorldData.reserach.Save();

        _SetText("Part", (battle.partBattleGet + battle.partDesignBattleGet).ToString());
        _SetText("Blueprint", blueprintCount.ToString());
        _ShowCurrency();
        _SetActive("ButtonDouble", battle.doubleRewardGotton && !doubled);
        _SetActive("ButtonChest", _HasChest());
    }

    public void OnClickDoubleReward()
    {
        if (_times != 1)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        if (!VSWorldData.info.isVip)
        {
            CibaAppTool.AutoAdsInit((type, amount) => { _GetDoubleReward(); }, null, null, null);
            CibaAppTool.AutoAdsShowVideo();
        }
        else
        {
            _GetDoubleReward();
        }
    }

    public void OnClickChest()
    {
        if (!_HasChest())
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        _chestOpened = true;
        _SetActive("ButtonChest", false);

        // The chest panel credits and saves its prize itself.
        GameObject box = CibaModalDialogManager.ShowOld("MessageBoxChest", new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>());
        if (VSSetting.isEndlessMode)
            box.GetComponent<VSChestPanel>().InitEndless(() => { });
        else
            box.GetComponent<VSChestPanel>().InitPirate(() => { }, VSSetting.IsHard());
    }

    /// <summary>
    /// The video pays once, however often its callback comes.
    /// </summary>
    void _GetDoubleReward()
    {
        if (_times != 1)
            return;
        _CreditCurrency(1);
        VSWorldData.account.Save();
        VSWorldData.partFragment.Save();
        _ShowCurrency();
        _SetActive("ButtonDouble", false);
    }

    void _CreditCurrency(int times)
    {
        _times += times;
        VSWorldData.account.AddMoney(_money * times);
        VSWorldData.account.bill += _bill * times;
        VSWorldData.account.productPoint += _productPoint * times;
        // One fragment of a random kind a pickup.
        for (int i = 0; i < _fragment * times; ++i)
        {
            VSWorldData.partFragment.Add((PartFragmentType)Random.Range(0, (int)PartFragmentType.__Count), 1, false);
        }
    }

    void _ShowCurrency()
    {
        _SetText("Money", (_money * _times).ToString());
        _SetText("Bill", (_bill * _times).ToString());
        _SetText("ProductPoint", (_productPoint * _times).ToString());
        _SetText("Fragment", (_fragment * _times).ToString());
    }

    /// <summary>
    /// Pirate missions (id 0 outside endless mode) and endless stages come with a chest, once.
    /// </summary>
    bool _HasChest()
    {
        return !_chestOpened && VS2BattleMain.instance.hasChest && (VSSetting.isEndlessMode || _missionId == 0);
    }

    void _SetText(string path, string text)
    {
        Transform t = transform.Find(path);
        if (t != null)
            t.GetComponent<Text>().text = text;
    }

    void _SetActive(string path, bool yes)
    {
        Transform t = transform.Find(path);
        if (t != null)
            t.gameObject.SetActive(yes);
    }
}
