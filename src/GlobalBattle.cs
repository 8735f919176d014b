/*
 * Keeps two GlobalChars sets; Init replaces both with empty ones.
 */
using UnityEngine;


public class GlobalBattle
{
    public static GlobalChars[] chars = new GlobalChars[2];

    public static void Init()
    {
        chars[0] = new GlobalChars();
        chars[1] = new GlobalChars();

    }
}
