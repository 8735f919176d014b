/*
 * Shows the account's product points as a number that moves gradually toward its target. Values
 * above 10,000 are shortened to K and values above 10,000,000 to M.
 */
using UnityEngine;
using UnityEngine.UI;
using CibaLibs;

public class VSProductPointPanel : MonoBehaviour
{
    public Text textValue;

    CibaGradientNumber _gn = new CibaGradientNumber(0, 25, 0.4f);

    void Start()
    {
        _gn.Init(VSWorldData.account.productPoint);
    }

    void Update()
    {
        _gn.Set(VSWorldData.account.productPoint);
        int v = Mathf.RoundToInt(_gn.Get());
        // Integer division truncates the shortened value. 25,300 shows "25K", and 12,345,678 shows
        // "12M".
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
        // The number is advanced after it is read, using unscaled time so it moves while the game
        // is paused.
        _gn.Update(Time.unscaledDeltaTime);
    }
}
