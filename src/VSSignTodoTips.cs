/*
 * Shows a to-do marker for the daily sign-in. After each enable, once network time is valid, it
 * hides the marker if IsPass(1, 0) is false. Otherwise it reads the same saved sign record; if
 * today has no entry it shows a spinning yellow highlight, else it restores the original colors.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VSSignTodoTips : MonoBehaviour 
{
    bool isSigned = false;
    bool renew = false;
    public Image light;
    public Text text;
    public Button button;
    Color _colorOldLight;
    Color _colorOldText;

    /// <summary>
    /// The original colors are captured before the graying, so the signed branch in Update can
    /// restore them. The marker stays hidden until Update gets network time.
    /// </summary>
    void Awake()
    {
        _colorOldText = text.color;
        _colorOldLight = light.color;
        button.interactable = false;
        text.color = Color.gray;
        GetComponent<Image>().enabled = false;
        transform.GetChild(0).gameObject.SetActive(false);
    }

    void OnEnable()
    {
        renew = true; //这么写的原因是：虽然点开Todo列表就会触发OnEnable，但是此时的这个年月日时分秒的数据还是0.
    }

    void Update()
    {
        if (renew && CibaNetworkTime.isStateOK == true)
        {
            button.interactable = true;

            var now = CibaNetworkTime.time;
            if (!VSWorldData.missionPass.IsPass(1, 0))
            {
                // 第一关未通过
                GetComponent<Image>().enabled = false;
                transform.GetChild(0).gameObject.SetActive(false);
                button.interactable = false;
                text.color = Color.gray;
                return;
            }

            // 检查今日是否已经签到
            var doc = VSUtils.LoadFromSave("VSDailySign", "Root");
            var day= "D" + now.ToString("yyyy-MM-dd");
            if (doc.FirstChild.SelectSingleNode(day) != null)
            {
                isSigned = true;
            }

            // 已签就删除 Todo提示
            if (!isSigned)
            {
                GetComponent<Image>().enabled = true;
                transform.GetChild(0).gameObject.SetActive(true);
                // The loop rotation starts only when the child has no iTween yet, so repeated
                // enables don't stack rotations.
                if (iTween.Count(transform.GetChild(0).gameObject) == 0)
                {
                    iTween.RotateAdd(transform.GetChild(0).gameObject, iTween.Hash("z", 360, "time", 4f, "looptype", iTween.LoopType.loop, "space", Space.Self, "easetype", iTween.EaseType.linear));
                }
                light.color = Color.yellow;
                text.color = Color.yellow * 0.9f;
            }
            else
            {
                GetComponent<Image>().enabled = false;
                transform.GetChild(0).gameObject.SetActive(false);
                light.color = _colorOldLight;
                text.color = _colorOldText;
            }

            // Reached only after the sign check. While network time is invalid, or IsPass(1, 0)
            // fails and returns early, the whole check repeats every frame.
            renew = false;
        }
    }
}
