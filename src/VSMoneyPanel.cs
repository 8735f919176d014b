/*
 * Shows the account's money as a number that moves gradually toward its target. Values above
 * 10,000 are shortened to K and values above 10,000,000 to M.
 */
using CibaLibs;
using UnityEngine;
using UnityEngine.UI;

public class VSMoneyPanel : MonoBehaviour
{
    public Text textMoney;
    
    CibaGradientNumber _gn = new CibaGradientNumber(0, 1000, 0.4f);

    void Start()
    {
        _gn.Init(VSWorldData.account.money);
    }

    void Update()
    {
        _gn.Set(VSWorldData.account.money);
        int v = Mathf.RoundToInt( _gn.Get() );
        // Integer division truncates the shortened value. 25,300 shows "25K", and 12,345,678 shows
        // "12M".
        if (v > 10000000)
        {
            textMoney.text = (v / 1000000).ToString("f0") + "M";
        }
        else if (v > 10000)
        {
            textMoney.text = (v / 1000).ToString("f0") + "K";
        }
        else
        {
            textMoney.text = v.ToString();
        }
        // The number is advanced after it is read, using unscaled time so it moves while the game
        // is paused.
        _gn.Update(Time.unscaledDeltaTime);
    }
}
