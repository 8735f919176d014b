/// <summary>
/// What a tech function applies to: units of a defence type, or one item by name.
/// </summary>
public enum VSTechFuncTarget
{
    DefenceType,
    Name,
}
