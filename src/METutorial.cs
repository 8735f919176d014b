/*
 * Scripted battle tutorial. OnStart starts an endless coroutine that trickles enemy fighters into
 * the lanes and caches the hint objects under PanelTutorial. OnUpdate runs a step machine in
 * _state that teaches, in order, building units, building a skill-point unit, casting a skill,
 * picking up an item and building a custom unit. Each lesson is followed by a short grace timer,
 * and GenBigWave attacks are fired at fixed steps. The public VS2UnitCreated, VSBaseSkillCast,
 * VSItemDrop and VSItemGet callbacks advance the counters that those steps wait on.
 */
using System;
using System.Collections.Generic;
using System.Collections;


using UnityEngine;
using UnityEngine.SceneManagement;

class METutorial : MissionEvent
{
    private bool genInAll;
    private int count1;
    private int count2;
    private int maxWave;
    private int curWave;

    VSPlayerUnitInfo info1 = new VSPlayerUnitInfo();
    VSPlayerUnitInfo info2 = new VSPlayerUnitInfo();
    int genChl = -1;
    protected float interval = 30;
    protected float delay = 10;
    bool showMsg = true;

    /// <summary>
    /// Progress counters raised by the callbacks. _state is the current tutorial step, and _timer
    /// counts down seconds in the waiting steps.
    /// </summary>
    int _unitBuildCount;
    int _unit1BuildCount;
    int _unit2BuildCount;
    int _skillUseCount;
    int _itemGetCount;
    int _state;
    float _timer;

    /// <summary>
    /// Hint objects looked up once in OnStart, then shown while their lesson runs and hidden when
    /// it completes.
    /// </summary>
    GameObject hitsUnitBuild;
    GameObject hitsUnit1Build;
    GameObject hitsUnit2Build;
    GameObject hitsSkillCast;

    /// <summary>
    /// Sorts a new unit into one counter. Custom-class units feed the custom-build lesson. For
    /// other units the config decides: when buildSkillPoint exceeds buildPoint the unit counts as
    /// skill-built, and otherwise as an ordinary build. For example, buildSkillPoint 10 and
    /// buildPoint 5 increments _unit1BuildCount.
    /// </summary>
    public void VS2UnitCreated(Unit unit, int way)
    {
        if (unit.unitClass == UnitClass.Custom)
            _unit2BuildCount++;
        else
        {
            VSUnitConfig config = VSUnitConfigDefine.Get(unit.name);
            if (config.buildSkillPoint > config.buildPoint)
                _unit1BuildCount++;
            else
                _unitBuildCount++;
        }
    }

    public void VSBaseSkillCast(BaseSkill skill)
    {
        _skillUseCount++;
    }

    public void VSItemDrop(Vector3 worldPosition)
    {
        // Only steps 8 and 9 react. Step 8 configures the dropper and moves to 9 in the same
        // frame, so in practice the drop arrives during step 9. A drop in any other step is
        // ignored.
        if (_state == 8 || _state == 9)
        {
            GameObject uiTutorial = VS2BattleMain.instance.uiTutorial;
            Transform itemTip = uiTutorial.transform.Find("Item");
            if (itemTip != null)
            {
                // Converts the drop's world position to a screen point through the tk2d camera,
                // then into the local space of the Item tip's parent. This places the tip over the
                // dropped item.
                Vector3 screenPos = tk2dCamera.Instance.GetComponent<Camera>().WorldToScreenPoint(worldPosition);
                Vector2 pos;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(itemTip.parent.GetComponent<RectTransform>(), screenPos, null, out pos);
                itemTip.GetComponent<RectTransform>().localPosition = pos;
            }

            ShowTutorial(VSDialogCondition.BattleTutorialItem);
            // Step 9 only redraws progress text, so a drop arriving here is the only way the
            // tutorial leaves that step.
            _state = 10;
        }
    }

    public void VSItemGet(VSItemType type)
    {
        _itemGetCount++;
    }

    public override void OnStart(VSMissionData.Mission mission, string paramStr)
    {
        // MissionEvent is not a MonoBehaviour, so its coroutines are run on the battle singleton.
        VS2BattleMain.instance.StartCoroutine(GenWave());

        // If PanelTutorial or any Hits_ child is missing, Find returns null and the following line
        // throws.
        GameObject panelTutorial = GameObject.Find("PanelTutorial");
        hitsUnitBuild = panelTutorial.transform.Find("Hits_UnitBuild").gameObject;
        hitsUnit1Build = panelTutorial.transform.Find("Hits_Unit1Build").gameObject;
        hitsUnit2Build = panelTutorial.transform.Find("Hits_Unit2Build").gameObject;
        hitsSkillCast = panelTutorial.transform.Find("Hits_Skill").gameObject;
    }

