/// <summary>
/// Blueprint chest tiers, passed as the level of VSChestItem.SetRandomBlueprint (VSResearch
/// RandomBlueprint: 3 gives 55-64 blueprints, 2 gives 35-44, 1 gives 15-24).
/// </summary>
public static class PropType
{
    public const int Plate = 1;
    public const int Part1 = 2;
    public const int Part = 3;
}
