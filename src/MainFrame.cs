/*
 * Drives a unit's main frame: it loads the frame's unit, engine and shield bonuses from XML
 * definitions, and each frame moves and turns the unit and switches its engine flames. Start picks
 * one MoveCtrl strategy from the battle state and engine.moveType, and Update hands control to it
 * after checking pause, death, teleport and the rotate cooldown. Commands arrive through the
 * MoveTo, FaceTo and AimTarget callbacks registered on the Unit, which store into moveToDestPos,
 * m_FaceToDir and _aimTarget; the z component of each stored vector acts as a flag, not a
 * coordinate. The strategies write back inMoving, isBlocked, speed and velocity for other code to
 * read.
 */
using System;
using System.Xml;
using UnityEngine;

public class MainFrame : PartImp
{
    private Unit m_myUnit;

    /// <summary>
    /// Set through the AimTarget callback; strategies that handle aiming copy it into
    /// unitTargetFinder each frame before turning.
    /// </summary>
    private Unit _aimTarget;
    /// <summary>
    /// While true, Update returns before the cooldown countdown and the strategy run, so the unit
    /// neither moves nor turns until OnEndTeleport or OnReset clears it.
    /// </summary>
    private bool _inTeleport; // 瞬移
    /// <summary>
    /// Read from the part or simple-unit definition in the MC_CalAttribute methods.
    /// </summary>
    private float pathSize;
    /// <summary>
    /// Base of the movement strategies; each hook receives the owning MainFrame and writes its
    /// private fields directly. The default teleport and reset hooks place the unit at pos, zero
    /// face.z so transform.up stays in the XY plane, and clear _inTeleport.
    /// </summary>
    private abstract class MoveCtrl
    {
        /// <summary>
        /// Set by OnBlockEnable; among the strategies only MoveCtrlBlock reads it, to choose
        /// between RVO avoidance and direct movement.
        /// </summary>
        protected bool blockEnable = true;

        public virtual void OnInit(MainFrame mf)
        {
        }

        public virtual void OnUpdate(MainFrame mf)
        {
        }

        public virtual void OnBlockEnable(MainFrame mf, bool yes)
        {
            blockEnable = yes;
        }

        public virtual void OnEndTeleport(MainFrame mf, Vector3 pos, Vector3 face)
        {
            face.z = 0;
            mf.m_myUnit.transform.up = face;
            mf.m_myUnit.transform.position = pos;
            mf._inTeleport = false;
        }

        public virtual void OnReset(MainFrame mf, Vector3 pos, Vector3 face)
        {
            mf._inTeleport = false;
            face.z = 0;
            mf.m_myUnit.transform.up = face;
            mf.m_myUnit.transform.position = pos;
        }

        public virtual void OnStartTeleport(MainFrame mf)
        {
            mf._inTeleport = true;
        }

        public virtual void OnFree(MainFrame mf)
        {
            // Runs every frame while the unit is dead, because Update calls OnFree and returns
            // before the strategy.
            mf.m_FlameCtrl.Shutdown(0);
        }
    }

    // 不在战斗中
    private class MoveCtrlNoBattle : MoveCtrl
    {
        public override void OnInit(MainFrame mf)
        {
        }

        /// <summary>
        /// Used outside battle: the unit turns toward the destination first and only slides once it
        /// faces it, lighting both turn flames while still turning. inMoving stays false here even
        /// when the position changes.
        /// </summary>
        public override void OnUpdate(MainFrame mf)
        {
            mf.inMoving = false;
            mf.isBlocked = false;
            mf.speed = 0f;
            mf.velocity = Vector3.zero;
            // moveToDestPos.z > 0 means MoveTo set a destination; dir drops z so only planar
            // distance counts.
            if (mf.moveToDestPos.z > 0)
            {
                Vector3 curPos = mf.m_myUnit.transform.position;
                Vector3 destPos = mf.moveToDestPos;
                Vector3 dir = mf.moveToDestPos - curPos;
                dir.z = 0;
                // The 0.001 squared-distance threshold (about 0.03 units) counts as arrived and
                // avoids normalizing a near-zero vector.
                if (dir.sqrMagnitude > 0.001f)
                {
                    // While rotateCDTimer is positive the helper is not called, the unit neither
                    // turns nor moves, and the else branch shows turning flames.
                    if (mf.rotateCDTimer <= 0 && VSUtils.RotateToDir(dir, mf.m_myUnit.transform, mf.engine.rotateSpeed))
                    {
                        // Keeping the current z stops MoveTowards from changing depth or spending
                        // the step on the z gap, since moveToDestPos.z holds the flag.
                        destPos.z = curPos.z;
                        // MoveTowards never overshoots: with moveSpeedBuffed 200 and deltaTime
                        // 0.02 the step is 4 units, or the remaining distance if that is less.
                        curPos = Vector3.MoveTowards(curPos, destPos, mf.engine.moveSpeedBuffed * Time.deltaTime);
                        mf.m_myUnit.transform.position = curPos;
                        mf.speed = mf.engine.moveSpeedBuffed;
                        mf.flameCtrl.Stop((int) FlameType.TurnLeft);
                        mf.flameCtrl.Stop((int) FlameType.TurnRight);
                        mf.velocity = mf.speed * dir.normalized;
                    }
                    else
                    {
                        mf.flameCtrl.Start((int) FlameType.TurnLeft);
                        mf.flameCtrl.Start((int) FlameType.TurnRight);
                    }
                }
            }
            else
            {
                // With no destination, the unit turns only if FaceTo stored a direction (z > 0)
                // and no cooldown is running.
                if (mf.rotateCDTimer<=0 && mf.m_FaceToDir.z > 0f)
                {
                    if (VSUtils.RotateToDir(mf.m_FaceToDir, mf.m_myUnit.transform, mf.engine.rotateSpeed))
                    {
                        mf.m_myUnit.mainFrame.flameCtrl.Stop((int)FlameType.TurnLeft);
                        mf.m_myUnit.mainFrame.flameCtrl.Stop((int)FlameType.TurnRight);
                    }
                    else
                    {
                        mf.m_myUnit.mainFrame.flameCtrl.Start((int)FlameType.TurnLeft);
                        mf.m_myUnit.mainFrame.flameCtrl.Start((int)FlameType.TurnRight);
                    }
                }
            }
        }
    }

