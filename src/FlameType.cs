/// <summary>
/// Engine flame channels of a FlameCtrl, passed as int. The world map helpers use the raw values
/// 0, 2 and 3; 1 is not used by any caller.
/// </summary>
public enum FlameType
{
    MoveFront = 0,
    TurnLeft = 2,
    TurnRight = 3,
}
