/*
 * Runs the daily sign-in dialog against a saved XML record of signed days, keyed by network time.
 * Start closes the dialog if that time is invalid. Otherwise it loads the record, reads today's
 * entry and its video flag, prunes entries more than 31 days away, counts the run of signed days
 * before today and saves. _Set repaints every frame from isSigned, isViewVideo and daySignCount;
 * signing and the video reward each add money and write to the record.
 */
using UnityEngine;
using System.Xml;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections.Generic;

public class VSMsgBoxSign : MonoBehaviour 
{
    public GameObject imageSigned;
    public Text textSign;
    public Text textDesc;
    public Text textRemark;

    public Button buttonSign;
    public Button buttonVideo;

    /// <summary>
    /// Holds the day key, D followed by yyyy-MM-dd, set in Start and used by signing and the video
    /// reward to create or find today's element.
    /// </summary>
    static string today = string.Empty;


    XmlDocument doc;

    void Load()
    {
        doc = VSUtils.LoadFromSave("VSDailySign", "Root");
    }

    void Save()
    {
        VSUtils.SaveToSave(doc, "VSDailySign");
    }

    bool isSigned = false;
    bool isViewVideo = false;
    int daySignCount = 0;
    /// <summary>
    /// Returns true when the record has an element for today shifted by dayOffset days; a negative
    /// offset checks past days.
    /// </summary>
    bool _IsDaySigned(int dayOffset)
    {
        var now = CibaNetworkTime.time;
        var day = "D" + now.AddDays(dayOffset).ToString("yyyy-MM-dd");
        if (doc.FirstChild.SelectSingleNode(day) != null)
        {
            return true;
        }
        return false;
    }
    
	void Start () 
    {
        // Without valid network time there is no date to key on, so an open sign dialog is closed
        // and no listeners are added.
        if (CibaNetworkTime.isStateOK == false)
        {
            if (CibaModalDialogManager.IsInShown("MessageBoxDailySign"))
            {
                CibaModalDialogManager.Exit(ModalDialogExitCode.Close);
            }
            return;
        }

        // button listener
        buttonSign.onClick.AddListener(OnClickDailySign);
        buttonVideo.onClick.AddListener(OnClickViewVideo);

        // load
        Load();

        // 今日有没签到？
        var now = CibaNetworkTime.time;
        today = "D" + now.ToString("yyyy-MM-dd");
        var node = doc.FirstChild.SelectSingleNode(today);
        if (node != null)
        {
            isSigned = true;

            // 今日有没签到广告？
            var viewVideo = ((XmlElement)node).GetAttribute("viewVideo");
            if (viewVideo == "yes")
            {
                isViewVideo = true;
            }
        }

        // 删除过期的签到记录
        var delList = new List<XmlElement>();
        foreach (XmlElement x in doc.FirstChild)
        {
            // The leading D is dropped to parse the date. Entries are collected here and removed
            // after the loop, because the loop enumerates the same node.
            var d = x.Name.Substring(1);
            // TimeSpan.Days truncates: with now at 10:00, an entry dated 31 days back is kept and
            // one dated 32 days back is removed.
            if (Mathf.Abs(DateTime.Parse(d).Subtract(now).Days) > 31)
            {
                delList.Add(x);
            }
        }

        // 查出连续签到天数
        daySignCount = 0;
        // The streak counts only days before today, stopping at the first gap or at 7. If
        // yesterday and the day before are signed but three days ago is not, daySignCount is 2.
        for (int i = 1; i <= 7; i++)
        {
            if (_IsDaySigned(-i))
                daySignCount++;
            else
                break;
        }

        foreach (var x in delList)
        {
            doc.FirstChild.RemoveChild(x);
        }

        Save();

        _Set();

        // 初始化广告
        if (VSWorldData.info.isVip == false)
        {
            CibaAppTool.AutoAdsInit();
        }
    }

    void Update()
    {
        _Set();
    }