    // 没有转向和阻挡，直奔目的地去
    private class MoveCtrlNoTurnNoBlock : MoveCtrl
    {
        /// <summary>
        /// Moves straight to the destination once facing it, without avoidance; with no destination
        /// but an aim target it only hands the target to unitTargetFinder and does not turn toward
        /// it. Each other path stops or shuts down the forward flame.
        /// </summary>
        public override void OnUpdate(MainFrame mf)
        {
            mf.inMoving = false;
            mf.isBlocked = false;
            mf.speed = 0f;
            mf.velocity = Vector3.zero;
            if ( mf.moveToDestPos.z > 0) // 指定了目的地
            {
                Vector3 curPos = mf.m_myUnit.position;
                Vector3 destPos = mf.moveToDestPos;
                Vector3 dir = mf.moveToDestPos - curPos;
                dir.z = 0;
                // RotateToDir must report the unit already facing dir before it moves; while
                // turning, or under a rotate cooldown, the else branch runs and the forward flame
                // stops.
                if (dir.sqrMagnitude > 0.001f && mf.RotateToDir(dir))
                {
                    destPos.z = curPos.z;
                    curPos = Vector3.MoveTowards(curPos, destPos, mf.engine.moveSpeedBuffed * Time.deltaTime);
                    mf.m_myUnit.transform.position = curPos;
                    mf.m_FlameCtrl.Start((int)FlameType.MoveFront);
                    mf.speed = mf.engine.moveSpeedBuffed;
                    // velocity uses the direction to the destination rather than the facing; the
                    // two agree here because movement waits for alignment within 0.001 degrees.
                    mf.velocity = mf.speed * dir.normalized;
                    mf.inMoving = true;
                }
                else
                {
                    if (mf.moveToDestPos.z < 0) // 关闭引擎，火焰前后都关
                    {
                        mf.m_FlameCtrl.Shutdown((int) FlameType.MoveFront);
                    }
                    else
                    {
                        mf.m_FlameCtrl.Stop((int) FlameType.MoveFront);
                    }
                }
                // Returning here keeps the aim-target branch from also running in a frame that has
                // a destination.
                return;
            }
            if (mf._aimTarget != null)
            {
                mf.unitTargetFinder.Set(mf._aimTarget);
                if (mf.moveToDestPos.z < 0) // 关闭引擎，火焰前后都关
                {
                    mf.m_FlameCtrl.Shutdown((int) FlameType.MoveFront);
                }
                else
                {
                    mf.m_FlameCtrl.Stop((int) FlameType.MoveFront);
                }
                return;
            }
            // Negative z is the MoveTo signal to turn the engine off and calls Shutdown; zero z
            // only calls Stop.
            if (mf.moveToDestPos.z < 0) // 关闭引擎，火焰前后都关
            {
                mf.m_FlameCtrl.Shutdown((int)FlameType.MoveFront);
            }
            else
            {
                mf.m_FlameCtrl.Stop((int)FlameType.MoveFront);
            }
        }
    }
    // 敢死队
    private class MoveCtrlSpecial : MoveCtrl
    {
        /// <summary>
        /// Neither moves nor turns the unit: it only sets the forward flame from the sign of
        /// moveToDestPos.z (positive starts, negative shuts down, zero stops) and passes any aim
        /// target to unitTargetFinder. inMoving, speed and velocity are left unchanged by this
        /// method.
        /// </summary>
        public override void OnUpdate(MainFrame mf)
        {
            if (mf.moveToDestPos.z > 0)
            {
                mf.m_FlameCtrl.Start((int)FlameType.MoveFront);
            }
            else if (mf.moveToDestPos.z < 0) // 关闭引擎，火焰前后都关
            {
                mf.m_FlameCtrl.Shutdown((int)FlameType.MoveFront);
            }
            else
            {
                mf.m_FlameCtrl.Stop((int)FlameType.MoveFront);
            }
            if (mf._aimTarget != null)
            {
                mf.unitTargetFinder.Set(mf._aimTarget);
            }
        }
    }
    // 没有阻挡
    private class MoveCtrlNoBlock : MoveCtrl
    {
        /// <summary>
        /// Same direct movement as MoveCtrlNoTurnNoBlock, but an idle unit also turns: toward the
        /// aim target first, otherwise toward m_FaceToDir. Priority is destination, then aim
        /// target, then facing direction.
        /// </summary>
        public override void OnUpdate(MainFrame mf)
        {
            mf.inMoving = false;
            mf.isBlocked = false;
            mf.speed = 0f;
            mf.velocity = Vector3.zero;
            if (mf.moveToDestPos.z > 0) // 指定了目的地
            {
                Vector3 curPos = mf.m_myUnit.position;
                Vector3 destPos = mf.moveToDestPos;
                Vector3 dir = mf.moveToDestPos - curPos;
                dir.z = 0;
                if (dir.sqrMagnitude > 0.001f && mf.RotateToDir(dir))
                {
                    destPos.z = curPos.z;
                    curPos = Vector3.MoveTowards(curPos, destPos, mf.engine.moveSpeedBuffed * Time.deltaTime);
                    mf.m_myUnit.transform.position = curPos;
                    mf.m_FlameCtrl.Start((int)FlameType.MoveFront);
                    mf.speed = mf.engine.moveSpeedBuffed;
                    mf.velocity = mf.speed * dir.normalized;
                    mf.inMoving = true;
                }
                else
                {
                    if (mf.moveToDestPos.z < 0)
                    {
                        mf.m_FlameCtrl.Shutdown((int)FlameType.MoveFront);
                    }
                    else
                    {
                        mf.m_FlameCtrl.Stop((int)FlameType.MoveFront);
                    }
                }
            }
            else if (mf._aimTarget != null)
            {
                mf.unitTargetFinder.Set(mf._aimTarget);
                mf.RotateToTarget();
                if (mf.moveToDestPos.z < 0)
                {
                    mf.m_FlameCtrl.Shutdown((int)FlameType.MoveFront);
                }
                else
                {
                    mf.m_FlameCtrl.Stop((int)FlameType.MoveFront);
                }
            }
            else if (mf.m_FaceToDir.z > 0)
            {
                mf.RotateToDir(mf.m_FaceToDir);
                if (mf.moveToDestPos.z < 0)
                {
                    mf.m_FlameCtrl.Shutdown((int)FlameType.MoveFront);
                }
                else
                {
                    mf.m_FlameCtrl.Stop((int)FlameType.MoveFront);
                }
            }
            else
            {
                if (mf.moveToDestPos.z < 0) // 关闭引擎，火焰前后都关
                {
                    mf.m_FlameCtrl.Shutdown((int)FlameType.MoveFront);
                }
                else
                {
                    mf.m_FlameCtrl.Stop((int)FlameType.MoveFront);
                }
            }
        }
    }

