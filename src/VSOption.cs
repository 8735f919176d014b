/*
 * Four named option flags held as static fields; Load loads each one, passing false for HP bars
 * and chest skipping and true for sound and high-quality effects.
 */
using UnityEngine;

class VSOption
{
    public static CibaPerfBool battleShowHpBar = new CibaPerfBool("VSOption_battleShowHpBar");
    public static CibaPerfBool skipChestAnim = new CibaPerfBool("VSOption_skipChestAnim");
    public static CibaPerfBool soundEnable = new CibaPerfBool("VSOption_soundEnable");
    public static CibaPerfBool highQualityFx = new CibaPerfBool("VSOption_highQualityFx");

    public static void Load()
    {
        battleShowHpBar.Load(false);
        skipChestAnim.Load(false);
        soundEnable.Load(true);
        highQualityFx.Load(true);
    }
}
