/*
 * Runs a turret with two working states. In state 0 its wings are out, it advances toward a stop
 * 300 units short of moveEndPosY and slowly regains hp. In state 2 its cannons are out and it
 * spins and fires. State 1 marks a switch in progress: tweens run, and an Invoke after 0.5 seconds
 * sets the new state. Any detected unit moves the turret from 0 to 2. After 3 seconds without a
 * target it regains hp twice as fast, and it folds back to 0 when another fortress of its side
 * within 200 in y is in state 0.
 */
using CibaUtils;

using System.Collections.Generic;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// 炮台
/// </summary>
public class VSUnitAI_Fortress : VSUnitAI
{

    /// <summary>
    /// Counts down from noAttackDuration in state 2 while nothing is targeted; hp recovery in that
    /// state waits until it passes zero.
    /// </summary>
    float _noAttackTimer;
    const float noAttackDuration = 3;//暂停3秒后开始自恢复
    float _recoverDuration = 40f;//规定回血总时长
    /// <summary>
    /// 0 means advancing, 1 switching and 2 spinning; other fortresses read this field.
    /// </summary>
    int _fortressState;
    float _hpRecoverTimer;
    /// <summary>
    /// Hp per second, equal to hp / 40. A 1000 hp fortress gets 25, so each 0.5 second tick adds 12
    /// in state 0 after integer truncation and 24 in state 2.
    /// </summary>
    float _hpRps;
    float _destPos;

    /// <summary>
    /// These are parallel lists: each wing or cannon shares its index with its saved local
    /// position, and later restores rely on that.
    /// </summary>
    private List<Transform> wings = new List<Transform>();
    private List<Vector3> wingPos = new List<Vector3>();
    private List<Transform> cannons = new List<Transform>();
    private List<Vector3> cannonPos = new List<Vector3>();

