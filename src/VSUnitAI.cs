/*
 * Drives a unit in a lane-based versus battle through a queue of commands. Update runs the handler
 * registered for the front command's type each frame and tells it whether the command was just
 * entered; a handler that returns false is dequeued, and an empty queue falls back to Hold. The
 * move and hold handlers pick a target through _DetectTarget, which scans the other player's units
 * in the same channel, and fall back to the enemy base or its turret. The direction of travel
 * comes from the sign of moveEndPosY, which Init or Reinit take from the enemy base's y.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(Unit))]
public class VSUnitAI : MonoBehaviour
{
    /// <summary>
    /// Command types; Awake also registers each handler in m_CmdList under these values, so PushCmd
    /// must use one of these four or Update's dictionary lookup throws.
    /// </summary>
    public const int VSMove = 0;
    public const int Hold = 1;
    public const int Stop = 2;
    public const int VSEnter = 3;

    public Unit unit;
    /// <summary>
    /// Index into VSConst.battleVSmoveChannelPosX and into the per-channel enemy lists; -1 marks a
    /// unit outside any channel, which also has isOtherUnit set.
    /// </summary>
    public int channel;
    public bool isOtherUnit;
    /// <summary>
    /// Sub-channel slot from 0 to 10, set by CalcSubChlUse.
    /// </summary>
    public int subChl;
    /// <summary>
    /// _DetectTarget reads enemy units from chlUnits[1 - player].
    /// </summary>
    public int player;
    protected Weapon _weapon;
    protected Unit m_AttackTargetUnit;
    protected SimpleUnitBase enemyBase;
    /// <summary>
    /// -1 means not yet computed; attackDistance fills it in on its first read.
    /// </summary>
    private float _attackDistance = -1f;
    /// <summary>
    /// Enemy base y, set by Init or Reinit only for channel units. Its sign gives the direction of
    /// advance, with positive meaning toward larger y; while it is 0, IsFrontOf, IsBackOf and
    /// IsBackOfBattlePos all return false.
    /// </summary>
    protected float moveEndPosY;
    /// <summary>
    /// Cleared when a VSEnter command starts, and set again once the unit passes the entry line.
    /// </summary>
    public bool isEntered = true;
    /// <summary>
    /// True when the next handler call is the first for its command. Update passes it to handlers
    /// as firstIn and updates it after each call.
    /// </summary>
    protected bool m_CmdChange;
    /// <summary>
    /// Seconds until _DetectTarget may re-check its target or rescan; Update counts it down and
    /// floors it at 0.
    /// </summary>
    protected float _detectTimer;
    protected const float searchDisFactor = 0.925f;
    protected virtual float attackDistance
    {
        get
        {
            // Computed once, on the first read: it is the fireDistance of the Weapon's
            // attackInfoBuffed, or 0 when there is no Weapon or no buffed info. Later changes to
            // fireDistance are not seen, because the cached value is no longer negative.
            if (_attackDistance < 0)
            {
                if (GetComponent<Weapon>()==null || GetComponent<Weapon>().attackInfoBuffed == null)
                {
                    _attackDistance = 0;
                }
                else
                {
                    _attackDistance = GetComponent<Weapon>().attackInfoBuffed.fireDistance;
                }
            }
            return _attackDistance;
        }
    }

    public Unit attackTargetUnit
    {
        get { return m_AttackTargetUnit; }
    }

    /// <summary>
    /// Passing chl -1 sets up a unit outside the channels: isOtherUnit makes Hold, VSMove and
    /// VSEnter return at once, and moveEndPosY keeps its previous value. Init also creates the HP
    /// bar, which Reinit does not.
    /// </summary>
    public virtual void Init(SimpleUnitBase enemyBase, int player, int chl = -1)
    {
        this.enemyBase = enemyBase;
        this.player = player;
        if (chl == -1)
        {
            channel = -1;
            isOtherUnit = true;
        }
        else
        {
            channel = chl;
            isOtherUnit = false;
            this.moveEndPosY = enemyBase.transform.position.y;
        }
         _CreateHpBar();
    }

    private void _CreateHpBar()
    {
        GameObject hpbarPrefab;
        // Custom units get the custom bar whatever their size. Other units get the advanced bar
        // from UnitSize.Huge upward, by enum order, and the simple bar below that.
        if (unit.unitClass == UnitClass.Custom)
        {
            hpbarPrefab = Resources.Load<GameObject>("Misc/UnitHpBarAdvCustom");
            GameObject hpbar = Instantiate(hpbarPrefab);
            hpbar.GetComponent<UnitHpBarAdvCustom>().Init(unit);
        }
        else
        {
            if (unit.unitSize >= UnitSize.Huge)
            {
                hpbarPrefab = Resources.Load<GameObject>("Misc/UnitHpBarAdv");
                GameObject hpbar = Instantiate(hpbarPrefab);
                hpbar.GetComponent<UnitHpBarAdv>().Init(unit);
            }
            else
            {
                hpbarPrefab = Resources.Load<GameObject>("Misc/UnitHpBarSimple");
                GameObject hpbar = Instantiate(hpbarPrefab);
                hpbar.GetComponent<UnitHpBarSimpleAdv>().Init(unit);
            }
        }
        
    }

    /// <summary>
    /// Does the same channel setup as Init but makes no new HP bar. It then drops all queued
    /// commands, the current target and the detect cooldown, and marks the next command as freshly
    /// entered.
    /// </summary>
    public virtual void Reinit(SimpleUnitBase enemyBase, int player, int chl = -1)
    {
        this.enemyBase = enemyBase;
        this.player = player;
        if (chl == -1)
        {
            channel = -1;
            isOtherUnit = true;
        }
        else
        {
            channel = chl;
            isOtherUnit = false;
            this.moveEndPosY = enemyBase.transform.position.y;
        }
        m_CmdChange = true;
        ClearCmd();
        m_AttackTargetUnit = null;
        _detectTimer = 0f;
    }

    /// <summary>
    /// Records in subChlUse which of 11 sub-channels (0 to 10, each 60 wide) this unit covers, so
    /// subChlUse needs at least 11 entries. The channel's left edge is its centre x minus 300.
    /// </summary>
    public void CalcSubChlUse(List<SubChlUse> subChlUse)
    {
        float psX = VSConst.battleVSmoveChannelPosX[channel] - 300f;
        float dff = this.unit.position.x - psX;
        // Example: a unit 130 right of the left edge gives 130 / 60, truncated to 2, so subChl is
        // 2. Positions left of the edge clamp to 0, and those 660 or more right of it clamp to 10.
        this.subChl = Mathf.Clamp((int)(dff / 60f), 0, 10);
        bool lessThan10 = true;
        int s = 0;
        int e = 0;
        // s and e give the span on either side of subChl that the unit's size covers. Mini, Small
        // and any unlisted size cover 1 slot, Middle and Large 3, VeryLarge 5 and Huge 7, before
        // the span is clipped to 0..10.
        switch (this.unit.unitSize)
        {
            case UnitSize.Mini:
                s = 0;
                e = 0;
                break;
            case UnitSize.Small:
                s = 0;
                e = 0;
                break;
            case UnitSize.Middle:
                s = -1;
                e = 1;
                break;
            case UnitSize.Large:
                s = -1;
                e = 1;
                break;
            case UnitSize.VeryLarge:
                lessThan10 = false;
                s = -2;
                e = 2;
                break;
            case UnitSize.Huge:
                lessThan10 = false;
                s = -3;
                e = 3;
                break;
            default:
                break;
        }
        s += subChl;
        e += subChl;
        if (s < 0)
        {
            s = 0;
        }
        if (e > 10)
        {
            e = 10;
        }
        // Smaller units add to a slot's count, while VeryLarge and Huge units lock their slots
        // instead. Example: a Middle unit at subChl 0 gets s = -1, clipped to 0, and e = 1, so the
        // counts at slots 0 and 1 go up.
        if (lessThan10)
        {
            for (int i = s; i <= e; i++)
            {
                subChlUse[i].count++;
            }
        }
        else
        {
            for (int i = s; i <= e; i++)
            {
                subChlUse[i].locked = true;
            }
        }
    }

    /// <summary>
    /// Registers the four handlers under their command constants. It sets m_CmdChange so that the
    /// first command run gets firstIn true.
    /// </summary>
    protected virtual void Awake()
    {
        this.unit = GetComponent<Unit>();
        m_CmdList.Add(VSMove, CmdUpdate_VSMove);
        m_CmdList.Add(Hold, CmdUpdate_Hold);
        m_CmdList.Add(Stop, CmdUpdate_Stop);
        m_CmdList.Add(VSEnter, CmdUpdate_VSEnter);
        m_CmdChange = true;
    }
    protected virtual void Start()
    {
        // Only Normal units cache their Weapon. For other classes _weapon stays null and the
        // handlers skip the isInAttacking check; attackDistance looks the Weapon up on its own.
        if (this.unit.unitClass == UnitClass.Normal)
        {
            _weapon = GetComponent<Weapon>();
        }
    }
    protected virtual void OnDestroy()
    {
    }

    public void ClearCmd()
    {
        this.m_CmdQueue.Clear();
    }

    /// <summary>
    /// Queued commands run one at a time, in order, and each runs only after the one in front of it
    /// has returned false. duration becomes the Cmd's countdown timer.
    /// </summary>
    public void PushCmd(int cmd, float duration = 0f)
    {
        Cmd newcmd = new Cmd(cmd, duration);
        this.m_CmdQueue.Enqueue(newcmd);                
    }

    public void PushCmd(int cmd, Vector3 target, float duration = 0f)
    {
        Cmd newcmd = new Cmd(cmd, duration);
        newcmd.targetPos = target;
        this.m_CmdQueue.Enqueue(newcmd);
    }

    public void PushCmd(int cmd, Unit target)
    {
        Cmd newcmd = new Cmd(cmd, 0);
        this.m_CmdQueue.Enqueue(newcmd);
    }

    protected class Cmd
    {
        public int cmdType;
        public Unit tragetUnit;
        public Vector3 targetPos;
        public float duration;
        public float timer;

        public Cmd(int cmdType, float duration = 0f)
        {
            this.cmdType = cmdType;
            this.duration = duration;
            this.timer = duration;
        }

        /// <summary>
        /// Returns true while time remains. With duration 0.5 and steps of 0.2, the timer goes to
        /// 0.3 (true), then 0.1 (true), then -0.1 (false). A duration of 0 or less never counts
        /// down and always returns true.
        /// </summary>
        public bool timesUp(float time)
        {
            if (this.duration > 0f)
            {
                this.timer -= time;
                return (this.timer > 0f);
            }
            return true;
        }
    }
    /// <summary>
    /// firstIn is true on the first call for a command. Returning false ends the command, and
    /// Update then dequeues it.
    /// </summary>
    protected delegate bool CmdUpdate(Cmd cmd, bool firstIn);

    protected Dictionary<int, CmdUpdate> m_CmdList = new Dictionary<int, CmdUpdate>();
    private Queue<Cmd> m_CmdQueue = new Queue<Cmd>();

    protected virtual bool CmdUpdate_Hold(Cmd cmd, bool firstIn)
    {
        // Returning true here, as at the end, keeps Hold at the front of the queue, so Hold never
        // ends by itself. While the weapon is mid-attack, the previous aim and fire state is left
        // as it is.
        if (isOtherUnit) return true;
        if (_weapon != null && _weapon.isInAttacking) return true;

        this.m_AttackTargetUnit = _DetectTarget(this.m_AttackTargetUnit, attackDistance);
        if (m_AttackTargetUnit == null)
        {
            this.m_AttackTargetUnit = _CanAttckEnemyBaseOrTurret();
        }        
        if (this.m_AttackTargetUnit != null)
        {            
            this.unit.targetLocked = this.m_AttackTargetUnit;
            unit.AimTarget(this.m_AttackTargetUnit);            
            unit.Fire(FireControl.Hold);
        }
        else
        {
            unit.targetLocked = null;
            unit.AimTarget(null);
            unit.Fire(FireControl.Release);
        }
        // Vector3.zero is what this class passes to MoveTo whenever the unit is not to advance.
        unit.MoveTo(Vector3.zero);
        return true;
    }

    /// <summary>
    /// Returns true, so Stop stays at the front of the queue until the queue is cleared. It drops
    /// the lock and releases fire but does not clear the aim.
    /// </summary>
    protected virtual bool CmdUpdate_Stop(Cmd cmd, bool firstIn)
    {
        unit.targetLocked = null;
        unit.MoveTo(Vector3.zero);
        unit.Fire(FireControl.Release);
        return true;
    }

    /// <summary>
    /// Works like Hold, except that with no target it advances along y to moveEndPosY and keeps its
    /// current x. It never returns false, so it runs until ClearCmd.
    /// </summary>
    protected virtual bool CmdUpdate_VSMove(Cmd cmd, bool firstIn)
    {
        if (isOtherUnit) return true;
        if (_weapon != null && _weapon.isInAttacking) return true;

        this.m_AttackTargetUnit = _DetectTarget(this.m_AttackTargetUnit, attackDistance);
        if (m_AttackTargetUnit == null)
        {
            this.m_AttackTargetUnit = _CanAttckEnemyBaseOrTurret();
        }        
        if (this.m_AttackTargetUnit != null)
        {
            this.unit.targetLocked = this.m_AttackTargetUnit;
            unit.AimTarget(this.m_AttackTargetUnit);
            unit.Fire(FireControl.Hold);
            unit.MoveTo(Vector3.zero);
        }
        else
        {
            unit.targetLocked = null;
            unit.AimTarget(null);
            unit.Fire(FireControl.Release);
            unit.MoveTo(new Vector3(this.unit.transform.position.x, this.moveEndPosY, 1f));
        }
        return true;
    }

    protected virtual bool CmdUpdate_VSEnter(Cmd cmd, bool firstIn)
    {
        // Ends at once for units outside the channels. Otherwise the unit walks forward with its
        // weapons off until IsFrontOf reports that it has passed the entry line. It is then made
        // valid and the command ends, so the next queued command starts with firstIn true.
        if (isOtherUnit) return false;
        if (firstIn)
        {
            isEntered = false;
        }
        // With moveEndPosY > 0 the test is y > 300 - battleVSStartPosY - boundRadius; in the other
        // direction it is y < battleVSStartPosY - 300 + boundRadius. A larger unit therefore
        // counts as entered sooner.
        if (IsFrontOf(0f, -VSConst.battleVSStartPosY + 300f - unit.boundRadius))
        {
            //通过300的防御建筑和unit本身的1/2边长
            unit.Valid();
            isEntered = true;
            return false;
        }
        else
        {
            unit.targetLocked = null;
            unit.AimTarget(null);
            unit.Fire(FireControl.Release);
            unit.MoveTo(new Vector3(this.unit.transform.position.x, this.moveEndPosY, 1f));
            return true;
        }
    }

    void Update()
    {
        // While the game is stopped, the unit halts and releases fire, no command runs and the
        // detect timer is not counted down.
        if (VS2BattleMain.instance.isGameStop)
        {
            unit.MoveTo(Vector3.zero);
            unit.Fire(FireControl.Release);
            return;
        }
        if (_detectTimer > 0)
        {
            _detectTimer -= Time.deltaTime;
            if (_detectTimer < 0f) _detectTimer = 0;
        }
        if (m_CmdQueue.Count > 0)
        {
            Cmd cmd = m_CmdQueue.Peek();
            // If the handler returns false, the command is removed and the next one will see
            // firstIn true. If it returns true, the command stays at the front and later calls see
            // firstIn false.
            if (m_CmdList[cmd.cmdType](cmd,m_CmdChange) == false)
            {
                m_CmdQueue.Dequeue();
                this.m_CmdChange = true;
            }
            else
            {
                this.m_CmdChange = false;
            }
        }
        else
        {
            // An empty queue runs Hold on a throwaway Cmd, so a unit with no orders still fights
            // anything in range.
            CmdUpdate_Hold(new Cmd(Hold), this.m_CmdChange);
            this.m_CmdChange = false;
        }
    }


    /// <summary>
    /// Keeps, replaces or drops the current target, limited by _detectTimer. A valid building or
    /// base is returned as it is while the timer runs; otherwise it is kept only as a fallback for
    /// the rescan. A valid unit target is kept while the timer runs, or while it is still within
    /// searchRange plus both bound radii, which restarts a 0.25 s timer. Invalid targets are
    /// dropped.
    /// </summary>
    protected Unit _DetectTarget(Unit curTarget, float searchRange)
    {
        float searchRange2 = searchRange;        
        Unit lockedTarget = null;

        if (curTarget!=null)
        {
            if (curTarget.unitType == UnitType.Building || curTarget.unitType == UnitType.Base)
            {
                if (curTarget.isValid)
                {
                    if (_detectTimer > 0f) return curTarget;
                    lockedTarget = curTarget;
                }
            }
            else if(curTarget.isValid)
            {
                if (_detectTimer > 0f) return curTarget;                
                if(CibaDir2D.DistanceLessThan(curTarget.position, this.unit.position, (searchRange + curTarget.boundRadius + unit.boundRadius)))
                {
                    _detectTimer = 0.25f;
                    return curTarget;
                }                
            }
        }        
        // A rescan that starts with a building or base fallback is repeated after 0.1 s; any other
        // rescan is repeated after 0.25 s.
        if (lockedTarget != null)
        {
            _detectTimer = 0.1f;
        }
        else
        {
            _detectTimer = 0.25f;
        }

        // The candidates are the other player's units in this same channel.
        CibaLinkedList<VSUnitAI> enearList = VS2BattleMain.instance.chlUnits[1 - this.player][this.channel];
        Unit curMin2 = null;
        float closestDis = 100 * VSConst.battleVSFaraway* VSConst.battleVSFaraway * 10;
        foreach (var ai in enearList) //这里与AttackEntityAI顺序相反要使用第一个最近的，近的干掉了就有可能被远距离的打
        {
            if (!ai.unit.isValid)
                continue;
            // Units more than battleVSFaraway from y 0 are skipped.
            if (Mathf.Abs(ai.unit.position.y) > VSConst.battleVSFaraway)
            {
                continue;
            }
            float range = searchRange2 + ai.unit.boundRadius + this.unit.boundRadius;
            float yDiff = Mathf.Abs(ai.unit.position.y - this.unit.position.y);
            // This is break, not continue: the scan ends at the first unit whose y gap exceeds its
            // range, and no later unit in the list is checked.
            if (yDiff > range)
            {
                break;
            }

            // Compares squared distances, so no square root is needed. Example: searchRange 200
            // with radii 20 and 30 gives a range of 250, so a unit 240 away qualifies (57600 <
            // 62500). The strict < keeps the earlier of two equally near units.
            float disSqr = CibaDir2D.DistanceSqr(ai.unit.position, this.unit.position);
            if (disSqr < (range*range) && disSqr < closestDis)
            {
                closestDis = disSqr;
                curMin2 = ai.unit;
            }                                    
        }
        // The result is the nearest unit found, or else the kept building or base, or else null.
        if (curMin2 == null && lockedTarget != null)
        {
            return lockedTarget;
        }
        return curMin2;
    }
    //直接使用范围内最近的，放弃之前的判断(dotaTD)
    protected Unit _DetectTarget2(Unit curTarget, float searchRange)
    {
        float searchRange2 = searchRange;
        Unit lockedTarget = null;

        if (curTarget != null)
        {
            if (curTarget.unitType == UnitType.Building || curTarget.unitType == UnitType.Base)
            {
                if (curTarget.isValid)
                {
                    if (_detectTimer > 0f) return curTarget;
                    lockedTarget = curTarget;
                }
            }
            else if (curTarget.isValid)
            {
                if (_detectTimer > 0f) return curTarget;                
                if (CibaDir2D.DistanceLessThan(curTarget.position, this.unit.position, (searchRange + curTarget.boundRadius + unit.boundRadius)))
                {
                    _detectTimer = 0.25f;
                    return curTarget;
                }
            }
        }
        if (lockedTarget != null)
        {
            _detectTimer = 0.1f;
        }
        else
        {
            _detectTimer = 0.25f;
        }
        
        CibaLinkedList<VSUnitAI> enearList = VS2BattleMain.instance.chlUnits[1 - this.player][this.channel];
        Unit curMin2 = null;
        float closestDis = 100 * VSConst.battleVSFaraway * VSConst.battleVSFaraway * 10;
        foreach (var ai in enearList) //这里与AttackEntityAI顺序相反要使用第一个最近的，近的干掉了就有可能被远距离的打
        {
            if (!ai.unit.isValid)
                continue;
            if (Mathf.Abs(ai.unit.position.y) > VSConst.battleVSFaraway)
            {
                continue;
            }
            float range = searchRange2 + ai.unit.boundRadius + this.unit.boundRadius;

            float disSqr = CibaDir2D.DistanceSqr(ai.unit.position, this.unit.position);
            if (disSqr < (range*range) && disSqr < closestDis)
            {
                closestDis = disSqr;
                curMin2 = ai.unit;
            }
        }
        if (curMin2 == null && lockedTarget != null)
        {
            return lockedTarget;
        }
        return curMin2;
    }

    /// <summary>
    /// Uses only the y gap to the turret. The range is shrunk by searchDisFactor, for example 200 *
    /// 0.925 = 185, unless movement is blocked, when the full range is used. The turret must also
    /// be valid.
    /// </summary>
    protected Unit _CanAttckEnemyTurret()
    {
        if (this.enemyBase.turret != null && this.enemyBase.turret.isValid)
        {
            float enemyDis = Mathf.Abs(this.enemyBase.turret.transform.position.y - this.transform.position.y);
            if (enemyDis <  attackDistance * searchDisFactor)
            {
                //向敌方炮塔移动(估计变成乱寻)
                return this.enemyBase.turret;
            }
            else if (this.unit.mainFrame.isBlocked && enemyDis < attackDistance)
            {
                //移动被resistPower阻挡乱寻过程中
                return this.enemyBase.turret;
            }
        }
        return null;
    }

    /// <summary>
    /// Only considered while the turret is missing or invalid. Example: attackDistance 200 gives
    /// dist 185. With the enemy base at y 1000 and moveEndPosY &gt; 0, the base is in range once y
    /// &gt; 835, or once y &gt; 820 while movement is blocked. The other direction mirrors this
    /// with y &lt; baseY + dist - 20.
    /// </summary>
    protected Unit _CanAttckEnemyBase()
    {
        float dist = attackDistance * searchDisFactor;
        bool lessThanDist = false;
        if (this.enemyBase.turret == null || this.enemyBase.turret.isValid == false)
        {
            //炮塔被毁掉
            if (this.moveEndPosY > 0)
            {
                //player1攻击向player2，moveEndPosY为player2基地位置
                if (this.transform.position.y > this.moveEndPosY - dist + 20)
                {
                    lessThanDist = true;
                }
                else if (unit.mainFrame.isBlocked)
                {
                    //移动被resistPower阻挡乱寻过程中
                    if (this.transform.position.y > this.moveEndPosY - attackDistance + 20)
                    {
                        lessThanDist = true;
                    }
                }
            }
            else
            {
                if (this.transform.position.y < this.moveEndPosY + dist- 20)
                {
                    lessThanDist = true;
                }
                else if (unit.mainFrame.isBlocked)
                {
                    //移动被resistPower阻挡乱寻过程中
                    if (this.transform.position.y < this.moveEndPosY + attackDistance - 20)
                    {
                        lessThanDist = true;
                    }
                }
            }
            if (lessThanDist)
            {
                return this.enemyBase;
            }
        }        
        return null;
    }
    protected Unit _CanAttckEnemyBaseOrTurret()
    {
        // The base check needs the turret gone, and the turret check needs it present and valid,
        // so at most one of them can return a unit.
        Unit ua = null;
        if ((ua = _CanAttckEnemyBase()) != null)
        {            
            return ua;
        }
        if ((ua = _CanAttckEnemyTurret()) != null)
        {            
            return ua;
        }
        return null;
    }

    /// <summary>
    /// Uses the same test as _CanAttckEnemyBase, but takes the given distance without shrinking it
    /// and makes no allowance for blocked movement. It returns null while the turret stands.
    /// Example: dis 150 with the base at y -1000 gives true for y &lt; -870.
    /// </summary>
    public Unit IsEnemyBaseInRange(float dis)
    {
        float dist = dis;
        bool lessThanDist = false;
        if (this.enemyBase.turret == null || this.enemyBase.turret.isValid == false)
        {
            if (this.moveEndPosY > 0)
            {
                if (this.transform.position.y > this.moveEndPosY - dist + 20)
                {
                    lessThanDist = true;
                }
            }
            else
            {
                if (this.transform.position.y < this.moveEndPosY + dist - 20)
                {
                    lessThanDist = true;
                }
            }
            if (lessThanDist)
            {
                return this.enemyBase;
            }
        }
        
        return null;
    }

    /// <summary>
    /// Compares only the y gap to a valid turret against dis, with no shrink factor.
    /// </summary>
    public Unit IsEnemyTurretInRange(float dis)
    {
        if (this.enemyBase.turret != null && this.enemyBase.turret.isValid)
        {
            float enemyDis = Mathf.Abs(this.enemyBase.turret.transform.position.y - this.transform.position.y);
            if (enemyDis < dis)
            {
                return this.enemyBase.turret;
            }
        }
        return null;
    }

    /// <summary>
    /// True when the unit is past point + offset in its direction of travel. The sign of offset
    /// flips for downward travel, so offset keeps the same meaning relative to travel. Example:
    /// point 100 and offset -75 need y &gt; 25 when moving up, or y &lt; 175 when moving down.
    /// </summary>
    public bool IsFrontOf(float point, float offset = 0f)
    {
        if (this.moveEndPosY > 0f)
        {
            if (this.unit.position.y > point + offset)
            {
                return true;
            }
        }
        else if (this.moveEndPosY < 0f)
        {
            if (this.unit.position.y < point - offset)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Mirror of IsFrontOf; exactly at the boundary, both return false.
    /// </summary>
    public bool IsBackOf(float point, float offset = 0f)
    {
        if (this.moveEndPosY > 0f)
        {
            if (this.unit.position.y < point + offset)
            {
                return true;
            }
        }
        else if (this.moveEndPosY < 0f)
        {
            if (this.unit.position.y > point - offset)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Here point itself is mirrored through 0: a downward unit is behind 400 when y &gt; -400, and
    /// an upward unit when y &lt; 400.
    /// </summary>
    public bool IsBackOfBattlePos(float point)
    {
        if (this.moveEndPosY > 0f)
        {
            if (this.unit.position.y < point)
            {
                return true;
            }
        }
        else if (this.moveEndPosY < 0f)
        {
            if (this.unit.position.y > -point)
            {
                return true;
            }
        }
        return false;
    }
}
