/*
 * Entry scene. After common initialisation, a first-time player sees the story box and, on OK, the
 * tutorial battle loads. Otherwise the main menu loads in the background. Update reads the preload
 * state set by the coroutines to drive the progress bar, the percent text and the background fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VSFirstLoading : MonoBehaviour
{
    public Image imageProgressBar;
    public Text textProgress;
    public Image imageBG;

    AsyncOperation m_Async;
    AsyncOperation m_AsyncMap;

    //加载状态:0-加载第一场战斗，1-加载战役地图，2-加载主菜单
    int preloadMapState = 0;

    void Awake()
    {
        CibaNetworkTime.Init();
        Common.Init(GameState.MainMenu);
    }

    void Start()
    {
        if (VSGameSetting.instance.firstPlay == true)
        {
            VSAudioPlayer.StopBGM();
            Dictionary<ModalDialogExitCode, ModalDialogExitCallback> callbackList = new Dictionary<ModalDialogExitCode, ModalDialogExitCallback>();

            callbackList.Add(ModalDialogExitCode.Ok, () =>
            {
                StartCoroutine(LoadSceneBattle());
            });
            GameObject go = CibaModalDialogManager.ShowOld("MessageBoxStory", callbackList);
            go.GetComponent<VSMsgBoxStory>().Init("S0");
        }
        else
        {
            VSAudioPlayer.PlayBGM(5, true);
            StartCoroutine(LoadSceneMenu());            
        }
    }
    IEnumerator LoadSceneBattle()
    {
        // Prepares the tutorial mission and settings before the battle scene loads, so VSBattle
        // starts in tutorial mode.
        VSMissionDefine.missionData.CreateTutorial();
        VSSetting.isHard = false;
        VSSetting.tutorialBattle = true;
        VSSetting.missionSelect = 0;
        m_Async = SceneManager.LoadSceneAsync("VSBattle");
        VSLoadingPanel.Show(m_Async);
        yield return m_Async;
    }
    IEnumerator LoadSceneMap()
    {
        m_AsyncMap = SceneManager.LoadSceneAsync("VSWorldMap", LoadSceneMode.Additive);
        m_AsyncMap.allowSceneActivation = false;
        preloadMapState = 1;
        yield return m_AsyncMap;
    }
    IEnumerator LoadSceneMenu()
    {
        m_Async = SceneManager.LoadSceneAsync("VSMainMenu");
        // With activation held, Unity stops progress at 0.9 until activation is allowed, which is
        // why Update compares against 0.89.
        m_Async.allowSceneActivation = false;
        preloadMapState = 2;
        yield return m_Async;
    }

    void Update()
    {
        if (preloadMapState == 1)
        {
            // At the hold point, the main menu loads directly. Below it, progress is rescaled to
            // 0–1 over 0–0.89.
            if (m_AsyncMap.progress > 0.89f)
            {                
                SceneManager.LoadScene("VSMainMenu");
            }
            else
            {
                float f = m_AsyncMap.progress / 0.89f;
                textProgress.text = (f * 100f).ToString("f0") + "%";
                imageProgressBar.fillAmount = f;
                imageBG.color = VSUtils.Alpha(imageBG.color, f);
            }
        }
        else if (preloadMapState == 2)
        {
            // Releasing activation lets the held menu scene finish loading and replace this one.
            if (m_Async.progress > 0.89f)
            {
                m_Async.allowSceneActivation = true;
            }
            else
            {
                // Menu progress fills only the top 70–100% of the bar. For example, progress 0.445
                // gives 0.5 × 0.3 + 0.7 = 0.85, shown as 85%, and the background alpha follows f.
                float f = (m_Async.progress / 0.89f) * 0.3f + 0.7f;
                if (m_Async.progress > 0.89f)
                {
                    f = 1f;
                }
                textProgress.text = (f * 100f).ToString("f0") + "%";
                imageProgressBar.fillAmount = f;
                imageBG.color = VSUtils.Alpha(imageBG.color, f);
            }
        }
    }
}
