using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the Text on this object showing a localised entry: bank, category and key (set in the inspector or by
/// Set), formatted with the last arguments given.
/// </summary>
public class CibaTextLocalize : MonoBehaviour
{
    public int bank;
    public string category = "Default";
    public string key;

    object[] _args = new object[0];

    void Start()
    {
        _Apply();
    }

    public void Set(int bank, string category, string key, params object[] args)
    {
        this.bank = bank;
        this.category = category;
        this.key = key;
        _args = args;
        _Apply();
    }

    /// <summary>
    /// Formats the configured entry again with new arguments.
    /// </summary>
    public void Refresh(params object[] args)
    {
        _args = args;
        _Apply();
    }

    void _Apply()
    {
        // Without a configured key the text keeps what it shows.
        if (string.IsNullOrEmpty(key))
            return;
        GetComponent<Text>().text = CibaLocalization.Format(bank, category, key, _args);
    }
}