    void _Set()
    {
        if (VSWorldData.info.isVip)
        {
            textRemark.enabled = false;
        }
        else
        {
            textRemark.enabled = true;
        }

        // daySignCount indexes signMoney, clamped to its last entry when the streak outruns the
        // table.
        int dayMoney = 0;
        if (daySignCount >= VSConst.signMoney.Length)
        {
            dayMoney = VSConst.signMoney[VSConst.signMoney.Length - 1];
        }
        else
        {
            dayMoney = VSConst.signMoney[daySignCount];
        }
        if (daySignCount == 0)
        {
            if (VSWorldData.info.isVip)
            {
                textDesc.text = CibaLocalization.FormatUI("SignDesc0_Vip", daySignCount, dayMoney, dayMoney);
            }
            else
            {
                textDesc.text = CibaLocalization.FormatUI("SignDesc0", daySignCount, dayMoney);
            }
        }
        else
        {
            if (VSWorldData.info.isVip)
            {
                textDesc.text = CibaLocalization.FormatUI("SignDesc_Vip", daySignCount, dayMoney, dayMoney);
            }
            else
            {
                textDesc.text = CibaLocalization.FormatUI("SignDesc", daySignCount, dayMoney);
            }
        }

        // Before signing, the video button is disabled, so the video reward is only reachable once
        // today's entry exists.
        if (isSigned)
        {
            imageSigned.SetActive(true);
            textSign.text = CibaLocalization.GetUI("Signed");
            textSign.color = Color.green * 0.9f;
            buttonSign.interactable = false;
            buttonVideo.interactable = true;
            buttonSign.transform.GetChild(0).GetComponent<VSBreathLight>().enabled = false;
            buttonSign.transform.GetChild(0).GetComponent<Image>().color = Color.green;
        }
        else
        {
            textSign.text = CibaLocalization.GetUI("Sign");
            imageSigned.SetActive(false);
            buttonSign.interactable = true;
            buttonVideo.interactable = false;
        }

        // The video styling has three states: reward taken, signed and waiting, or not yet signed.
        if (isViewVideo)
        {
            buttonVideo.interactable = false;
            buttonVideo.transform.GetChild(0).GetComponent<Image>().color = Color.green;
            buttonVideo.transform.GetChild(1).GetComponent<Image>().color = Color.green * 0.8f;
            buttonVideo.transform.GetChild(2).GetComponent<Text>().color = Color.green * 0.8f;
            buttonVideo.transform.GetChild(3).GetComponent<Text>().text = CibaLocalization.FormatUI("SignVideo_Gotten", dayMoney);
        }
        else if (isSigned)
        {
            buttonVideo.transform.GetChild(1).GetComponent<Image>().color = Color.yellow* 0.9f;
            buttonVideo.transform.GetChild(2).GetComponent<Text>().color = Color.yellow* 0.9f;
            buttonVideo.transform.GetChild(3).GetComponent<Text>().text = CibaLocalization.GetUI("SignVideo");
            buttonVideo.transform.GetChild(0).GetComponent<VSBreathLight>().enabled = true;
        }
        else
        {
            buttonVideo.transform.GetChild(1).GetComponent<Image>().color = Color.yellow * 0.6f;
            buttonVideo.transform.GetChild(2).GetComponent<Text>().color = Color.yellow * 0.6f;
            buttonVideo.transform.GetChild(3).GetComponent<Text>().text = string.Empty;
        }
    }

    public void OnClickViewVideo()
    {
        if (VSWorldData.info.isVip == true)
        {
            GetVideoReward();
        }
        else
        {
            // For non-VIP players the reward callback is registered before the video is shown, and
            // GetVideoReward runs when the ad reports a reward.
            CibaAppTool.AutoAdsInit(
                (type, amount) =>
                {
                    GetVideoReward();
                });
            CibaAppTool.AutoAdsShowVideo();
        }
    }

    public void OnClickDailySign()
    {
        if (isSigned) return;

        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1);

        int dayMoney = 0;
        if (daySignCount >= VSConst.signMoney.Length)
        {
            dayMoney = VSConst.signMoney[VSConst.signMoney.Length - 1];
        }
        else
        {
            dayMoney = VSConst.signMoney[daySignCount];
        }
        if (VSWorldData.info.isVip)
        {
            // VIP doubles only the sign-in money; the amount paid in GetVideoReward is not
            // doubled.
            dayMoney *= 2;
        }
        VSWorldData.info.AddMoney(dayMoney);
        isSigned = true;

        // 记录当前签到记录
        XmlElement x;
        // Today's element starts with no attributes; GetVideoReward later adds viewVideo="yes",
        // which Start reads back.
        x = doc.CreateElement(today);
        doc.FirstChild.AppendChild(x);
        Save();

        isSigned = true;
    }

    public void GetVideoReward()
    {
        if (isViewVideo) return;

        VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1);

        int dayMoney = 0;
        if (daySignCount >= VSConst.signMoney.Length)
        {
            dayMoney = VSConst.signMoney[VSConst.signMoney.Length - 1];
        }
        else
        {
            dayMoney = VSConst.signMoney[daySignCount];
        }

        // 记录当前签到记录
        var node = doc.FirstChild.SelectSingleNode(today);
        if (node != null)
        {
            VSWorldData.info.AddMoney(dayMoney);
            isViewVideo = true;
            ((XmlElement)node).SetAttribute("viewVideo", "yes");
            Save();
        }
    }
}
