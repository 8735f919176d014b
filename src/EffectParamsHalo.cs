/// <summary>
/// Effect parameters adding two sizes, sizeX and sizeY, each defaulting to 4.
/// </summary>
public class EffectParamsHalo : EffectParams
{
    public float sizeX = 4;
    public float sizeY = 4;
}
