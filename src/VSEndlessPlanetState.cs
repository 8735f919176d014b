/*
 * Fills the endless planet info panel once at start from VSWorldData.endless. It shows the agent
 * name and level id, then either the lose message with the counter hidden (battleCounter zero or
 * less) or the enemy messages with the remaining count. The best level appears only when it is
 * above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSEndlessPlanetState : MonoBehaviour
{
    public CibaTextLocalize textPlanetAgentName;
    public CibaTextLocalize textPlanetId;
    public Text textInfo;

    public CibaTextLocalize textCounter;

    public Text textBestLabel;
    public CibaTextLocalize textBestLevel;

    void Start()
    {
        textPlanetAgentName.Refresh(VSWorldData.endless.plantAgentId.ToString());
        textPlanetId.Refresh(VSWorldData.endless.levelId.ToString());

        if (VSWorldData.endless.battleCounter <= 0)
        {
            textInfo.text = CibaLocalization.GetUI("BattleLose");
            textCounter.gameObject.SetActive(false);
        }
        else
        {
            textInfo.text = CibaLocalization.GetUI("EnemyMsg");
            // enemyMsgList holds semicolon-separated localisation keys. Blank entries are skipped,
            // so "A;B;" adds lines for A and B only.
            string[] list = VSWorldData.endless.enemyMsgList.Split(';');
            foreach (string s in list)
            {
                if (s.Trim() != string.Empty)
                {
                    textInfo.text += "\n" + CibaLocalization.GetUI(s);
                }
            }
            textCounter.gameObject.SetActive(true);
            textCounter.Refresh(VSWorldData.endless.battleCounter.ToString());
        }
        if (VSWorldData.endless.bestLevel > 0)
        {
            textBestLevel.Refresh(VSWorldData.endless.bestLevel.ToString());
        }
        else
        {
            textBestLabel.gameObject.SetActive(false);
            textBestLevel.gameObject.SetActive(false);
        }
    }
    void OnDestroy()
    {
    }
}
