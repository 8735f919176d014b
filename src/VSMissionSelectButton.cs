/*
 * Sets up one mission button on the selection screen. Init reads the saved star string for the
 * mission: an empty string locks and disables the button, otherwise each of its first three
 * characters that is not '0' counts as an earned star. A click on an unlocked button stores the
 * mission as selected, loads the fleet scene and shows the main menu's loading overlay.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class VSMissionSelectButton : MonoBehaviour
{
    public Sprite spriteStarOn;
    public Sprite spriteStarOff;
    public Image[] imageStars;
    public Text text;
    private int _missionId;
    private bool _locked;
    private AsyncOperation async = null;

    public void Init(int missionId)
    {
        this._missionId = missionId;
        var starSt = VSWorldData.missionPass.GetStar(this._missionId, -1);
        int star = 0;
        // An empty star string means the mission isn't reachable yet.
        if (starSt == string.Empty)
        {
            this._locked = true;
            GetComponent<Button>().interactable = false;
        }
        else
        {
            this._locked = false;
            // A non-empty string must have at least three characters; "101", for example, gives 2
            // stars.
            for (int i = 0; i < 3; ++i)
            {
                if (starSt[i] != '0')
                {
                    star++;
                }
            }
        }

        int j = 0;
        // j carries over, so the first star images are lit and the rest to 3 are turned off; a
        // locked mission shows three unlit stars.
        for (; j < star; ++j)
        {
            this.imageStars[j].sprite = spriteStarOn;
        }

        for (; j < 3; ++j)
        {
            this.imageStars[j].sprite = spriteStarOff;
        }

        this.text.text = this._missionId.ToString();
    }

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(this.OnClick);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnClick()
    {
        // A locked button is also non-interactable, but the click is refused here as well.
        if (this._locked)
        {
            return;
        }
        VSSetting.missionSelect = this._missionId;
        SceneManager.LoadScene("VSFleet");
        // VSMainMenu.instance must be set when this is clicked.
        VSMainMenu.instance.loadingShow.SetActive(true);
    }
}
