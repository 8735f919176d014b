/*
 * Session settings held as static fields: hard mode and the selected mission are written to
 * PlayerPrefs whenever they are set and read back by Load, while the other flags live only in
 * memory.
 */
using UnityEngine;

class VSSetting
{
    private static bool _isHard;
    private static int _missionSelect;

    public static bool missionPrepareViewOnly;
    public static bool tutorialBattle;
    public static bool loadingDirectToMainMenu = true;
    public static bool isEndlessMode = false;

    public static bool isHard
    {
        get
        {
            return _isHard;
        }

        set
        {
            _isHard = value;
            // Stored as 1 or 0, and Load treats only 1 as hard.
            PlayerPrefs.SetInt("VSSetting_isHard", _isHard ? 1 : 0);
        }
    }

    public static int missionSelect
    {
        get
        {
            return _missionSelect;
        }

        set
        {
            _missionSelect = value;
            PlayerPrefs.SetInt("VSSetting_missionSelect", _missionSelect);
        }
    }

    public static string tutorialRewardM1
    {
        set
        {
            PlayerPrefs.SetString("VSSetting_tutorialRewardM1", value);
        }

        get
        {
            string v = string.Empty;
            // No field backs this value, so each get reads PlayerPrefs directly.
            v = PlayerPrefs.GetString("VSSetting_tutorialRewardM1", v);
            return v;
        }
    }
    public static bool IsHard()
    {
        return _isHard;
    }

    public static void SetHardMode(bool isHardMode)
    {
        isHard = isHardMode;
    }

    public static void Load()
    {
        // Load writes the backing fields directly, so loading writes nothing back; missionSelect
        // falls back to 1.
        _isHard = PlayerPrefs.GetInt("VSSetting_isHard", 0) == 1;
        _missionSelect = PlayerPrefs.GetInt("VSSetting_missionSelect", 1);
    }
}
