/*
 * Accumulates an engine's move speed from its own XML value, part gains and character bonuses,
 * then derives the buffed and backward speeds. LoadEngineInfo sets the engine's own speed, move
 * type and rotate speed, while Add and LoadChar feed in gains. Apply must run after them to
 * refresh moveSpeed and the character share that the text methods show.
 */
using UnityEngine;
using System.Xml;

public class EngineInfo
{
    // 飛行速度
    protected float moveSpeedEngineSelf;
    protected float moveSpeedBase;
    protected float moveSpeedChar;
    protected float moveSpeedCharAdd;
    protected float moveSpeedCharAddPercent;
    public float moveSpeed;
    public float moveSpeedBuffAdd;
    public float moveSpeedBuffed { get { return moveSpeedBuffAdd + moveSpeed; } }
    public float backSpeed { get { return moveSpeedBuffed * 0.5f; } }

    public float rotateSpeed;
    public float acceleration;
    public float accelerationBuffAdd;
    public float accelerationBuffed { get { return acceleration + accelerationBuffAdd; } }
    public float decelerationSlide;

    public MoveType moveType = MoveType.Light;

    /// <summary>
    /// Resets only the main-part gains and the character bonuses; moveSpeedEngineSelf is left for
    /// LoadEngineInfo to overwrite.
    /// </summary>
    public void Clear()
    {
        moveSpeedBase = 0;
        moveSpeedCharAdd = 0;
        moveSpeedCharAddPercent = 0;
    }

    /// <summary>
    /// Non-main gains accumulate into the engine's own speed rather than the base.
    /// </summary>
    public void Add(EngineGainInfo gain, bool isMain = false)
    {
        if (isMain) moveSpeedBase += gain.moveSpeedBase;
        else moveSpeedEngineSelf += gain.moveSpeedBase;
    }

    public void LoadChar(Part part)
    {
        if (part != null)
        {
            moveSpeedCharAdd = part.charList.GetCharGainInt(CharType.MoveSpeedAdd);
            moveSpeedCharAddPercent = part.charList.GetCharGainInt(CharType.MoveSpeedAddPercent);
        }
    }

    public void Apply()
    {
        // The percentage applies to base plus own speed before the flat bonus is added: base 10,
        // own 20, 10% and +5 give 30*10/100+5 = 8, so moveSpeed is 38.
        moveSpeedChar = (moveSpeedBase + moveSpeedEngineSelf) * moveSpeedCharAddPercent / 100 + moveSpeedCharAdd;
        moveSpeed = moveSpeedBase + moveSpeedEngineSelf + moveSpeedChar;
    }

    public void LoadEngineInfo(XmlElement infoNode)
    {
        // Rows are indexed by the integer value of MoveType, and only column 1, the default rotate
        // speed, is read here.
        float[,] defaultParam =
        {
            { 0, 25,    0.5f,4.0f   , 1   , 1},    // MoveType.Light
            { 0, 35,     0.5f,2.0f   , 1   , 1.5f}, // MoveType.Middle
            { 0, 45,    0.5f,6.0f   , 1.5f, 3},    // MoveType.Heavy
            { 0, 60,    1,9999    , 1, 9999},
            { 0, 30,    1,9999    , 1, 9999},
            { 0, 60,    1,9999    , 1, 9999},
            { 0, 25,    1,9999    , 1, 9999},
            { 0, 30,    1,9999    , 1, 9999}

        };
        moveSpeedEngineSelf = VSUtils.ReadAttrFloat(infoNode, "moveSpeed");
        moveType = VSUtils.ReadAttrEnum<MoveType>(infoNode, "moveType", MoveType.Light);
        rotateSpeed = VSUtils.ReadAttrFloat(infoNode, "rotateSpeed", defaultParam[(int)moveType, 1]);
    }

    // UI
    string F(float v)
    {
        // Math.Round uses banker's rounding, so 2.5 shows as 2 and 3.5 as 4.
        return (string.Format("{0}", System.Math.Round((double)v)));
    }

    /// <summary>
    /// Builds the breakdown suffix: b=10 and c=8 give (+10+8), with the parentheses and the
    /// character share in green; it returns nothing when both values are zero or below.
    /// </summary>
    string BaseChar(float b, float c)
    {
        if (b > 0 && c > 0)
        {
            return string.Format("<color=#00ff00ff>(</color>+{0}<color=#00ff00ff>+{1})</color>", F(b), F(c));
        }
        else if (b > 0)
        {
            return string.Format("(+{0})", new object[] { F(b) });
        }
        else if (c > 0)
        {
            return string.Format("<color=#00ff00ff>(+{0})</color>", F(c));
        }

        return string.Empty;
    }
    public void ToInfoText(PartInfoText pi)
    {
        // The total line is left out when the summed speed is not positive, whereas
        // ToMoveSpeedText always returns text.
        if (moveSpeedBase + moveSpeedChar + moveSpeedEngineSelf > 0) pi.Add(Const.AttributeText("MoveSpeed", F(moveSpeedBase + moveSpeedChar + moveSpeedEngineSelf) + BaseChar(moveSpeedBase, moveSpeedChar)), string.Empty);
    }


    public string ToMoveSpeedText()
    {
        return Const.AttributeText("MoveSpeed", F(moveSpeedBase + moveSpeedChar + moveSpeedEngineSelf) + BaseChar(moveSpeedBase, moveSpeedChar));       
    }
}
