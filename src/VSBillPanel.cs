/*
 * Shows the account bill as a number that moves gradually toward its target. Large values are
 * shortened to K or M.
 */
using CibaLibs;
using UnityEngine;
using UnityEngine.UI;

public class VSBillPanel : MonoBehaviour
{
    public Text textValue;

    CibaGradientNumber _gn = new CibaGradientNumber(0, 25, 0.4f);

    void Start()
    {
        _gn.Init(VSWorldData.account.bill);
    }

    void Update()
    {
        _gn.Set(VSWorldData.account.bill);
        int v = Mathf.RoundToInt(_gn.Get());
        // Integer division truncates the shortened value. 25,300 shows "25K", 12,345,678 shows
        // "12M", and exactly 10,000 still shows "10000".
        if (v > 10000000)
        {
            textValue.text = (v / 1000000).ToString("f0") + "M";
        }
        else if (v > 10000)
        {
            textValue.text = (v / 1000).ToString("f0") + "K";
        }
        else
        {
            textValue.text = v.ToString();
        }
        // The number is advanced after it is read, using unscaled time so it keeps moving while
        // the game is paused.
        _gn.Update(Time.unscaledDeltaTime);
    }
}
