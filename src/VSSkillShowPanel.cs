/*
 * Previous/next browser over VSConst.skills. On each change it finds the skill's index. For player
 * 0 it enables both buttons except at the ends of the list. For the other side it stores -1 and
 * disables both. Clicks broadcast the neighbouring skill through onSkillChange, which then updates
 * this panel again.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

public class VSSkillShowPanel : MonoBehaviour
{
    public Button buttonPrevUnit;
    public Button buttonNextUnit;
    public VSSkillShowButton buttonSkillShow;
    public Transform uiRoot;

    int curShowIdx;
    bool isPlayer0;

    public void Init()
    {
        VSFleetUIEvent.onSkillChange += OnSkillChange;
        buttonPrevUnit.onClick.AddListener(OnClickPrev);
        buttonNextUnit.onClick.AddListener(OnClickNext);
        buttonSkillShow.Init(uiRoot);
    }

    void OnDestroy()
    {
        VSFleetUIEvent.onSkillChange -= OnSkillChange;
    }

    public void OnSkillChange(string name)
    {
        // FindIndex returns -1 when the name is not in VSConst.skills. The range checks in
        // OnClickPrev and OnClickNext turn both clicks into no-ops in that case.
        int idx = Array.FindIndex(VSConst.skills, u => u == name);
        isPlayer0 = idx >= 0;

        if (!VSFleetUIEvent.curIsPlayer0)
        {
            curShowIdx = -1;
            buttonPrevUnit.interactable = false;
            buttonNextUnit.interactable = false;
        }
        else
        {
            curShowIdx = idx;
            buttonPrevUnit.interactable = curShowIdx != 0;
            // For example, with 4 skills and index 3, only the previous button is interactable.
            buttonNextUnit.interactable = curShowIdx != VSConst.skills.Length - 1;
        }
    }

    void OnClickPrev()
    {
        if (curShowIdx >= 1)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1f);
            VSFleetUIEvent.onSkillChange.Invoke(VSConst.skills[curShowIdx - 1]);
        }
    }

    void OnClickNext()
    {
        if (curShowIdx >= 0 && curShowIdx < VSConst.skills.Length - 1)
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1f);
            VSFleetUIEvent.onSkillChange.Invoke(VSConst.skills[curShowIdx + 1]);
        }
    }
}
