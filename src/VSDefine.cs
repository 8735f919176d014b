/// <summary>
/// The game's define namespace named by `using VSDefine;` in the battle files. Its defines
/// (DefenceType, DamageType, ...) are the global enums of UnitDef.cs, so nothing is declared here.
/// </summary>
namespace VSDefine
{
}
