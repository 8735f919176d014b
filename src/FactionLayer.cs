/*
 * Holds one faction's unit and flyer layer numbers and derives collision masks from them.
 */
using UnityEngine;

// 陣営毎の衝突マスクング用レイヤー情報
public class FactionLayer
{
    public int unitLayer;
    public int flyerLayer;

    public int unitMask { get { return 1 << unitLayer; } }
    /// <summary>
    /// These are the other factions' unit bits: unitLayer 9 gives 16128 - 512 = 15616.
    /// </summary>
    public int oppUnitMask { get { return LayerManager.ALL_UNIT_LAYER_MASH - unitMask; } }
}
