/*
 * Assigns each of six player slots a unit layer counting up from 8 and a flyer layer counting up
 * from 18, with combined masks covering every slot. Init builds the table once and must run before
 * GetLayer, whose entries are otherwise null.
 */
using UnityEngine;

public class LayerManager
{
    // プレイヤ１と２以上とする
    public const int LAYER_COUNT = 6;


    const int UNIT_LAYER_START_NO = 8;
    const int FLYER_LAYER_START_NO = 18; // 通常フライヤー

    const int OTHER_FLYER_LAYER = 31;

    /// <summary>
    /// Covers bits 8 through 13, so 16384 - 256 = 16128; the flyer mask likewise covers bits 18
    /// through 23.
    /// </summary>
    public const int ALL_UNIT_LAYER_MASH = (1 << (UNIT_LAYER_START_NO + LAYER_COUNT)) - (1 << (UNIT_LAYER_START_NO));
    public const int ALL_FLYER_LAYER_MASH = (1 << (FLYER_LAYER_START_NO + LAYER_COUNT)) - (1 << (FLYER_LAYER_START_NO));

    static FactionLayer[] layers = new FactionLayer[LAYER_COUNT];



    static bool _init = false;

    static public void Init()
    {
        if (_init) return;

        for (int i = 0; i < LAYER_COUNT; i++)
        {
            var layer = new FactionLayer();
            layer.flyerLayer = FLYER_LAYER_START_NO + i;
            layer.unitLayer = UNIT_LAYER_START_NO + i;
            layers[i] = layer;
        }
        _init = true;
    }

    static public int GetDefaultUnitLayer()
    {
        return UNIT_LAYER_START_NO;
    }

    static public int GetOtherFlyerLayer()
    {
        return OTHER_FLYER_LAYER;
    }

    static public FactionLayer GetLayer(Unit unit)
    {
        return GetLayer(unit.playerId);
    }

    // layerId : -1(無所属), 0,..
    static public FactionLayer GetLayer(int playerId)
    {
        // The unaffiliated id -1 shares slot 0, and ids outside 0 to 5 throw.
        if (playerId == -1) return layers[0];

        return layers[playerId];
    }
}
