/// <summary>
/// Greed reward formulas that combine VSConst's greed values with tech bonuses kept in static
/// fields.
/// </summary>
internal class VSGlobalBattle
{
    public static float greedTechProbAdd = 0.0f;

    public static int greedTechMoneyAdd = 0;

    public static int GetGreedMoney(int level)
    {
        // The cast truncates: level 5 with no bonus gives 3 + 0.4 = 3.4, so the result is 3.
        int extraMoney = (int)( (VSConst.greedBaseMoney + VSGlobalBattle.greedTechMoneyAdd) + VSConst.greedLevelUpMoney * (level - 1));
        return extraMoney;
    }

    public static float GetGreedProb(bool techAdd)
    {
        return techAdd ? VSConst.greedProb + greedTechProbAdd : VSConst.greedProb;
    }

    public static void ApplyTech()
    {

    }

}