    // 外壳的路线控制器，同bulletfly
    private class MoveCtrlBlock : MoveCtrl
    {
        /// <summary>
        /// Added to the unit's GameObject in OnInit; while enabled it computes the avoidance
        /// velocity and moves the unit.
        /// </summary>
        private Pathfinding.RVO.RVO2DController controller;
        /// <summary>
        /// Chosen once as +30 or -30 degrees; while the unit is blocked its desired direction is
        /// rotated by this angle each frame.
        /// </summary>
        private float turnAngleWhenBlocked;

        #region 各个状态下对 rvo2Controller 的启用设置

        public override void OnBlockEnable(MainFrame mf, bool yes)
        {
            controller.enabled = yes;
            base.OnBlockEnable(mf, yes);
        }

        public override void OnEndTeleport(MainFrame mf, Vector3 pos, Vector3 face)
        {
            // The controller is re-enabled and told the new position before the base hook moves
            // the transform.
            controller.enabled = true;
            controller.Teleport(pos);
            base.OnEndTeleport(mf, pos, face);
        }

        public override void OnReset(MainFrame mf, Vector3 pos, Vector3 face)
        {
            controller.enabled = true;
            controller.Teleport(pos);
            base.OnReset(mf, pos, face);
        }

        public override void OnStartTeleport(MainFrame mf)
        {
            // Disabling the controller keeps it from moving the unit during the jump;
            // OnEndTeleport or OnReset turns it back on.
            controller.enabled = false;
            base.OnStartTeleport(mf);
        }

        #endregion

        public override void OnInit(MainFrame mf)
        {
            controller = mf.m_myUnit.gameObject.AddComponent<Pathfinding.RVO.RVO2DController>();
            controller.debug = false;
            // Other agents within 100 units are considered; radius is half of boundRadius, e.g. 40
            // gives 20.
            controller.neighbourDist = 100;
            controller.radius = mf.m_myUnit.boundRadius * 0.5f;
            controller.enableRotation = false;
            // Random.Range(0, 2) with ints returns 0 or 1, so each side is equally likely.
            turnAngleWhenBlocked = UnityEngine.Random.Range(0, 2) == 0 ? 30 : -30;
        }