    void Awake()
    {
        // Children are classed by name prefix; any other children are ignored.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.StartsWith("Wing"))
            {
                wings.Add(transform.GetChild(i));
                wingPos.Add(transform.GetChild(i).localPosition);
            }
            else if (transform.GetChild(i).name.StartsWith("Cannon"))
            {
                cannons.Add(transform.GetChild(i));
                cannonPos.Add(transform.GetChild(i).localPosition);
            }
        }
        base.Awake();
    }

    public override void Init(SimpleUnitBase enemyBase, int player, int chl)
    {
        _fortressState = 0;
        base.Init(enemyBase, player, chl);
        cannons.ForEach(t => t.gameObject.SetActive(false));
        wings.ForEach(t => t.gameObject.SetActive(true));
        // Each start shows only the wings and recomputes the regen rate from max hp.
        _hpRps = unit.hp / _recoverDuration;
    }

    public override void Reinit(SimpleUnitBase enemyBase, int player, int chl)
    {
        _fortressState = 0;
        base.Reinit(enemyBase, player, chl);
        cannons.ForEach(t => t.gameObject.SetActive(false));
        wings.ForEach(t => t.gameObject.SetActive(true));
        unit.mainFrame.BlockEnable(true);
        _hpRps = unit.hp / _recoverDuration;
    }

    void OnDisable()
    {
        // The counter i walks the list in step with the saved positions, so tweens cut off by
        // disabling leave no part displaced.
        int i = 0;
        cannons.ForEach(t => 
        {
            iTween.Stop(t.gameObject);
            t.localPosition = cannonPos[i];
            i++;
        } );
        i = 0;
        wings.ForEach(t =>
        {
            iTween.Stop(t.gameObject);
            t.localPosition = wingPos[i];
            i++;
        });
    }

    private void _OnComplete0to2()
    {
        int i = 0;
        wings.ForEach(t => 
        {
            t.gameObject.SetActive(false);
            t.localPosition = wingPos[i];
            i++;
        });
        // Called through Invoke after 0.5 seconds. It hides the wings, turns main frame blocking
        // off, restarts the no-attack wait and zeroes the regen timer.
        _fortressState = 2;
        unit.mainFrame.BlockEnable(false);
        _noAttackTimer = noAttackDuration;
        _hpRecoverTimer = 0;
    }

    private void _OnComplete2to0()
    {
        int i = 0;
        cannons.ForEach(t => 
        {
            t.gameObject.SetActive(false);
            t.localPosition = cannonPos[i];
            i++;
        } );
        _fortressState = 0;
        unit.mainFrame.BlockEnable(true);
        _hpRecoverTimer = 0.5f;//停转后0.5秒才开始回复
    }


    private void _ReadyFor0to2()
    {
        cannons.ForEach(t => t.gameObject.SetActive(true));
        cannons.ForEach(t => {
            // The cannons slide out from the centre while the wings slide into it, each over one
            // second.
            iTween.MoveFrom(t.gameObject, iTween.Hash("position", new Vector3(0, 0, 0.01f), "time", 1, "islocal", true));
        } );
        wings.ForEach(t => {
            iTween.MoveTo(t.gameObject, iTween.Hash("position", new Vector3(0, 0, 0.01f), "time", 1, "islocal", true));
        });
    }

    private void _ReadyFor2to0()
    {
        wings.ForEach(t => t.gameObject.SetActive(true));
        wings.ForEach(t => {
            // This is the reverse of the 0 to 2 move: the wings slide out and the cannons slide
            // in.
            iTween.MoveFrom(t.gameObject, iTween.Hash("position", new Vector3(0, 0, 0.01f), "time", 1, "islocal", true));
        });
        cannons.ForEach(t => {
            iTween.MoveTo(t.gameObject, iTween.Hash("position", new Vector3(0, 0, 0.01f), "time", 1, "islocal", true));
        });
    }

    protected override bool CmdUpdate_VSMove(VSUnitAI.Cmd cmd, bool firstIn)
    {
        if (firstIn)
        {
            ///由于平台的可玩性在于子弹在河道内横向穿梭，如果炮台设置了在Y轴的移动，游戏体验会大陆降低，所以这里暂定以固定的位置为标准
            transform.position = new Vector3(this.transform.position.x, transform.position.y, 0.05f);
            // For example, a moveEndPosY of 1800 gives 1500 and -1800 gives -1500.
            _destPos = moveEndPosY > 0 ? moveEndPosY - 300 : moveEndPosY + 300;//设置炮台离方环的最终位置，以便防止被对面炮台秒杀
        }
        if (_fortressState == 0)//只开前进炮口
        {
            // Any unit in range triggers the switch. Movement and fire stop, and during state 1
            // neither branch below runs.
            if (_DetectTarget(null, attackDistance))
            {//变化
                VSAudioPlayer.Play(VSAudio.EffectFortress);
                _fortressState = 1;

                unit.MoveTo(Vector3.zero);
                unit.Fire(FireControl.Release);
                _ReadyFor0to2();
                Invoke("_OnComplete0to2", 0.5f);
            }
            else
            {
                unit.MoveTo(new Vector3(unit.transform.position.x, _destPos, 1f));
                unit.Fire(FireControl.Release);

                //出现警告，恢复血量
                _hpRecoverTimer -= Time.deltaTime;
                // Regen runs at most once per 0.5 seconds, and the timer carries over any
                // overshoot.
                if (unit.curHp < unit.hp && _hpRecoverTimer <= 0)
                {
                    unit.curHp += (int)(_hpRps * 0.5f);
                    if (unit.curHp > unit.hp)
                    {
                        unit.curHp = unit.hp;
                    }
                    _hpRecoverTimer += 0.5f;
                }
            }
        }
        else if (_fortressState == 2)//两个炮口在转，关掉前进嘴炮
        {
            Vector3 aimDir = Vector3.zero;
            unit.MoveTo(new Vector3(0f, 0f, -1f));//MoveTo代表的不是x,y轴上的位置而是z轴
            m_AttackTargetUnit = _DetectTarget(m_AttackTargetUnit, attackDistance);
            if (m_AttackTargetUnit != null)
            {//优先攻击周围的兵
                aimDir = m_AttackTargetUnit.transform.position - unit.transform.position;
            }
            else
            {
                Unit unit;
                m_AttackTargetUnit = unit = _CanAttckEnemyBase();
                if (unit != null)
                {
                    aimDir = m_AttackTargetUnit.transform.position - this.unit.transform.position;
                }
                else if ((m_AttackTargetUnit = _CanAttckEnemyTurret()) != null)
                {
                    // A turret target only gives a straight up or down aim instead of its real
                    // direction.
                    aimDir = moveEndPosY > 0 ? Vector3.up : Vector3.down;
                }
            }

            if (m_AttackTargetUnit != null)
            {
                aimDir.Normalize();
                // 0.965 is close to cos 15°. Fire is held only while the target lies within about
                // 15 degrees of transform.right or its opposite; otherwise the turret spins five
                // times faster to bring the target round.
                float dot = Vector3.Dot(transform.right, aimDir);
                if (dot > 0.965f)
                {//这是为了解决，敌人在背后 ，炮台顶的慌，转动，然后快速找到敌人的问题。一般合起来
                    unit.GetComponent<NormalShooterTwoFace>().leftOrRightFace = false;
                    unit.Fire(FireControl.Hold);
                    transform.eulerAngles = new Vector3(0f, 0f, transform.eulerAngles.z + Time.deltaTime * unit.engine.rotateSpeed);
                }
                else if (dot < -0.965f)
                {
                    unit.GetComponent<NormalShooterTwoFace>().leftOrRightFace = true;
                    unit.Fire(FireControl.Hold);
                    transform.eulerAngles = new Vector3(0f, 0f, transform.eulerAngles.z + Time.deltaTime * unit.engine.rotateSpeed);
                }
                else
                {
                    unit.Fire(FireControl.Release);
                    transform.eulerAngles = new Vector3(0f, 0f, transform.eulerAngles.z + Time.deltaTime * unit.engine.rotateSpeed * 5f);
                }
                // Any target resets both the no-attack wait and the regen timer.
                _noAttackTimer = noAttackDuration;//清零
                _hpRecoverTimer = 0;
            }
            else
            {
                unit.Fire(FireControl.Release);
                transform.eulerAngles = new Vector3(0f, 0f, transform.eulerAngles.z + Time.deltaTime * unit.engine.rotateSpeed);
                _noAttackTimer -= Time.deltaTime;
                if (_noAttackTimer < 0)
                {//停止3秒后血量开始恢复
                    _noAttackTimer = 0;//防止超出范围

                    //出现警告，恢复血量
                    _hpRecoverTimer -= Time.deltaTime;
                    if (unit.curHp < unit.hp && _hpRecoverTimer <= 0)
                    {
                        unit.curHp += 2 * (int)(_hpRps * 0.5f);//这里恢复的速度更快，战斗一旦爆发，使得没有这么容易收复失地
                        if (unit.curHp > unit.hp)
                        {
                            unit.curHp = unit.hp;
                        }
                        _hpRecoverTimer += 0.5f;
                    }

                    //搜索单位列表，如果己方有另一个炮台靠近，则自动关闭两翼，恢复前进状态
                    CibaLinkedList<VSUnitAI> vsSelf = VS2BattleMain.instance.chlUnits[player][channel];
                    // Scans its own channel's units for another fortress near the same y; finding
                    // one in state 0 starts the fold back to state 0.
                    foreach (VSUnitAI other in vsSelf)
                    {
                        if (other == null || other.unit == null || !other.unit.isValid)
                        {
                            continue;
                        }
                        //超过一定距离就不遍历了，炮台一般是离基地比较近，所以把基准点改为基地位置，这里设置为2000可以覆盖到双方布炮点
                        if (Mathf.Abs(other.unit.position.y) > 2000f)
                        {
                            continue;
                        }
                        // Fortresses are recognised by the suffix of the unit name and then cast;
                        // being within 200 in y counts as being alongside.
                        if (other != this && other.unit.name.EndsWith("_Fortress")
                            && Mathf.Abs(other.unit.position.y - unit.position.y)<200)//同一方 平台可能被打爆就取不到，无法恢复
                        {
                            VSUnitAI_Fortress otherFortress = (VSUnitAI_Fortress)other;
                            if (otherFortress._fortressState == 0)
                            {
                                _fortressState = 1;
                                unit.MoveTo(Vector3.zero);
                                unit.Fire(FireControl.Release);
                                _ReadyFor2to0();
                                Invoke("_OnComplete2to0", 0.5f);//0.5秒后切换状态
                            }
                        }
                    }//foreach

                }//if (_noAttackTimer < 0)
            }//没目标

        }
        return true;
    }

}