    /// <summary>
    /// Background pressure for the whole tutorial. After 6 seconds, each loop spawns one or two
    /// fighters, because integer Random.Range excludes its maximum. Each fighter goes to a random
    /// channel from 0 to 2, and the loop then waits 3 to 6 seconds. isGameStop is checked only at
    /// the top of each loop.
    /// </summary>
    IEnumerator GenWave()
    {
        // This local variable shadows the field of the same name.
        VSPlayerUnitInfo info1 = new VSPlayerUnitInfo
        {
            name = "Alien_Fighter",
            level = 1,
            star = 0
        };

        yield return new WaitForSeconds(6f);

        while (true)
        {
            if (VS2BattleMain.instance.isGameStop)
                break;
            int count = UnityEngine.Random.Range(1, 3);

            for (var i = 0; i < count; i++)
            {
                VS2BattleMain.instance.CreateUnit(1, info1, UnityEngine.Random.Range(0, 3), 0f, false);
            }

            yield return new WaitForSeconds(UnityEngine.Random.Range(3f, 6f));
        }
    }

    /// <summary>
    /// Spawns count fighters in channel 1, a quarter second apart, after the optional delay. For
    /// example, GenBigWave(4, 4f) spawns at 4.0, 4.25, 4.5 and 4.75 seconds.
    /// </summary>
    IEnumerator GenBigWave(int count, float delay = 0f)
    {
        yield return new WaitForSeconds(delay);

        VSPlayerUnitInfo info1 = new VSPlayerUnitInfo
        {
            name = "Alien_Fighter",
            level = 1,
            star = 0
        };

        for (var i = 0; i < count; i++)
        {
            VS2BattleMain.instance.CreateUnit(1, info1, 1, 0f, false);
            yield return new WaitForSeconds(0.25f);
        }
    }

