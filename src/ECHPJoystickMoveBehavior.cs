/*
 * Drives the host character's joystick-controlled movement each frame. It combines stick input
 * with the main camera's orientation to pick a direction, then moves along it according to the
 * current sub-type: default walking, normal or special jump, glide, start-fly/flying, or free
 * fall. SetData primes speed, jump parameters and the finish callback, resets the last-notified
 * position and pushes an initial move to the server. TickInternal then turns the transform,
 * derives the step length, sphere-casts and line-checks the step, resolves ground height, and
 * hands off to free fall or stops on blocking input. Each server push resets m_vLastNotifyPos,
 * which also feeds m_vDir, and every path through TickInternal returns false.
 */
using System;
using LANRAREL;
using UnityEngine;

public class ECHPJoystickMoveBehavior : ECHPBehavior
{
    /// <summary>
    /// Position at the last server push; SetData and every push reset it, and after each step
    /// m_vDir is the displacement from it.
    /// </summary>
    private Vector3 m_vLastNotifyPos;
    /// <summary>
    /// When true, the next sync check pushes regardless of the 0.5 push-timer threshold; every push
    /// clears it.
    /// </summary>
    private bool m_bSync;
    private bool _bLoginCam;
    private GameObject _joystick;
    /// <summary>
    /// Cached "Main Camera" object, looked up lazily by the camera property.
    /// </summary>
    private GameObject _camera;

    /// <summary>
    /// Private constructor; Create is the entry point and reuses a cached instance from
    /// ECBehaviorCache before constructing one.
    /// </summary>
    private ECHPJoystickMoveBehavior ()
    {
        m_Type = BehaviorType.HPJoystickMove;
    }

    private UIJoystick joystick
    {
        get
        {
            return UIJoystick.instance;
        }
    }

    private Camera camera
    {
        get
        {
            if (_camera == null)
            {
                // The lookup runs only while the cache is empty, or after the object is destroyed,
                // since Unity's null comparison treats destroyed objects as null.
                _camera = GameObject.Find("Main Camera");
            }
            return _camera ? _camera.GetComponent<Camera>() : null;
        }
    }

    public static ECHPJoystickMoveBehavior Create ()
    {
        // Reuses a pooled behavior of this type when the cache has one; otherwise a new one is
        // built.
        var hpjBehavior = (ECHPJoystickMoveBehavior)ECBehaviorCache.Instance.GetBehavior(BehaviorType.HPJoystickMove);
        if (hpjBehavior == null)
        {
            hpjBehavior = new ECHPJoystickMoveBehavior();
        }
        return hpjBehavior;
    }


    public override bool IsMovingHorizontal()
    {
        return true; // 用户连续操控
    }

    public void SetData(BehaviorSubType eSubType, float fJumpOrFreefallDur,
        FlyUpDown eFlyUpDown, float s,
        OnBehaviorFinsh onFinish, bool isSkillMove = false,
        float SpecJumpSpeedV = 0, float SpecJumpUpG = 0, float SpecJumpDownG = 0, float SpecJumpMaxTime = 0,
        float JumpVertSpeed = 0, int JumpCount = 0
        )
    {
        // Nothing is set up when there is no transform, so the previous data stays in effect.
        if (m_Trans == null) return;
        if (m_eSubType != eSubType) m_eSubType = eSubType;
        if (eSubType == BehaviorSubType.Glide)
        {
            m_fJumpOrFreefallDur = fJumpOrFreefallDur;
        } else {
            // A JumpCount that differs from the object's count marks a new jump and restarts the
            // elapsed time; e.g. JumpCount 2 against a current count of 1 gives 0 instead of the
            // passed duration, while Glide always keeps the passed duration.
            bool bNewJump = (m_ECObj.JumpCount != JumpCount);
            m_fJumpOrFreefallDur = bNewJump ? 0f : fJumpOrFreefallDur;
        }
        
        // Carrying the rush flag and switch time over lets TickInternal's glide branch continue
        // the rush or landing phase instead of restarting it.
        if (m_ECObj.LastGlide) // 上一个是glide状态
        {
            m_bGlideLastFrameRush = m_ECObj.GlideLastFrameRush;
            m_fGlideRushLandSwitchTime = m_ECObj.GlideLastRushLandSwitchTime;
            m_ECObj.RecoverGlideMoveState();
        }
        m_fSpecJumpSpeedV = SpecJumpSpeedV;
        m_fSpecJumpUpG = SpecJumpUpG;
        m_fSpecJumpDownG = SpecJumpDownG;
        m_fSpecJumpMaxTime = SpecJumpMaxTime;
        m_eFlyUpDown = eFlyUpDown;
        ChangeOnFinish(onFinish);
        m_fSpeed = s;
        // The sync origin and direction are reset to the current transform before the initial push
        // below.
        m_vLastNotifyPos = m_Trans.position;
        m_vDir = m_Trans.forward;
        CheckSubType();
        m_fJumpVertSpeed = JumpVertSpeed;
        m_iJumpCount = JumpCount;
        m_bIsSkillMove = isSkillMove;
        SyncPushMoveToServer(false);
        m_bSync = false;
    }

