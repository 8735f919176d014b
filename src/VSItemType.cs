/// <summary>
/// Kind of a battle drop item. None must stay first (value 0): VSItemDropper.typeSpecified starts
/// at the default value and None there means "roll a reward".
/// </summary>
public enum VSItemType
{
    None,
    Money,
    Bill,
    ProductPoint,
    BuildPoint,
    SkillPoint,
    Bomb,
    Missiles,
    Part,
    PartComponent,
    PartDesign,
    Blueprint,
    DoubleReward,
}
