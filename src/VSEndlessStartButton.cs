/*
 * Endless-mode start button. When battleCounter is used up, it acts as a retry that resets and
 * saves endless progress and reloads the hub. Otherwise it enters fleet setup in endless mode.
 * Update disables it and shows the no-fuel marker while fuel is below VSConst.battleFuelCost.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class VSEndlessStartButton : MonoBehaviour
{
    public GameObject goNoFuel;
    public Text textStart;
    public Button button;
    /// <summary>
    /// The authored text colour, captured in Awake so Update can restore it after greying.
    /// </summary>
    Color _color;
    bool inReset = false;

    void Awake()
    {
        _color = textStart.color;
        button.onClick.AddListener(OnClickStart);
    }
    void Start()
    {
        if (VSWorldData.endless.battleCounter <= 0)
        {
            // Fixed at Start, so the click action doesn't change while the scene stays open.
            inReset = true;
            textStart.text = CibaLocalization.GetUI("ButtonAgain");            
        }
        else
        {
            inReset = false;
            textStart.text = CibaLocalization.GetUI("ButtonStart");
        }
    }

    void Update()
    {
        if (VSWorldData.info.fuel < VSConst.battleFuelCost)
        {
            button.interactable = false;
            goNoFuel.SetActive(true);
            textStart.color = UnityEngine.Color.gray;
        }
        else
        {
            button.interactable = true;
            goNoFuel.SetActive(false);
            textStart.color = _color;
        }
    }
    void OnDestroy()
    {
    }
    public void OnClickStart()
    {
        if (inReset == true)
        {
            VSWorldData.endless.Reset();
            VSWorldData.endless.Save();
            VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1);
            VSLoadingPanel.Load("VSEndless");
        }
        else
        {
            VSAudioPlayer.PlayOneShot(VSAudio.UIButtonClick, 1);
            VSSetting.isEndlessMode = true;
            VSSetting.missionSelect = 0;
            VSLoadingPanel.Load("VSFleet");
        }        
    }
}