    protected override bool TickInternal(float dt)
    {
        // Nothing moves unless the base tick succeeds and a joystick instance exists.
        if (!base.TickInternal(dt)) return false;
        if (joystick == null) {
            return false;
        }
        Vector3 vOldPos = m_Trans.position;
        float fOldY = vOldPos.y;
        // Stick y drives the camera-forward axis and x the camera-right axis.
        Vector3 vInput = joystick.JoyStickValue;
        Camera objCam = camera;
        Vector3 vMovDir = objCam.transform.forward;
        // Outside flight, camera forward is flattened so looking up or down doesn't tilt walking;
        // in flight the pitch is kept, so pushing forward climbs or dives.
        if (m_eSubType != BehaviorSubType.StartFly && m_eSubType != BehaviorSubType.Flying)
        {
            // 摄像机前方在水平面水平投影
            vMovDir.y = 0;
            vMovDir.Normalize();
        }
        Vector3 vRight = objCam.transform.right;
        vRight.y = 0;
        vRight.Normalize(); // 右方在水平面水平投影
        Vector3 vDir;
        if (m_eSubType == BehaviorSubType.NormalJump) { // 方向保持起跳之时
            vDir = m_ECObj.transform.forward;
        } else {
            vDir = (vMovDir * vInput.y + vRight * vInput.x);
        }
        // With no stick input the vector stays zero after Normalize, so the snap-turn branch
        // leaves the facing unchanged.
        vDir.Normalize();
        
        if (m_eFlyUpDown != FlyUpDown.None)
        {
            if (m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.Flying)
            {
                // The flight up/down key adds a unit vertical to the normalized direction; e.g.
                // forward (0,0,1) plus up normalizes to (0,0.707,0.707), a 45 degree climb.
                Vector3 vFlyVert = m_eFlyUpDown == FlyUpDown.Up ? Vector3.up : Vector3.down;
                vDir += vFlyVert;
                vDir.Normalize();
            }
        }

        Vector3 vDir3 = vDir;
        // vDirH is the horizontal-only target direction used as the ground component of the
        // gravity branches.
        Vector3 vDirH = vDir3; // 目标方向
        if (vDirH.y != 0)
        {
            vDirH.y = 0;
            vDirH.Normalize();
        }
        // Called with the full direction before the turn branch, which then reads
        // m_fTotalTurnAngle, m_fTurnVel and m_fTotaltimeTurn.
        CheckSetTurnDir(vDir3);
        // 延迟转向,不能超额
        if (m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.Flying)
        {
            SetHostDirAndUp_FlyPush(vDir3, dt);
        }
        else
        {
        Vector3 vNewForward = vDirH;
            // Turns above 5 rotate about world up for at most the remaining turn time; e.g.
            // m_fTurnVel 360 with dt 0.1 and 0.05 s of turn time left rotates 18 degrees, while
            // smaller turns snap forward to vDirH.
            if (m_fTotalTurnAngle > 5f)
        {
            float fAngle = m_fTurnVel * Math.Min(m_fTotaltimeTurn, dt);
            m_Trans.Rotate(Vector3.up, fAngle, Space.World);
        }
        else
        {
            if (vNewForward.y != 0)
            {
                vNewForward.y = 0;
                vNewForward.Normalize();
            }
            if (vNewForward != Vector3.zero)
            {
                m_Trans.forward = vNewForward;
            }
        }
        // 判定提前结束时,继承最新朝向
        if (m_eSubType == BehaviorSubType.SpecJump || m_eSubType == BehaviorSubType.Glide) {
            vDir3 = m_Trans.forward;
            vDirH = vDir3;
            if (vDirH.y != 0) {
                vDirH.y = 0;
                vDirH.Normalize();
            }
        }
        }
        // Default and flight move dt*speed along vDir3; the gravity branches below replace
        // fMoveDist with the path length whose vertical part equals the frame's rise or drop.
        float fMoveDist = dt * m_fSpeed;
        float fMoveDistTrace = fMoveDist;
        float fMoveDistV = 0;
        bool bSpecJumpApplyGravity = (m_eSubType == BehaviorSubType.SpecJump);
        bool bNormalJumpApplyGravity = (m_eSubType == BehaviorSubType.NormalJump);
        bool bGlideApplyGravity = (m_eSubType == BehaviorSubType.Glide);
        bool bSpecJumpUpward = false;
        bool bGlideDone = false;
        if (bSpecJumpApplyGravity)
        {
            // Velocity is V0 + g*t; while rising, the frame's rise is the integral over [t-dt, t]:
            // dt*(V0 + 0.5*g*(2t-dt)). E.g. V0 10, g -20, t 0.2, dt 0.1 gives 0.1*(10-3) = 0.7.
            float fCurVelV = m_fSpecJumpSpeedV + m_fSpecJumpUpG * m_fJumpOrFreefallDur;
            bSpecJumpUpward = fCurVelV > 0;
            if (bSpecJumpUpward)
            {
                float fTrueDur = m_fJumpOrFreefallDur;
                fMoveDistV = dt * (m_fSpecJumpSpeedV + 0.5f * m_fSpecJumpUpG * (fTrueDur + fTrueDur - dt));
            }
            else
            {
                // After the apex the down-gravity starts from zero velocity, so the apex time
                // V0/-g is subtracted; e.g. V0 10, g -20 puts the apex at 0.5 s, so t 0.7 becomes
                // 0.2 s of falling. Near-zero up-gravity makes the apex time 0.
                float dur = (m_fSpecJumpUpG < -0.001) ? (m_fSpecJumpSpeedV / -m_fSpecJumpUpG) : 0;
                float fTrueDur = m_fJumpOrFreefallDur - dur;
                if (fTrueDur < 0) fTrueDur = 0;
                fCurVelV = m_fSpecJumpDownG * fTrueDur;
                fMoveDistV = dt * (0 + 0.5f * m_fSpecJumpDownG * (fTrueDur + fTrueDur - dt));
            }
            float fMoveSpeedH = m_fSpeed;
            // fMoveDist is the length along vDir3 whose vertical part equals fMoveDistV
            // (fMoveDistV / y); its horizontal leg is then capped at m_fSpeed*dt and the
            // hypotenuse recomputed.
            vDir3 = fMoveSpeedH * vDirH + fCurVelV * Vector3.up;
            vDir3.Normalize();
            fMoveDist = (vDir3.y == 0) ? fMoveDistV : (fMoveDistV / vDir3.y);
            // 测试 方向向量竖直方向与跳跃速度不致背离太厉害
            float fMoveDist2 = Mathf.Sqrt(fMoveDist * fMoveDist - fMoveDistV * fMoveDistV);
            if (dt > 0)
            {
                float fMoveSpeedHNow = fMoveDist2 / dt;
                if (fMoveSpeedHNow > fMoveSpeedH)
                {
                    fMoveDist2 = fMoveSpeedH * dt;
                    fMoveDist = Mathf.Sqrt(fMoveDist2 * fMoveDist2 + fMoveDistV * fMoveDistV);
                }
            }
            fMoveDistTrace = fMoveDist;
            // 跳跃太久
            if (m_fSpecJumpMaxTime > 0 && m_fJumpOrFreefallDur > m_fSpecJumpMaxTime)
            {
                m_ECObj.SetObjStopSpecJump(false);
                return false;
            }
        }
        else if (bNormalJumpApplyGravity)
        {
            // Same rise and fall integrals as the special jump, but with global gravity and
            // m_fJumpVertSpeed; the falling velocity is floored at s_fFreeFallMaxSpeed, after
            // which the drop per frame is constant.
            float fCurVelV = m_fJumpVertSpeed + ECUtility.s_Gravity * m_fJumpOrFreefallDur;
            bSpecJumpUpward = fCurVelV > 0;
            if (bSpecJumpUpward)
            {
                float fTrueDur = m_fJumpOrFreefallDur;
                fMoveDistV = dt * (m_fJumpVertSpeed + 0.5f * ECUtility.s_Gravity * (fTrueDur + fTrueDur - dt));
            }
            else
            {
                float dur = m_fJumpVertSpeed / -ECUtility.s_Gravity;
                float fTrueDur = m_fJumpOrFreefallDur - dur;
                if (fTrueDur < 0)
                {
                    fTrueDur = 0;
                }
                fCurVelV = ECUtility.s_Gravity * fTrueDur;
                fMoveDistV = dt * (0 + 0.5f * ECUtility.s_Gravity * (fTrueDur + fTrueDur - dt));
                if (fCurVelV < ECUtility.s_fFreeFallMaxSpeed)
                {
                    fCurVelV = ECUtility.s_fFreeFallMaxSpeed;
                    fMoveDistV = fCurVelV * dt;
                }
            }
            float fMoveSpeedH = m_fSpeed;
            // The horizontal direction comes from the stored jump direction, not from the stick.
            vDirH = m_ECObj.JumpDir;
            vDir3 = fMoveSpeedH * vDirH + fCurVelV * Vector3.up;
            vDir3.Normalize();
            fMoveDist = (vDir3.y == 0) ? fMoveDistV : (fMoveDistV / vDir3.y);
            // 测试
            float fMoveDist2 = Mathf.Sqrt(fMoveDist * fMoveDist - fMoveDistV * fMoveDistV);
            if (dt > 0)
            {
                float fMoveSpeedHNow = fMoveDist2 / dt;
                if (fMoveSpeedHNow > fMoveSpeedH)
                {
                    fMoveDist2 = fMoveSpeedH * dt;
                    fMoveDist = Mathf.Sqrt(fMoveDist2 * fMoveDist2 + fMoveDistV * fMoveDistV);
                }
            }
            fMoveDistTrace = fMoveDist; 
        }
        else if (bGlideApplyGravity)
        {
            bool bGlideLandBegin = false;
            // Glide操作相关
            float fGroundHei = ECUtility.GetSupportPlaneHeight(vOldPos, 0, false);
            bGlideLandBegin = (vOldPos.y - fGroundHei <= ECUtility.s_GlideLandHeight);
            if (!bGlideLandBegin) // 水平速度 垂直匀速下降
            {
                if (!m_bGlideLastFrameRush) // 如果不说连续的 刚开始记录 保存各种数据
                {
                    // The first rush frame records when the rush began and turns on radial blur;
                    // blur stays on until landing or an early exit turns it off.
                    m_fGlideRushLandSwitchTime = m_fJumpOrFreefallDur;
                    EnableRadialBlur(true);
                }
                float fDmpTime = m_fJumpOrFreefallDur - m_fGlideRushLandSwitchTime;
                // The rush descends at a constant glide vertical speed with the same path-length
                // conversion and horizontal cap as the jumps.
                fMoveDistV = dt * ECUtility.s_GlideVerticalSpeed;
                float fSpeedH = ECUtility.s_GlideHorizontalSpeed;
                float fSpeedV = ECUtility.s_GlideVerticalSpeed;
                vDir3 = fSpeedH * vDirH + fSpeedV * Vector3.up;
                vDir3.Normalize();
                fMoveDist = (vDir3.y == 0) ? fMoveDistV : (fMoveDistV / vDir3.y);
                float fMoveDist2 = Mathf.Sqrt(fMoveDist * fMoveDist - fMoveDistV * fMoveDistV);
                if (dt > 0)
                {
                    float fMoveSpeedHNow = fMoveDist2 / dt;
                    if (fMoveSpeedHNow > fSpeedH)
                    {
                        fMoveDist2 = fSpeedH * dt;
                        fMoveDist = Mathf.Sqrt(fMoveDist2 * fMoveDist2 + fMoveDistV * fMoveDistV);
                    }
                }
                fMoveDistTrace = fMoveDist;
                m_bGlideLastFrameRush = true;
            }
            else
            {
                if (m_bGlideLastFrameRush) // 如果不说连续的 刚开始记录 保存各种数据
                {
                    // Entering the landing phase records its start, which fDmpTime measures from,
                    // and turns the blur off.
                    m_fGlideRushLandSwitchTime = m_fJumpOrFreefallDur;
                    EnableRadialBlur(false);
                }
                float fDmpTime = m_fJumpOrFreefallDur - m_fGlideRushLandSwitchTime;
                float fOffsetHei = vOldPos.y - fGroundHei;
                float fReMainTime = ECUtility.s_GlideLandLastTime - fDmpTime; // 相对剩下时间 负数表示已完成
                if (fReMainTime > 0)
                {
                    // 竖直缓冲速度公式 v=k*t^2+b v可以直接积分  h=(1/3)k*t^3+b*t+h0
                    // 线性水平减速 水平速度公式v = m*t+n v可直接积分 d = (1/2)m*t^2 + n*t + d0
                    float k = fOffsetHei / ( fReMainTime * fReMainTime);
                    float b = -k * fReMainTime;
                    // Horizontal speed falls linearly from glide speed to land speed over
                    // s_GlideLandLastTime; fMoveDistH integrates it over the frame ending at
                    // fDmpTime.
                    float m = (ECUtility.s_GlideLandHorizontalSpeed - ECUtility.s_GlideHorizontalSpeed) / ECUtility.s_GlideLandLastTime;
                    fMoveDistV = b * dt + 0.5f * k * dt * dt;
                    float fMoveDistH = dt * (ECUtility.s_GlideHorizontalSpeed + 0.5f * m * (fDmpTime + fDmpTime - dt));
                    float fSpeedH = ECUtility.s_GlideHorizontalSpeed + m * fDmpTime;
                    float fSpeedV = b + k * dt; if (fSpeedV > 0) fSpeedV = 0;
                    vDirH = vDir3;
                    vDir3 = fSpeedH * vDirH + fSpeedV * Vector3.up;
                    vDir3.Normalize();
                    // The step length here is the hypotenuse of the integrated horizontal and
                    // vertical distances rather than the fMoveDistV / y conversion.
                    fMoveDist = Mathf.Sqrt(fMoveDistH * fMoveDistH + fMoveDistV * fMoveDistV);
                    fMoveDistTrace = fMoveDist;
                }
                else
                {
                    // Once the landing time is used up the glide ends without tracing forward.
                    bGlideDone = true;
                    fMoveDistTrace = 0;
                }
                m_bGlideLastFrameRush = false;
            }
            if (!bGlideDone)
            {
                // The glide also ends when the character is within 0.01 of the ground.
                bGlideDone = Mathf.Abs(vOldPos.y - fGroundHei) < 0.01f;
            }
        }
        else if (m_eSubType == BehaviorSubType.StartFly)
        {
            // Directions steeper than 45 degrees (y above 0.70710677) pass unchanged; flatter ones
            // become an equal mix of horizontal and up, a 45 degree climb.
            if (vDir3.y > 0.70710677f)
            {
            }
            else
            {
                float m = m_fSpeed;
                float n = m_fSpeed;
                vDir3 = n * vDirH + m * Vector3.up;
                vDir3.Normalize();
            }
        }
        else if (m_eSubType == BehaviorSubType.FreeFall)
        {
            // Free fall starts from rest: the integral of g*t over the frame, floored at the
            // maximum fall speed like the normal jump.
            fMoveDistV = 0.5f * ECUtility.s_Gravity * dt * (m_fJumpOrFreefallDur + m_fJumpOrFreefallDur - dt);
            float fFallSpeed = ECUtility.s_Gravity * m_fJumpOrFreefallDur;
            if (fFallSpeed < ECUtility.s_fFreeFallMaxSpeed)
            {
                fFallSpeed = ECUtility.s_fFreeFallMaxSpeed;
                fMoveDistV = fFallSpeed * dt;
            }
            float fMoveSpeedH = m_fSpeed;
            vDir3 = fMoveSpeedH * vDirH + fFallSpeed * Vector3.up;
            vDir3.Normalize();
            fMoveDist = (vDir3.y == 0) ? fMoveDistV : (fMoveDistV / vDir3.y);
            float fMoveDist2 = Mathf.Sqrt(fMoveDist * fMoveDist - fMoveDistV * fMoveDistV);
            if (dt > 0)
            {
                float fMoveSpeedHNow = fMoveDist2 / dt;
                if (fMoveSpeedHNow > fMoveSpeedH)
                {
                    fMoveDist2 = fMoveSpeedH * dt;
                    fMoveDist = Mathf.Sqrt(fMoveDist2 * fMoveDist2 + fMoveDistV * fMoveDistV);
                }
            }
            fMoveDistTrace = fMoveDist;
        }
        if (bGlideDone)
        {
            OnStopGlide(false);
        }
        // 尝试移动目标
        float fTraceDist = ECUtility.s_fTraceForwardDist;
        if (m_eSubType == BehaviorSubType.SpecJump ||
            m_eSubType == BehaviorSubType.FreeFall ||
            m_eSubType == BehaviorSubType.NormalJump ||
            m_eSubType == BehaviorSubType.Glide)
        { 
            fTraceDist = fMoveDist;
        }
        Vector3 vOrigin = m_Trans.position;
        vOrigin.y += ECUtility.s_fTraceUpOffset;
        bool bHoriMoveTest = false;
        // Non-default sub-types use reachability alone; default walking also needs the movable
        // test, and a false result later lets a failed second line check through.
        bool bReachable = AutoMove.exp_GetPixel_Reachable(vOrigin.x, vOrigin.z);
        if (m_eSubType != BehaviorSubType.Default)
        {
            bHoriMoveTest = bReachable;
        }
        else if (bReachable)
        {
            bHoriMoveTest = AutoMove.exp_GetPixel_Movable(vOrigin.x, vOrigin.z);
        }
        bool bExtIsWalkCol;
        bool bExtFallAttach;
        bool bExtJumpCol;
        bool bExtSyncPush;
        bool bExtSyncStop;
        RaycastHit hitFor;
        bool bHit;
        // 挪动之前先测试向前射线挡住没有
        bHit = Physics.SphereCast(vOrigin, ECUtility.s_fPlayerMoveExt, vDir3, out hitFor, fTraceDist, ECUtility.COLLIDER_LAYER_MASK);
        if (bHit)
        {
            // On a hit the position is pushed to the server if the push timer passed 0.5 or a push
            // is forced.
            if (ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync) 
            { 
                m_bSync = false;
                SyncPushMoveToServer(false); 
                m_vLastNotifyPos = m_Trans.position;
            }
            // A jump or glide that hits something snaps to the resolved height at the current
            // position and starts free fall instead of sliding.
            if (m_eSubType == BehaviorSubType.NormalJump || m_eSubType == BehaviorSubType.Glide)
            {
                float usHei;
                vOrigin.y = CheckSetPosHeight(true, m_Trans.position, out bExtFallAttach, !bSpecJumpUpward, out bExtJumpCol, out usHei, out bExtSyncPush, out bExtIsWalkCol, out bExtSyncStop, m_Trans.position.y, fMoveDistTrace, 1f, -1f);
                SetPos(vOrigin, usHei);
                m_ECObj.SetObjStartFreefall(usHei, true, false);
                EnableRadialBlur(false);
                return false;
            }
            // Other sub-types slide along the hit surface; if the clipped direction is still
            // blocked they stop, ending a special jump.
            ClipMoveDir(out vDir3, vDir3, hitFor.normal);
            bHit = Physics.SphereCast(vOrigin, ECUtility.s_fPlayerMoveExt, vDir3, out hitFor, fTraceDist, ECUtility.COLLIDER_LAYER_MASK);
            if (bHit) // 调整方向没成功
            {
                if (bSpecJumpApplyGravity) m_ECObj.SetObjStopSpecJump(false);
                return false;
            }
        }
        Vector3 vDist = m_Trans.position + fMoveDist * vDir3;
        bool bPosOk = false;
        Vector3 vOutPos = vDist;
        // Every sub-type needs the first line check; default walking also needs the second, unless
        // the horizontal test failed.
        bool bPosOK = ECUtility.CheckLinePointAvailable(true, m_Trans.position, vDist, ref vOutPos);
        if (m_eSubType != BehaviorSubType.Default)
        {
            bPosOk = bPosOK;
        }
        else
        {
            if (bPosOK)
            {
                bPosOk = ECUtility.CheckLinePointAvailable(false, m_Trans.position, vDist, ref vOutPos);
                if (!bPosOk && !bHoriMoveTest)
                {
                    bPosOk = true;
                }
            }
        }

        if (!bPosOk)
        {
            if (ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync) 
            {
                m_bSync = false;
                SyncPushMoveToServer(false);
                m_vLastNotifyPos = m_Trans.position;
            }
            if (m_eSubType == BehaviorSubType.FreeFall)
            {
                // A blocked free fall drops straight down by the frame's vertical distance instead
                // of stopping, and carries on to the height check.
                vDir3 = Vector3.down;
                fTraceDist = fMoveDist = -fMoveDistV;
                vDist = m_Trans.position + fMoveDist * vDir3;
            }
            else if (m_eSubType == BehaviorSubType.NormalJump || m_eSubType == BehaviorSubType.Glide)
            {
                vDist = m_Trans.position;
                float usHei;
                vDist.y = CheckSetPosHeight(true, m_Trans.position, out bExtFallAttach, !bSpecJumpUpward, out bExtJumpCol, out usHei, out bExtSyncPush, out bExtIsWalkCol, out bExtSyncStop, m_Trans.position.y, fMoveDistTrace, 1f, -1f);
                SetPos(vDist, usHei);
                m_ECObj.SetObjStartFreefall(usHei, true, false);
                EnableRadialBlur(false);
                return false;
            }
            else
            {
                if (bSpecJumpApplyGravity) m_ECObj.SetObjStopSpecJump(false);
                return false;
            }
        }
        
        // When a jump lands on higher ground at a slope steeper than the jump path but below
        // s_UnreachableSlope, the vertical part is scaled so the step rises onto it.
        if (m_eSubType == BehaviorSubType.NormalJump)
        {
            Vector3 vOutPos2 = vDist;
            Vector3 vOldPos2 = m_Trans.position;
            vOutPos2.y = Math.Max(vOldPos2.y + ECUtility.s_MoveRaiseHei, vDist.y + ECUtility.s_MoveRaiseHei);
            float fGroundHei = ECUtility.GetSupportPlaneHeight(vOutPos2, 0f, false);
            vOutPos2.y = fGroundHei;
            float fHeiDif = vOutPos2.y - m_Trans.position.y;
            float fHorMove = ECUnityHelper.GetMagnitudeH(vOutPos2 - m_Trans.position);
            float fSlope2 = fHeiDif / fHorMove;
            float fSlope1 = vDir3.y / ECUnityHelper.GetMagnitudeH(vDir3);
            if (fSlope2 < ECUtility.s_UnreachableSlope && fSlope2 > fSlope1)
            {
                // This equals fSlope2 / fSlope1; e.g. slopes 1.0 and 0.5 give 2, so the vertical
                // part is multiplied by 2.1 before renormalizing.
                float hSptDist = ECUnityHelper.GetMagnitudeH(vDir3) * fHeiDif / (vDir3.y * fHorMove);
                vDir3.y = vDir3.y * (hSptDist + 0.1f);
                vDir3.Normalize();
                vDist = m_Trans.position + fMoveDist * vDir3;
            }
        }
        
        float usH;
        // Final ground resolution for the target; its out flags decide free fall, stopping or
        // pushing below.
        vDist.y = CheckSetPosHeight(true, vDist, out bExtFallAttach, !bSpecJumpUpward, out bExtJumpCol, out usH, out bExtSyncPush, out bExtIsWalkCol, out bExtSyncStop, m_Trans.position.y, 0, 1f, -1f);
        if (bExtSyncStop)
        {
            if (m_eSubType == BehaviorSubType.Default) // 陡坡
            {
                // A default walk stopped by a steep slope pushes with the true flag and does not
                // move.
                if (IsMeetSteepSlope(m_Trans.position, vDist))
                {
                    if (ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync) 
                    {
                        m_bSync = false;
                        SyncPushMoveToServer(true); 
                        m_vLastNotifyPos = m_Trans.position;
                    }
                    return false;
                }
            }
        }
        SetPos(vDist, usH);
        // m_vDir holds the displacement since the last push, falling back to facing when the
        // character hasn't moved.
        m_vDir = m_Trans.position - m_vLastNotifyPos;
        if (m_vDir == Vector3.zero)
        {
            m_vDir = m_Trans.forward;
        }
        // Losing support starts free fall, and a jump collision stops the tick; neither pushes
        // here.
        if (bExtFallAttach)
        {
            m_ECObj.SetObjStartFreefall(usH, false, false);
            return false;
        }
        else if (bExtJumpCol)
        {
            return false;
        } 
        // Otherwise the height check, the push timer or a forced sync triggers a push and resets
        // the sync origin.
        if (bExtSyncPush || ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync) 
        {
            m_bSync = false;
            SyncPushMoveToServer(false); 
            m_vLastNotifyPos = m_Trans.position;
        }
        return false;
    }
}