        /// <summary>
        /// Two modes: with blocking enabled it steers through the RVO controller and reads back the
        /// velocity it achieved; with blocking disabled it places the unit directly like
        /// MoveCtrlNoBlock. Both modes keep the priority destination, aim target, facing direction.
        /// </summary>
        public override void OnUpdate(MainFrame mf)
        {
            mf.inMoving = false;
            mf.speed = 0f;
            mf.velocity = Vector3.zero;
            if (blockEnable)
            {
                // Refreshed every frame so the avoidance speed limit follows the current
                // moveSpeedBuffed.
                controller.maxSpeed = mf.engine.moveSpeedBuffed;
                if (mf.moveToDestPos.z > 0 ) // 指定了目的地
                {
                    // 计算转向方向了
                    var curPos = mf.m_myUnit.transform.position;
                    var destPos = mf.moveToDestPos;
                    var dir = mf.moveToDestPos - curPos;
                    dir.z = 0;
                    if (dir.sqrMagnitude > 0.001f && mf.RotateToDir(dir))
                    {
                        dir.Normalize();
                        // This is the previous frame's value, since isBlocked is recomputed only
                        // at the end of the blocking branch.
                        if (mf.isBlocked)
                        {
                            var mtx1 = Quaternion.AngleAxis(turnAngleWhenBlocked, Vector3.back);
                            dir = mtx1*dir;
                        }
                        // Move takes a desired velocity, not a position; the actual motion and
                        // controller.velocity come from the avoidance solver.
                        controller.Move(dir.normalized*mf.engine.moveSpeedBuffed);
                        // speed and velocity report what the solver produced, which can be below
                        // the request when neighbours crowd in.
                        mf.speed = controller.velocity.magnitude;
                        mf.velocity = controller.velocity;
                        mf.inMoving = true;
                    }
                    else
                    {
                        // A zero desired velocity lets the agent stop while the unit turns in
                        // place.
                        controller.Move(Vector3.zero);
                    }
                }
                else if (mf._aimTarget != null)
                {
                    mf.unitTargetFinder.Set(mf._aimTarget);
                    mf.RotateToTarget();
                    controller.Move(Vector3.zero);
                }
                else if (mf.m_FaceToDir.z > 0f)
                {
                    mf.RotateToDir(mf.m_FaceToDir);
                    controller.Move(Vector3.zero);
                }
                else
                {
                    controller.Move(Vector3.zero);
                }
                // 设置火焰
                if (mf.speed > mf.engine.moveSpeedBuffed*0.25f)
                {
                    // The forward flame burns only above a quarter of top speed: with
                    // moveSpeedBuffed 200 the threshold is 50, so a unit slowed to 40 shows no
                    // flame.
                    mf.m_FlameCtrl.Start((int) FlameType.MoveFront);
                }
                else
                {
                    if (mf.moveToDestPos.z < 0) // 关闭引擎，火焰前后都关
                    {
                        mf.m_FlameCtrl.Shutdown((int)FlameType.MoveFront);
                    }
                    else
                    {
                        mf.m_FlameCtrl.Stop((int)FlameType.MoveFront);
                    }
                }
                // 检查是否因为阻挡而没移动
                mf.isBlocked = false;
                if (mf.inMoving)
                {
                    // Blocked means moving toward a destination with obstacles near the RVO agent
                    // yet slower than 50 units per second; the next frame then bends the desired
                    // direction by turnAngleWhenBlocked.
                    if (controller.rvoAgent.NeighbourObstacles != null && controller.rvoAgent.NeighbourObstacles.Count > 0 && mf.speed < 50)
                    {
                        mf.isBlocked = true;
                    }
                }
            }
            else
            {
                // Without blocking the transform is moved directly and the controller is not asked
                // to move.
                if (mf.moveToDestPos.z > 0) // 指定了目的地
                {
                    // 计算转向方向了
                    Vector3 curPos = mf.m_myUnit.position;
                    Vector3 destPos = mf.moveToDestPos;
                    Vector3 dir = mf.moveToDestPos - curPos;
                    dir.z = 0;
                    if (dir.sqrMagnitude > 0.001f && mf.RotateToDir(dir))
                    {
                        destPos.z = curPos.z;
                        curPos = Vector3.MoveTowards(curPos, destPos, mf.engine.moveSpeedBuffed * Time.deltaTime);
                        mf.m_myUnit.transform.position = curPos;
                        mf.m_FlameCtrl.Start((int)FlameType.MoveFront);
                        mf.speed = mf.engine.moveSpeedBuffed;
                        mf.velocity = mf.speed * dir.normalized;
                        mf.inMoving = true;
                    }
                    else
                    {
                        mf.m_FlameCtrl.Stop((int)FlameType.MoveFront);
                    }
                }
                else if (mf._aimTarget != null)
                {
                    mf.unitTargetFinder.Set(mf._aimTarget);
                    mf.RotateToTarget();
                    mf.m_FlameCtrl.Stop((int)FlameType.MoveFront);
                }
                else if (mf.m_FaceToDir.z > 0f)
                {
                    mf.RotateToDir(mf.m_FaceToDir);
                    mf.m_FlameCtrl.Stop((int)FlameType.MoveFront);
                }
                else
                {
                    if (mf.moveToDestPos.z < 0) // 关闭引擎，火焰前后都关
                    {
                        mf.m_FlameCtrl.Shutdown((int)FlameType.MoveFront);
                    }
                    else
                    {
                        mf.m_FlameCtrl.Stop((int)FlameType.MoveFront);
                    }
                }
            }
        }

        public override void OnFree(MainFrame mf)
        {
            controller.enabled = false;
            base.OnFree(mf);
        }
    }

    // 导弹船的轻量级路线控制器
    private class MoveCtrlLight : MoveCtrl
    {
        /// <summary>
        /// Destination used when roundPoint was last computed; compared with moveToDestPos to
        /// decide when to recompute.
        /// </summary>
        private Vector2 curTarget;
        /// <summary>
        /// Centre the unit curves around, placed two thirds of the way from the unit to curTarget.
        /// </summary>
        private Vector2 roundPoint;
        private float roundRadius;
        /// <summary>
        /// Chosen at init; selects which perpendicular side of roundPoint the unit steers toward,
        /// and so its turning sense.
        /// </summary>
        private bool rotateDir;
        private float rotateSpeed;

