using UnityEngine;

/// <summary>
/// Control of one lane (its index in VS2BattleMain.channelCaptures). Once started, the side with
/// more living units in the lane moves capture toward its end, 1 for the player and -1 for the
/// enemy, over captureTime seconds from neutral. A side that holds the lane (capture at its end)
/// recovers build points faster by VSConst.battleChannelCapturePointRecoverSpeed, until it loses
/// the lane again.
/// </summary>
public class VS2ChannelCapture : MonoBehaviour
{
    public bool start;
    public float captureTime = 5f;

    [HideInInspector]
    public float capture;

    // -1 while nobody holds the lane.
    private int _owner = -1;

    void Update()
    {
        if (!start || Common.pause)
            return;
        VS2BattleMain battle = VS2BattleMain.instance;
        if (battle == null || battle.isGameStop || battle.chlUnits == null)
            return;
        int channel = System.Array.IndexOf(battle.channelCaptures, this);
        if (channel < 0 || channel >= VS2BattleMain.chlCount)
            return;

        int diff = _CountLiving(battle.chlUnits[0][channel]) - _CountLiving(battle.chlUnits[1][channel]);
        if (diff != 0)
        {
            capture += (diff > 0 ? 1f : -1f) * Time.deltaTime / captureTime;
            capture = Mathf.Clamp(capture, -1f, 1f);
        }

        int owner = -1;
        if (capture >= 1f)
            owner = 0;
        else if (capture <= -1f)
            owner = 1;

        if (owner != _owner)
        {
            if (_owner >= 0)
                _Building(battle, _owner).captureRecoverSpeedAdd -= VSConst.battleChannelCapturePointRecoverSpeed;
            if (owner >= 0)
                _Building(battle, owner).captureRecoverSpeedAdd += VSConst.battleChannelCapturePointRecoverSpeed;
            _owner = owner;
        }
    }

    static int _CountLiving(CibaLinkedList<VSUnitAI> units)
    {
        int n = 0;
        units.ForEach(u =>
        {
            if (u != null && u.unit.isValid)
                n++;
        });
        return n;
    }

    static VS2PlayerBuilding _Building(VS2BattleMain battle, int playerId)
    {
        return playerId == 0 ? battle.player0Building : battle.enemy1Building;
    }
}
