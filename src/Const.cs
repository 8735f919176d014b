/*
 * Central constants for tuning values, sentinel values and rich-text format strings used in stat
 * displays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Const
{
    /// <summary>
    /// Joins the localized name from the Attribute table and the value with one space.
    /// </summary>
    public static string AttributeText(string attrName, string value)
    {
        return CibaLocalization.GetCore("Attribute", attrName) + " " + value;
    }

    public const string NONE_EFFECT = "NONE";
    public const float LAB_PART_RETURN_SPEED = 500f;
    public const float LAB_ROTATE_SPEED = 180f;
    public const float FLOAT_DIFF_TUNE = 0.001f;
    public const float BATTLE_DEFENCE_CALC_FACTOR = 200;
    public const int MAX_LEVEL = 60;
    public const float DEFAULT_CRIT_ATTACK_ADD_PERCENT = 100f;
    public const int BILL_TO_MONEY_EXCHANGE_RATE = 0;
    public const float SELL_CUT_RATE = 0.5f;
    public const int FRAGMENTS_COUNT = 6;
    public const int FRAGMENT_GEN_PROB = 25;
    public const int FRAGMENT_SHOWONLY_GEN_PROB = 25;
    public const float PUBLIC_CD = 0.2f;
    public const int PLAYERID_NONE = -1;

    public static Vector3 FAR_AWAY = new Vector3(99999, 99999, 0);

    /// <summary>
    /// These are composite format strings: {0} and {1} are filled by string.Format, and the color
    /// tags are Unity rich text, so they render only in text components with rich text enabled.
    /// </summary>
    public const string CHAR_ADD_FORMAT_STR = "<color=#00ff00ff>(+{0})</color>";
    public const string CHAR_ADDPERCENT_FORMAT_STR = "<color=#00ff00ff>(+{0}%)</color>";
    public const string CHAR_SUB_FORMAT_STR = "<color=#00ff00ff>({0})</color>";
    public const string BASE_CHAR_ADD_FORMAT_STR = "<color=#00ff00ff>(</color>+{0}<color=#00ff00ff>+{1})</color>";
    public const string BASE_CHAR_ADDPERCENT_FORMAT_STR = "<color=#00ff00ff>(</color>+{0}%<color=#00ff00ff>+{1}%)</color>";
    public const string BASE_ADD_FORMAT_STR = "(+{0})";
    public const string BASE_ADD_ADDPERCENT_FORMAT_STR = "(+{0})%";
}