        /// <summary>
        /// -1 forces _CalcPoint on the first update with a circling destination.
        /// </summary>
        private int curState = -1; // -1 = 未初始化

        public override void OnInit(MainFrame mf)
        {
            mf.isBlocked = false;
            this.curState = -1;
            this.rotateDir = UnityEngine.Random.Range(0, 2) == 1;
        }

        /// <summary>
        /// Records the target, picks an integer radius from 200 to 399 and places roundPoint by
        /// Lerp: from a unit at (0,0) toward a target at (300,0), roundPoint is (199.8,0).
        /// </summary>
        private void _CalcPoint(MainFrame mf, Vector2 targetPos)
        {
            curTarget = targetPos;
            var d3 = UnityEngine.Random.Range(100, 200);
            roundRadius = UnityEngine.Random.Range(200, 400);
            var dir = CibaDir2D.AngleToDir((float) UnityEngine.Random.Range(0, 360));
            roundPoint = Vector2.Lerp((Vector2)mf.m_myUnit.position, targetPos, 0.666f);
            curState = 0;
            this.rotateSpeed = UnityEngine.Random.Range(40, 55);
        }

        /// <summary>
        /// The unit always moves forward along its up vector at full speed and only steers, so
        /// speed never drops to zero here and the forward flame is always started. moveToDestPos.z
        /// selects the mode: above 0.9 it curves around a point near the target, above 0.4 it heads
        /// straight for the destination, otherwise it flies on and turns to m_FaceToDir if set.
        /// </summary>
        public override void OnUpdate(MainFrame mf)
        {
            mf.inMoving = false;
            mf.m_FlameCtrl.Start((int)FlameType.MoveFront);
            if (mf.moveToDestPos.z > 0.9f) // 有目标
            {
                // 重算 roundPoint
                if (this.curState == -1 || (this.curTarget - (Vector2)mf.moveToDestPos).sqrMagnitude > (100*100))
                {
                    // Recomputed when uninitialized or when the destination has moved more than
                    // 100 units (squared distance 10000) from curTarget, so small target moves
                    // keep the same circle.
                    _CalcPoint(mf, mf.moveToDestPos);
                }
                var curPos = mf.m_myUnit.position;

                var v1 = roundPoint - (Vector2)curPos;
                // Crossing the vector to roundPoint with ±z gives a perpendicular in the XY plane;
                // rotateDir picks the side.
                var v2 = Vector3.Cross(v1, rotateDir ? Vector3.forward : Vector3.back);
                v2.Normalize();
                // v4 lies roundRadius beside roundPoint; steering at it while always moving
                // forward bends the path around roundPoint.
                var v4 = roundPoint + (Vector2)v2*roundRadius;
                var v3 = v4 - (Vector2)curPos;
                Vector3 a1 = v3.normalized;
                a1.z = 0;

                // 移动
                mf.m_myUnit.transform.position += mf.m_myUnit.up*mf.engine.moveSpeedBuffed*Time.deltaTime;
                mf.speed = mf.engine.moveSpeedBuffed;
                mf.velocity = mf.m_myUnit.up*mf.speed;
                // 旋转
                mf.RotateToDir(a1);
                // These debug lines are drawn only for playerId 0 and only show in the editor
                // Scene view.
                if (mf.m_myUnit.playerId == 0)
                {
                    Debug.DrawLine(mf.m_myUnit.position, (Vector3)roundPoint, Color.green);
                    Debug.DrawLine((Vector3)roundPoint, (Vector3)v4, Color.red);
                    Debug.DrawLine(mf.m_myUnit.position, mf.m_myUnit.transform.position + mf.m_myUnit.transform.up*100, Color.yellow);
                }
            }
            else if (mf.moveToDestPos.z > 0.4f) // 有目标#
            {
                if (mf.m_myUnit.playerId == 0)
                {
                    Debug.DrawLine(mf.m_myUnit.transform.position, mf.moveToDestPos, Color.blue);
                }
                Vector3 targetPos = mf.moveToDestPos;
                Vector3 curPos = mf.m_myUnit.position;
                var dir = targetPos - curPos;
                dir.z = 0;
                // 移动
                mf.m_myUnit.transform.position += mf.m_myUnit.up * mf.engine.moveSpeedBuffed * Time.deltaTime;
                mf.speed = mf.engine.moveSpeedBuffed;
                mf.velocity = mf.m_myUnit.up * mf.speed;
                // 旋转
                mf.RotateToDir(dir);
            }
            else // 没目标
            {
                if (mf.m_myUnit.playerId == 0)
                {
                    Debug.DrawLine(mf.m_myUnit.transform.position, mf.m_myUnit.transform.position + mf.m_myUnit.transform.up*100, 
                        Color.yellow);
                }
                mf.m_myUnit.transform.position += mf.m_myUnit.up * mf.engine.moveSpeedBuffed * Time.deltaTime;
                if (mf.m_FaceToDir.z > 0)
                {
                    mf.RotateToDir(mf.m_FaceToDir);
                }
                mf.speed = mf.engine.moveSpeedBuffed;
                mf.velocity = mf.m_myUnit.up * mf.speed;
            }
        }
    }


