/*
 * Fills and drives the settlement dialog. Init chooses whether the mission sub-panel shows, and
 * then _Set writes each settlement into the table rows. Both collect buttons first require money
 * to collect. The first calls CollectMoney(1) directly. The second calls CollectMoney(2) after a
 * rewarded video, or at once for VIP players, who also lose the first button. Each collect
 * refreshes the rows afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSSettlementPanel : MonoBehaviour
{
    public GameObject panelMission;
    public GameObject panelMenu;
    public Transform nodeTable;
    public Button buttonCollect;
    public Button buttonCollect2;

    VSMissionIcon _missionIcon;

    void Awake()
    {
        buttonCollect.onClick.AddListener(OnClickCollect);
        buttonCollect2.onClick.AddListener(OnClickCollect2);
    }

    public void Init(bool openInMission, VSMissionIcon missionIcon = null)
    {
        if (openInMission)
        {
            panelMission.SetActive(true);
            // Kept only when the dialog opens from a mission; OnClickRebattle uses it to show that
            // mission's battle info after closing the dialog.
            _missionIcon = missionIcon;
        }
        else
        {
            panelMission.SetActive(false);
        }
        _Set();

        if (VSWorldData.info.isVip)
        {
            buttonCollect.gameObject.SetActive(false);
        }

        if (CibaNetworkTime.status == CibaNetworkTime.Status.ERROR)
        {
            CibaAppTool.systemUtils.ShowMessage(CibaLocalization.GetUI("NetworkError"));
        }
    }

    void _Set()
    {
        int j = 0;
        for (int i = 0; i < nodeTable.childCount; i++)
        {
            // Rows match settlements in order among the children whose names start with Record,
            // and j counts only those rows. For example, children Title, Record, Record map to
            // settlements 0 and 1, so there must be at least as many settlements as rows.
            if (nodeTable.GetChild(i).name.StartsWith("Record"))
            {
                var nodeRecord = nodeTable.GetChild(i);
                var settle = VSWorldData.settlement.settlements[j];

                // An inactive settlement leaves its row empty, with the image hidden.
                if (!VSWorldData.settlement.settlements[j].isOn)
                {
                    nodeRecord.Find("Image").gameObject.SetActive(false);
                    nodeRecord.Find("Name").GetComponent<Text>().text = string.Empty;
                    nodeRecord.Find("Production").GetComponent<Text>().text = string.Empty;
                    nodeRecord.Find("Amount").GetComponent<Text>().text = string.Empty;
                }
                else
                {

                    nodeRecord.Find("Image").gameObject.SetActive(true);
                    nodeRecord.Find("Name").GetComponent<Text>().text = CibaLocalization.GetScene("M" + settle.missionId);
                    nodeRecord.Find("Production").GetComponent<Text>().text = settle.moneyAdd + CibaLocalization.GetUI("Settlement_Production");
                    nodeRecord.Find("Amount").GetComponent<Text>().text = settle.money + CibaLocalization.GetUI("Settlement_Amount") + (settle.IsMax() ? CibaLocalization.GetUI("Settlement_AmountMax") : string.Empty);
                }
                j++;
            }

        }
    }

    void GetVideoReward()
    {
        VSWorldData.settlement.CollectMoney(2);
        _Set();
    }
    
    public void OnClickRebattle()
    {
        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick);
        CibaModalDialogManager.Exit(ModalDialogExitCode.YES);
        _missionIcon.ShowBattleInfo();
    }

    public void OnClickCollect()
    {
        if (!VSWorldData.settlement.HasMoneyAmount())
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIGetItem);

        VSWorldData.settlement.CollectMoney(1);
        _Set();
    }

    public void OnClickCollect2()
    {
        if (!VSWorldData.settlement.HasMoneyAmount())
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIError);
            return;
        }
        VSAudioPlayer.PlayOneShot(VSAudio.UIGetItem);

        if (!VSWorldData.info.isVip)
        {
            // Registers the reward callback before showing the video. The reward arrives only
            // through this callback, and its type and amount arguments are ignored.
            CibaAppTool.AutoAdsInit(
                (type, amount) => {
                    GetVideoReward();
                },
                null,
                null, null);
            CibaAppTool.AutoAdsShowVideo();
        }
        else
        {
            GetVideoReward();
        }
    }
}
