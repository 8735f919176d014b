/*
 * Switches between four shop tabs, each made of a panel, a highlight and an icon. OnClick picks
 * the tab from this GameObject's name, so the same script can sit on each tab button. The chosen
 * panel and highlight are shown and its icon is drawn fully opaque; the other three are hidden and
 * faded to 20% alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class VSShopGuide : MonoBehaviour {
    private Button guide;
    public GameObject panel1;
    public GameObject panel2;
    public GameObject panel3;
    public GameObject panel4;
    public GameObject highLight1;
    public GameObject highLight2;
    public GameObject highLight3;
    public GameObject highLight4;

    public Image icon1;
    public Image icon2;
    public Image icon3;
    public Image icon4;

    void Awake() {
        guide = GetComponent<Button>();
    }

	/// <summary>
	/// Every instance marks the first tab's highlight and icon at start. The panels keep whatever
	/// state the scene gives them.
	/// </summary>
	void Start () {
        highLight1.SetActive(true);
        highLight2.SetActive(false);
        highLight3.SetActive(false);
        highLight4.SetActive(false);
        icon1.color = new Color(1, 1, 1, 1);
        icon2.color = new Color(1, 1, 1, 0.2f);
        icon3.color = new Color(1, 1, 1, 0.2f);
        icon4.color = new Color(1, 1, 1, 0.2f);
    }

    public void OnClick()
    {
        // name is the GameObject's name, so a renamed tab button no longer matches any case.
        switch (name)
        {
            // Each case sets all four panels, highlights and icons explicitly, so adding a tab
            // means extending every case.
            case "Recommend":
                panel1.SetActive(true);
                panel2.SetActive(false);
                panel3.SetActive(false);
                panel4.SetActive(false);
                highLight1.SetActive(true);
                highLight2.SetActive(false);
                highLight3.SetActive(false);
                highLight4.SetActive(false);
                icon1.color = new Color(1, 1, 1, 1);
                icon2.color = new Color(1, 1, 1, 0.2f);
                icon3.color = new Color(1, 1, 1, 0.2f);
                icon4.color = new Color(1, 1, 1, 0.2f);
                break;
            // The second panel, highlight and icon become active.
            case "BuyBill":
                panel1.SetActive(false);
                panel2.SetActive(true);
                panel3.SetActive(false);
                panel4.SetActive(false);
                highLight1.SetActive(false);
                highLight2.SetActive(true);
                highLight3.SetActive(false);
                highLight4.SetActive(false);
                icon1.color = new Color(1, 1, 1, 0.2f);
                icon2.color = new Color(1, 1, 1, 1);
                icon3.color = new Color(1, 1, 1, 0.2f);
                icon4.color = new Color(1, 1, 1, 0.2f);
                break;
            // The third panel, highlight and icon become active.
            case "Gift":
                panel1.SetActive(false);
                panel2.SetActive(false);
                panel3.SetActive(true);
                panel4.SetActive(false);
                highLight1.SetActive(false);
                highLight2.SetActive(false);
                highLight3.SetActive(true);
                highLight4.SetActive(false);
                icon1.color = new Color(1, 1, 1, 0.2f);
                icon2.color = new Color(1, 1, 1, 0.2f);
                icon3.color = new Color(1, 1, 1, 1);
                icon4.color = new Color(1, 1, 1, 0.2f);
                break;
            // The fourth panel, highlight and icon become active.
            case "Other":
                panel1.SetActive(false);
                panel2.SetActive(false);
                panel3.SetActive(false);
                panel4.SetActive(true);
                highLight1.SetActive(false);
                highLight2.SetActive(false);
                highLight3.SetActive(false);
                highLight4.SetActive(true);
                icon1.color = new Color(1, 1, 1, 0.2f);
                icon2.color = new Color(1, 1, 1, 0.2f);
                icon3.color = new Color(1, 1, 1, 0.2f);
                icon4.color = new Color(1, 1, 1, 1);
                break;
            // Any other name leaves every tab as it was.
            default:break;
        }
    }
}