    // 炮塔和卫星的转向控制器
    private class MoveCtrlFixed : MoveCtrl
    {
        /// <summary>
        /// Never moves: reports zero speed and only turns toward the aim target, or else toward
        /// m_FaceToDir when set.
        /// </summary>
        public override void OnUpdate(MainFrame mf)
        {
            mf.inMoving = false;
            mf.isBlocked = false;
            mf.speed = 0f;
            mf.velocity = Vector3.zero;
            if (mf._aimTarget != null)
            {
                mf.unitTargetFinder.Set( mf._aimTarget );
                mf.RotateToTarget();
            }
            else if (mf.m_FaceToDir.z > 0f)
            {
                mf.RotateToDir(mf.m_FaceToDir);
            }
        }
    }


    public DefenceType defenceType { get; private set; }

    /// <summary>
    /// Bonuses loaded from the XML definitions and added into the unit's mainInfo, engine and
    /// shieldInfo.
    /// </summary>
    private UnitGainInfo m_UnitGainInfo = new UnitGainInfo();

	private EngineGainInfo m_EngineGainInfo = new EngineGainInfo();

    private ShieldGainInfo shieldGainInfo = new ShieldGainInfo();

    public bool inMoving { get; private set; } // 当前帧是否在移动, 真正移动才是true

    public bool isBlocked { get; private set; } // 当前帧是否被堵塞

    public Vector3 velocity { get; private set; }   // of current frame

    public float speed { get; private set; }    // of current frame

    /// <summary>
    /// Chooses which callbacks OnDestroy unregisters; MC_CalAttributeAtPart sets it to false.
    /// </summary>
    private bool _simpleUnit;

    // moveControl
    private MoveCtrl moveCtrl;
    /// <summary>
    /// Seconds of rotation lock, set by SetRotateCD and counted down in Update; while positive,
    /// RotateToDir refuses to turn and RotateToTarget turns at speed 0.
    /// </summary>
    private float rotateCDTimer;

    #region 移动控制

    /// <summary>
    /// z &gt; 0 marks a stored facing direction; FaceTo clears only z to cancel it.
    /// </summary>
    private Vector3 m_FaceToDir = new Vector3(0, 0, 0);

	private MoveControl m_MoveMode = MoveControl.None;

    /// <summary>
    /// z is a command flag: positive means go to x,y, negative means stop with the engine shut
    /// down, zero means stop. MoveCtrlLight further splits positive values at 0.9 and 0.4.
    /// </summary>
    private Vector3 moveToDestPos = new Vector3(0,0,0);

    private FlameCtrl m_FlameCtrl = new FlameCtrl();

    public FlameCtrl flameCtrl { get { return m_FlameCtrl; } }

    #endregion

    public TargetFinder_Unit2Enemy unitTargetFinder; // 对自己周围进行索敌的机制（移动机制会自动更新unitTargetFinder）, 被设置为 public
    

    public EngineInfo engine { get { return m_myUnit.engine; } }

    /// <summary>
    /// Overwrites any running cooldown, so a smaller value shortens it.
    /// </summary>
    public void SetRotateCD(float cd)
    {
        this.rotateCDTimer = cd;
    }

