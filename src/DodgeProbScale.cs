/*
 * UnitTypeNumber maps Light, Middle, Heavy and Super to 0 to 3, and any other type also gives 0.
 * DodgeProbScale cuts dodge chance to 0.75 times against any damage with the Energy bit set.
 */
using VSDefine;

class UnitTypeNumber
{
    public static int Get(DefenceType dt)
    {
        if (dt == DefenceType.Light)
        {
            return 0;
        }
        if (dt == DefenceType.Middle)
        {
            return 1;
        }
        if (dt == DefenceType.Heavy)
        {
            return 2;
        }
        if (dt == DefenceType.Super)
        {
            return 3;
        }
        return 0;
    }
}

class DodgeProbScale
{
    const float dodgeScaleOnEnergyDamage = 0.75f;

    public static float Get(DamageType type)
    {
        if((type & DamageType.Energy) != 0)
        {
            return dodgeScaleOnEnergyDamage;
        }
        return 1f;
    }
}