    public override void OnUpdate()
    {
        VS2BattleMain battle = VS2BattleMain.instance;

        // Steps 0 to 12 form one else-if chain, but step 13 starts a separate if. When step 12
        // advances to 13, step 13's hint and text therefore appear in that same frame.
        if (_state == 0)
        {
            if (!hitsUnitBuild.gameObject.activeSelf) hitsUnitBuild.gameObject.SetActive(true);
            VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("TutorialQuest_Build", _unitBuildCount + "/5");

            // While the first lesson runs, build points are held at no less than 20 and skill
            // points at 0 on every frame.
            if (battle.player0Building.point < 20)
                battle.player0Building.point = 20;
            battle.player0Building.skillPoint = 0;

            if (_unitBuildCount >= 5)
            {
                _state += 1;
                // When a lesson completes, the step shows the "complete" text for the timer's
                // duration, here 5 seconds, and then advances.
                _timer = 5;
            }
        }
        else if (_state == 1)
        {
            if (hitsUnitBuild.gameObject.activeSelf) hitsUnitBuild.gameObject.SetActive(false);
            VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("TutorialQuest_Build", CibaLocalization.GetScene("TutorialQuest_Complete"));
            _timer -= Time.deltaTime;
            if (_timer <= 0f)
            {
                _state += 1;
            }
        }
        else if (_state == 2)
        {
            // Steps 2, 5, 8 and 12 are one-frame steps. They fire their waves or dialogs once and
            // advance immediately. Step 2 also grants exactly 15 skill points for the skill-unit
            // lesson.
            battle.StartCoroutine(GenBigWave(5));

            _state += 1;

            battle.player0Building.skillPoint = 15;
            ShowTutorial(VSDialogCondition.BattleTutorialSkillUnit);
        }
        else if (_state == 3)
        {
            if (!hitsUnit1Build.gameObject.activeSelf) hitsUnit1Build.gameObject.SetActive(true);
            VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("TutorialQuest_SkillBuild", _unit1BuildCount + "/1");
            if (_unit1BuildCount >= 1)
            {
                _state += 1;
                _timer = 10;
            }
        }
        else if (_state == 4)
        {
            if (hitsUnit1Build.gameObject.activeSelf) hitsUnit1Build.gameObject.SetActive(false);
            VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("TutorialQuest_SkillBuild", CibaLocalization.GetScene("TutorialQuest_Complete"));
            _timer -= Time.deltaTime;
            if (_timer <= 0f)
            {
                _state += 1;
            }
        }
        else if (_state == 5)
        {
            ShowTutorial(VSDialogCondition.BattleTutorialSkill);
            battle.StartCoroutine(GenBigWave(4));
            // Two waves of four. The second starts 4 seconds later, so eight fighters reach
            // channel 1 within about 5 seconds.
            battle.StartCoroutine(GenBigWave(4, 4f));

            _state += 1;
        }
        else if (_state == 6)
        {
            if (!hitsSkillCast.gameObject.activeSelf) hitsSkillCast.gameObject.SetActive(true);
            VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("TutorialQuest_Skill", _skillUseCount + "/1");
            if (_skillUseCount >= 1)
            {
                _state += 1;
                _timer = 10;
            }
        }
        else if (_state == 7)
        {
            if (hitsSkillCast.gameObject.activeSelf) hitsSkillCast.gameObject.SetActive(false);
            VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("TutorialQuest_Skill", CibaLocalization.GetScene("TutorialQuest_Complete"));
            _timer -= Time.deltaTime;
            if (_timer <= 0f)
            {
                _state += 1;
            }
        }
        else if (_state == 8)
        {
            // Switches on the static item dropper with dropNext set to 0 and forces the item to
            // Money worth 100. The resulting drop then triggers VSItemDrop.
            VSItemDropper.start = true;
            VSItemDropper.dropNext = 0;
            VSItemDropper.typeSpecified = VSItemType.Money;
            VSItemDropper.valueSpecified = 100;

            ShowTutorial(VSDialogCondition.BattleTutorialItemStart);

            _state += 1;
        }
        else if (_state == 9)
        {
            VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("TutorialQuest_Item", _itemGetCount + "/1");
        }
        else if (_state == 10)
        {
            VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("TutorialQuest_Item", CibaLocalization.GetScene("TutorialQuest_Complete"));
            // The completion text is already shown here, but the step waits until VSItemGet has
            // counted a pickup.
            if (_itemGetCount >= 1)
            {
                _state += 1;
                _timer = 5;
            }
        }
        else if (_state == 11)
        {
            VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("TutorialQuest_Item", CibaLocalization.GetScene("TutorialQuest_Complete"));
            _timer -= Time.deltaTime;
            if (_timer <= 0f)
            {
                _state += 1;
            }
        }
        else if (_state == 12)
        {
            battle.StartCoroutine(GenBigWave(4));
            battle.StartCoroutine(GenBigWave(4, 4f));
            ShowTutorial(VSDialogCondition.BattleTutorialItemStart);
            _state += 1;
        }

        if (_state == 13)
        {
            if (!hitsUnit2Build.gameObject.activeSelf) hitsUnit2Build.gameObject.SetActive(true);
            VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("TutorialQuest_CustomBuild", _unit2BuildCount + "/1");
            if (_unit2BuildCount >= 1)
            {
                _state += 1;
                // The custom-build lesson gets a 15-second grace period, followed by a 1-second
                // pause in step 15.
                _timer = 15;
            }
        }
        else if (_state == 14)
        {
            if (hitsUnit2Build.gameObject.activeSelf) hitsUnit2Build.gameObject.SetActive(false);
            VS2BattleMain.instance.uiPlay.textQuestInfo.text += CibaLocalization.FormatScene("TutorialQuest_CustomBuild", CibaLocalization.GetScene("TutorialQuest_Complete"));
            _timer -= Time.deltaTime;
            if (_timer <= 0f)
            {
                _state += 1;
                _timer = 1f;
            }
        }
        else if (_state == 15)
        {
            _timer -= Time.deltaTime;
            if (_timer <= 0f)
            {
                // Advancing to 16 first makes this block run once. No step handles 16, so OnUpdate
                // does nothing from then on.
                _state += 1;

                // The tutorial flags are cleared and saved before the closing dialog is shown.
                VSSetting.tutorialBattle = false;
                VSGameSetting.instance.firstPlay = false;
                VSGameSetting.Save();

                VSDialogStage stage = VSDialog.Find(VSDialogCondition.BattleTutorialOver, -1);
                // If there is no BattleTutorialOver dialog, nothing loads the main menu.
                if (stage != null)
                {
                    Dictionary<ModalDialogExitCode, ModalDialogExitCallback> delegates = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();
                    // Only the Good exit code is handled. It shows the loading screen and loads
                    // the VSMainMenu scene.
                    delegates.Add(ModalDialogExitCode.Good, () =>
                    {
                        VS2BattleMain.instance.uiLoading.SetActive(true);
                        SceneManager.LoadScene("VSMainMenu");
                    });

                    GameObject gameobj = CibaModalDialogManager.ShowOld("MessageBoxVSDialog", delegates);
                    VSMsgBoxDialog dialog = gameobj.GetComponent<VSMsgBoxDialog>();
                    dialog.Init(stage, VS2BattleMain.instance.uiTutorial);
                }
            }
        }
    }

    /// <summary>
    /// Finds the dialog stage for the condition (passing -1 as given) and shows it in a modal
    /// message box tied to the battle's tutorial UI. If no stage exists, nothing is shown.
    /// </summary>
    public void ShowTutorial(VSDialogCondition condition)
    {
        VS2BattleMain battle = VS2BattleMain.instance;
        VSDialogStage stage = VSDialog.Find(condition, -1);
        if (stage != null)
        {
            CibaModalDialog gameobj = CibaModalDialogManager.Show("MessageBoxVSDialog");
            VSMsgBoxDialog dialog = gameobj.GetComponent<VSMsgBoxDialog>();
            dialog.Init(stage, battle.uiTutorial);
        }
    }
}