    /// <summary>
    /// Passes false to the Unit's Reg methods to detach this component's callbacks when it is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (m_myUnit != null)
        {
            if (_simpleUnit)
            {
                m_myUnit.RegMove(Move, false);
                m_myUnit.RegFaceTo(FaceTo, false);
                m_myUnit.RegAimTarget(AimTarget, false);
            }
            else
            {
                m_myUnit.RegMove(Move, false);
                m_myUnit.RegFaceTo(FaceTo, false);
            }
        }
    }

    void Awake()
    {
    }

    /// <summary>
    /// Setup for a main frame that is a part of an assembled unit: the unit comes from the Part,
    /// engine info and bonuses come from PartDefine by this GameObject's name, and the bonuses are
    /// added to the unit's stats. Without a unit it still loads the bonuses so MC_WriteInfoText can
    /// show them.
    /// </summary>
    public void MC_CalAttributeAtPart()
    {
        _simpleUnit = false;

        Part part = GetComponent<Part>();

        this.m_myUnit = part.unit;
        if ( m_myUnit != null )
        {
            m_myUnit.RegFaceTo(FaceTo, true);
            m_myUnit.RegMoveTo(MoveTo, true);
        }
        if ( m_myUnit != null )
        {
            m_myUnit.engine.LoadEngineInfo(PartDefine.GetEngineInfo(name));
            this.defenceType = m_myUnit.mainInfo.defenceType;
        }
        else
        {
            this.defenceType = PartDefine.GetDefenceType(name);
        }
        pathSize = PartDefine.GetMainFramePathSize(name);
        XmlElement baseInfo = PartDefine.GetBaseAttrInfo(name);
        XmlElement levelInfo = PartDefine.GetLevelUpAdd(name);
        XmlElement starUpAdd = PartDefine.GetStarUpAdd(name);
        this.m_UnitGainInfo.Load(baseInfo, levelInfo, starUpAdd, part);
        this.m_EngineGainInfo.Load(baseInfo, levelInfo, starUpAdd, part);
        this.shieldGainInfo.Load(baseInfo, levelInfo, starUpAdd, part);
        if (m_myUnit != null)
        {
            m_myUnit.mainInfo.LoadChar(part);   // 加载挂件的属性特点
            m_myUnit.engine.LoadChar(part); // 加载挂件的引擎属性特点
            m_myUnit.mainInfo.Add(m_UnitGainInfo, true);
            m_myUnit.engine.Add(m_EngineGainInfo, true);
            m_myUnit.shieldInfo.Add(shieldGainInfo, false); // 不加载current值
        }
    }

    /// <summary>
    /// Setup for a unit defined by one XML document: the Unit is a sibling component, it also
    /// receives aim targets, and this method creates the unitTargetFinder that the aim branches of
    /// the strategies use.
    /// </summary>
    public void MC_CalAttributeAtUnit( XmlDocument doc)
    {
        this.m_myUnit = GetComponent<Unit>();
        Part part = GetComponent<Part>();

        if (m_myUnit!=null)
        {
            m_myUnit.RegFaceTo(FaceTo, true);
            m_myUnit.RegMoveTo(MoveTo, true);
            m_myUnit.RegAimTarget(AimTarget, true);
        }
        if ( m_myUnit != null )
        {
            XmlElement engineinfo = SimpleUnitDefine.GetEngineInfo(doc);
            m_myUnit.engine.LoadEngineInfo(engineinfo);
            this.defenceType = m_myUnit.mainInfo.defenceType;
        }
        else
        {
            this.defenceType = SimpleUnitDefine.GetDefenceType(doc);
        }
        pathSize = SimpleUnitDefine.GetPathSize(doc);
        XmlElement baseInfo = SimpleUnitDefine.GetBaseAttrInfo(doc, PartType.MainFrame);
        XmlElement levelInfo = SimpleUnitDefine.GetLevelUpAdd(doc, PartType.MainFrame);
        XmlElement starUpAdd = SimpleUnitDefine.GetStarUpAdd(doc, PartType.MainFrame);
        // 没扣除挂件的属性加成
        this.shieldGainInfo.Load(baseInfo, levelInfo, starUpAdd, part);
        this.m_UnitGainInfo.Load(baseInfo, levelInfo, starUpAdd, part);
        this.m_EngineGainInfo.Load(baseInfo, levelInfo, starUpAdd, part);
        if (m_myUnit != null)
        {
            m_myUnit.mainInfo.LoadChar(part);   // 加载挂件的属性特点
            m_myUnit.engine.LoadChar(part); // 加载挂件的引擎属性特点
            m_myUnit.mainInfo.Add(m_UnitGainInfo, true);
            m_myUnit.engine.Add(m_EngineGainInfo, true);
            // Unlike the part path, shield bonuses here are added with true.
            m_myUnit.shieldInfo.Add(shieldGainInfo, true);
        }
        this.unitTargetFinder = new TargetFinder_Unit2Enemy();
    }

    /// <summary>
    /// Without a unit it builds temporary UnitMainInfo and EngineInfo from the definitions and this
    /// part's bonuses, so the text shows the part's own stats; with a unit it prints the unit's
    /// combined stats.
    /// </summary>
    public void MC_WriteInfoText(PartInfoText pi)
    {
        if (m_myUnit == null)
        {
            UnitMainInfo ump = new UnitMainInfo();
            ump.Add(this.m_UnitGainInfo, true);
            ump.LoadChar(GetComponent<Part>());
            ump.ToInfoText(pi);
			EngineInfo ei = new EngineInfo();
            ei.LoadEngineInfo(PartDefine.GetEngineInfo(name));
			ei.LoadChar(GetComponent<Part>());
            ei.Add(m_EngineGainInfo, true);
			ei.ToInfoText(pi);
        }
        else
        {
            m_myUnit.mainInfo.ToInfoText(pi);
			engine.ToInfoText(pi);
        }
    }

    #region 绕开障碍

    /// <summary>
    /// Reads m_myUnit.faction and engine, so an MC_CalAttribute method must have set m_myUnit
    /// first. Outside battle it uses MoveCtrlNoBattle; in battle it picks by engine.moveType, with
    /// MoveCtrlBlock for any type not listed.
    /// </summary>
    void Start()
    {
        speed = 0f;
        velocity = Vector3.zero;

        inMoving = false;
        isBlocked = false;


        m_FlameCtrl.AddEffect(transform, m_myUnit.faction);

        if ( Common.isInBattle || Common.isInWorldMap)
        {
            EffectManager.CreateChildrenEffect(gameObject, m_myUnit.faction);
            // Sends the base moveSpeed, not moveSpeedBuffed; DontRequireReceiver avoids errors
            // when no child defines MC_SetSpeed.
            gameObject.BroadcastMessage("MC_SetSpeed", this.engine.moveSpeed, SendMessageOptions.DontRequireReceiver);
        }
        // Hands the shared FlameCtrl to any child component that defines MC_GetFlameEffect.
        BroadcastMessage("MC_GetFlameEffect", m_FlameCtrl, SendMessageOptions.DontRequireReceiver);

        if (!Common.isInBattle)
        {
            this.moveCtrl = new MoveCtrlNoBattle();
        }
        // 是否停下攻击，固定类型
        else if (this.engine.moveType == MoveType.Fixed)
        {
            this.moveCtrl = new MoveCtrlFixed();
        }
        // 在战斗中，无转向阻挡移动类型
        else if (this.engine.moveType == MoveType.Super)
        {
            this.moveCtrl = new MoveCtrlNoTurnNoBlock();
        }
        // 不阻挡
        else if (this.engine.moveType == MoveType.NoBlock)
        {
            this.moveCtrl = new MoveCtrlNoBlock();
        }
        else if (this.engine.moveType == MoveType.Special)
        {
            this.moveCtrl = new MoveCtrlSpecial();
        }
        // 是否保持路线
        else
        {
            this.moveCtrl = new MoveCtrlBlock();
        }
        this.moveCtrl.OnInit(this);
    }

    // 计算多长时间能瞄准目标，返回true则说明能瞄准了
    private bool RotateToDir(Vector3 dstDir)
    {
        // Turns rotateZ toward dstDir by at most rotateSpeed × deltaTime degrees and returns true
        // once within 0.001 degrees. Already aligned returns true even during a cooldown;
        // otherwise a cooldown returns false without turning. Example: rotateZ 0, target 90,
        // rotateSpeed 180, deltaTime 0.1 turns 18 degrees and returns false.
        var dstAngle = VSUtils.DirToAngle(dstDir);
        if (Mathf.Abs(Mathf.DeltaAngle(m_myUnit.rotateZ, dstAngle)) < 0.001f)
        {
            return true;
        }
        if (rotateCDTimer > 0)
        {
            return false;
        }
        m_myUnit.rotateZ = Mathf.MoveTowardsAngle(m_myUnit.rotateZ, dstAngle, engine.rotateSpeed*Time.deltaTime);
        // The rotation is rebuilt from rotateZ alone, so the unit only ever turns about z.
        transform.eulerAngles = new Vector3(0, 0, m_myUnit.rotateZ);
        if (Mathf.Abs(Mathf.DeltaAngle(m_myUnit.rotateZ, dstAngle)) < 0.001f)
        {
            return true;
        }
        return false;
    }
    // 计算多长时间能瞄准目标，返回true则说明能瞄准了
    private bool RotateToTarget()
    {
        // No current target counts as aimed; otherwise AttackUtils turns the unit using the
        // target's radius and angle tolerance, at zero speed during a cooldown.
        if (this.unitTargetFinder.curTarget == null)
        {
            return true;
        }
        return AttackUtils.RotateToTarget(unitTargetFinder.curTarget.position, 
            unitTargetFinder.targetRadius, unitTargetFinder.targetAngleDiff,
            m_myUnit, rotateCDTimer>0?0:engine.rotateSpeed);
    }

    #endregion

    // Update is called once per frame
    void Update()
    {
        // Runs only in battle, on the world map or in the main menu, and not while paused. Order
        // afterwards: death, teleport, cooldown countdown, strategy; a dead unit runs OnFree every
        // frame and never reaches the strategy.
        if (Common.pause || (!Common.isInBattle && !Common.isInWorldMap && !Common.isMainMenu))
        {
            return;
        }
        if (m_myUnit.isDie)
        {
            moveCtrl.OnFree(this);
            return;
        }
        if (_inTeleport)
        {
            return;
        }
        if (rotateCDTimer > 0)
        {
            rotateCDTimer -= Time.deltaTime;
            // Clamped at zero so a positive test reliably means a cooldown is active.
            if (rotateCDTimer < 0)
            {
                rotateCDTimer = 0;
            }
        }

        this.moveCtrl.OnUpdate(this);
    }

    #region 被动方法

    private void Move(MoveControl mode)
    {
        m_MoveMode = mode;
    }

    /// <summary>
    /// A positive z stores the whole destination; otherwise only z is copied, keeping the old x,y
    /// but switching the command to stop or shut down.
    /// </summary>
    private void MoveTo(Vector3 destPos)
    {
        if (destPos.z > 0)
        {
            this.moveToDestPos = destPos;
        }
        else
        {
            this.moveToDestPos.z = destPos.z;
        }
    }

    /// <summary>
    /// Positive z stores the direction; anything else only clears z, which turns facing off in the
    /// strategies.
    /// </summary>
    private void FaceTo(Vector3 dir)
    {
        if (dir.z > 0)
        {
            m_FaceToDir = dir;
        }
        else
        {
            m_FaceToDir.z = 0;
        }
    }

    private void AimTarget(Unit target)
    {
        this._aimTarget = target;
    }
    #endregion
    // 瞬移
    public void EndTeleport(Vector3 pos, Vector3 face)
    {
        // Needs moveCtrl, which Start creates.
        this.moveCtrl.OnEndTeleport(this, pos, face);
    }

    // 直接设置坐标
    public void Reset(Vector3 pos, Vector3 face)
    {
        // Works before Start: with no strategy yet it applies the same placement as the default
        // hook.
        if (moveCtrl == null)
        {
            _inTeleport = false;
            face.z = 0;
            this.m_myUnit.transform.up = face;
            this.m_myUnit.transform.position = pos;
        }
        else
        {
            this.moveCtrl.OnReset(this, pos, face);
        }
    }

    /// <summary>
    /// Stops unit movement until EndTeleport or Reset; MoveCtrlBlock also disables its RVO
    /// controller.
    /// </summary>
    public void StartTeleport()
    {
        this.moveCtrl.OnStartTeleport(this);
    }

    /// <summary>
    /// Only MoveCtrlBlock changes behaviour from this, switching its controller and its avoidance
    /// mode.
    /// </summary>
    public void BlockEnable(bool yes)
    {
        this.moveCtrl.OnBlockEnable(this, yes);
    }
}
