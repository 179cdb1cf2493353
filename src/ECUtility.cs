/*
 * Static helpers for character movement in Unity: angle and fixed-point conversions, hand-built
 * rotation matrices, packing of directions into 8- and 16-bit angles, and physics queries for
 * ground height, slope, surface material and blocked paths. The downward queries cast against the
 * layers in SupportPlaneRaycastMask. That mask starts at 0, which hits no layers, so it must be
 * set before those casts find anything. GetDestSpecJumpPos and GetDestPosHeightFromCurPos build on
 * these queries. The first steps a jump arc through time, checking the navigation grid through
 * CheckLinePointAvailable and colliders through casts. The second walks toward a target, sampling
 * support heights as it goes. Tuning values live in mutable public statics that every caller
 * shares.
 */
using UnityEngine;
using System;
using System.Text;


public class ECUtility
{
    /// <summary>
    /// Tolerance for float comparisons, one thousandth of a unit.
    /// </summary>
    public const float FloatError = 0.001f;
    /// <summary>
    /// Sentinel position with INVALID_POS on each axis. It is finite, so IsVectorInvalid does not
    /// flag it, and callers must compare against it directly.
    /// </summary>
    public static Vector3 INVALID_VECTOR3 = new Vector3(9000000.0f, 9000000.0f, 9000000.0f);

    public const float INVALID_POS = 9000000.0f;
    /// <summary>
    /// Codes GetSurfaceMaterial returns for a non-terrain hit, a miss or a point below zero
    /// (BUILDING_MATERIAL), and for a hit on layer 4 (WATER_MATERIAL).
    /// </summary>
    public const int BUILDING_MATERIAL = 999;
    public const int WATER_MATERIAL = 1000;
    
    /// <summary>
    /// Phase of the jump simulated in GetDestSpecJumpPos: rising toward the apex, then falling.
    /// </summary>
    private enum SpecJumpPhase
    {
        JP_UPWARD = 1,
        JP_DOWNWARD = 2,
    }

    //=================================================================
    // phy utility
    //=================================================================
    public static int SupportPlaneRaycastMask = 0;
    /// <summary>
    /// Layers 9 and 21. Used by the sphere casts of the jump and by the forward collider ray in
    /// CheckLinePointAvailableEx.
    /// </summary>
    public static int COLLIDER_LAYER_MASK = (1 << 9) | (1 << 21);

    public static float s_MoveRaiseHei = 1.5f;
    public static float s_MoveFreefallHei = 1.5f;
    public static float s_FlyGoundOff = 1f;
    public static float s_Gravity = -9.8f;
    public static float s_fFreeFallMaxSpeed = -20f;
    public static float s_fFreeFallDirRatio = 0.9f;
    public static float s_MoveMeetSlope = 1.5f;
    public static float s_UnreachableSlope = 10.0f;

    public static float s_GlideHorizontalSpeed = 10.0f;		//滑翔速度
    public static float s_GlideVerticalSpeed = -1.0f;
    public static float s_GlideLandHeight = 1.0f;
    public static float s_GlideLandLastTime = 2.0f;
    public static float s_GlideLandHorizontalSpeed = 5.0f;	//落地滑翔速度

    public static float s_fTraceForwardDist = 1.2f;			//射线追踪方向差值
    /// <summary>
    /// Added to the start height of the forward collider ray in CheckLinePointAvailableEx, so the
    /// ray starts above the feet.
    /// </summary>
    public static float s_fTraceUpOffset = 0.6f;			//射线追踪高度偏移
    /// <summary>
    /// Also the sphere radius in the jump's casts and, doubled, the distance kept back from a
    /// collider hit in CheckLinePointAvailableEx.
    /// </summary>
    public static float s_fPlayerMoveExt = 0.5f;			//玩家移动范围
    public static float s_fPlayerTurnSpeed = 1000.0f;		//玩家转向速度
    public static float s_fPlayerTurnSpeed_Fly = 600.0f;
    public static float s_fPlayerTurnSpeed_SpecJump = 180.0f;
    public static float s_fPlayerTurnSpeed_Glide = 90.0f;

    //=================================================================
    // utility
    //=================================================================
    public static float RAD2DEG(float fRad)
    {
        return 180.0f / Mathf.PI * fRad;
    }

    public static float DEG2RAD(float fDeg)
    {
        return Mathf.PI / 180.0f * fDeg;
    }

    public static void a_Clamp(ref float fVal, float fMin, float fMax)
    {
        if (fVal < fMin)
        {
            fVal = fMin;
        }
        else if (fVal > fMax)
        {
            fVal = fMax;
        }
    }

    //=================================================================
    // matrix
    //=================================================================
    public static void a_Translate(ref Matrix4x4 outMat, float x, float y, float z)
    {
        // Builds a pure translation with the offset in the bottom row (m30..m32), the row-vector
        // layout that the matrix products below compose left to right.
        outMat = Matrix4x4.identity;
        outMat.m30 = x;
        outMat.m31 = y;
        outMat.m32 = z;
    }
    

    /// <summary>
    /// Fills a rotation of fRad radians about v using the axis-angle formula. v must be unit
    /// length, since a longer axis scales the matrix. All 16 entries are written, so outMat needs
    /// no prior setup.
    /// </summary>
    public static void a_RotateAxis(ref Matrix4x4 outMat, Vector3 v, float fRad)
    {
        float c = Mathf.Cos(fRad);
        float s = Mathf.Sin(fRad);

        float c1 = 1.0f - c;

        outMat.m00 = v.x * v.x * c1 + c;
        outMat.m10 = v.x * v.y * c1 - v.z * s;
        outMat.m20 = v.x * v.z * c1 + v.y * s;
        outMat.m01 = v.y * v.x * c1 + v.z * s;
        outMat.m11 = v.y * v.y * c1 + c;
        outMat.m21 = v.y * v.z * c1 - v.x * s;
        outMat.m02 = v.z * v.x * c1 - v.y * s;
        outMat.m12 = v.z * v.y * c1 + v.x * s;
        outMat.m22 = v.z * v.z * c1 + c;

        outMat.m03 = outMat.m13 = outMat.m23 = 0;
        outMat.m30 = outMat.m31 = outMat.m32 = 0;
        outMat.m33 = 1;
    }

    public static void a_RotateAxisWithPos(ref Matrix4x4 outMat, Vector3 vecPos, Vector3 vecAxis, float vRad)
    {
        // Moves the pivot to the origin, rotates, then moves back. In the row-vector layout the
        // left factor applies first, so the order of these products matters.
        a_Translate(ref outMat, -vecPos.x, -vecPos.y, -vecPos.z);
        Matrix4x4 MatRotate = new Matrix4x4();
        a_RotateAxis(ref MatRotate, vecAxis, vRad);
        outMat = outMat * MatRotate;
        a_Translate(ref MatRotate, vecPos.x, vecPos.y, vecPos.z);
        outMat = outMat * MatRotate;
    }

    /// <summary>
    /// Rotates about an axis through the world origin; a_RotateAxisWithPos handles other pivots.
    /// </summary>
    public static void a_RotatePosAroundAxis(ref Vector3 outPos, Vector3 vInPos, Vector3 vAxis, float fRad)
    {
        Matrix4x4 MatRotateAxis = new Matrix4x4();
        a_RotateAxis(ref MatRotateAxis, vAxis, fRad);
        outPos = MatRotateAxis.MultiplyPoint(vInPos);
    }

    /// <summary>
    /// Angles are in radians. Every entry is written, including the zero translation.
    /// </summary>
    public static void a_MatrixRotationYawPitchRoll(ref Matrix4x4 outMat, float yaw, float pitch, float roll)
    {
        float sinYaw = Mathf.Sin(yaw); float cosYaw = Mathf.Cos(yaw);
        float sinPitch = Mathf.Sin(pitch); float cosPitch = Mathf.Cos(pitch);
        float sinRoll = Mathf.Sin(roll); float cosRoll = Mathf.Cos(roll);

        outMat.m00 = cosRoll * cosYaw + sinRoll * sinPitch * sinYaw;
        outMat.m01 = sinRoll * cosPitch;
        outMat.m02 = cosRoll * -sinYaw + sinRoll * sinPitch * cosYaw;
        outMat.m03 = 0;

        outMat.m10 = -sinRoll * cosYaw + cosRoll * sinPitch * sinYaw;
        outMat.m11 = cosRoll * cosPitch;
        outMat.m12 = sinRoll * sinYaw + cosRoll * sinPitch * cosYaw;
        outMat.m13 = 0;

        outMat.m20 = cosPitch * sinYaw;
        outMat.m21 = -sinPitch;
        outMat.m22 = cosPitch * cosYaw;
        outMat.m23 = 0;

        outMat.m30 = 0;
        outMat.m31 = 0;
        outMat.m32 = 0;
        outMat.m33 = 1;
    }

    //=================================================================
    // Dir && Position
    //=================================================================

    public static Vector3 DecompressDir(ushort dir0, ushort dir1)
    {
        // Both inputs span a full turn in 65536 steps. dir1 is the angle from +Y, and dir0 is the
        // angle in the XZ plane from +X toward +Z. For dir0 = 0 and dir1 = 16384 (90°) the result
        // is (1, 0, 0).
        float vscale = Mathf.PI / 180.0f * dir0 * (360.0f / 65536.0f);
        float hscale = Mathf.PI / 180.0f * dir1 * (360.0f / 65536.0f);
        Vector3 foward;
        float s = Mathf.Sin(hscale);		// sin phi
        foward.x = s * Mathf.Cos(vscale);	// sin phi cos theta
        foward.z = s * Mathf.Sin(vscale);	// sin phi sin theta
        foward.y = Mathf.Cos(hscale);		// cos phi

        return foward;
    }

    public static byte CompressDirH(float x, float z)
    {
        // A direction straight along z gets an exact code instead of going through Atan2.
        if (Mathf.Abs(x) < 1e-5f)
        {
            if (z > 0.0f)
                return 64;  // (1/4)*256
            else
                return 192;  // (3/4)*256
        }

        // 256 codes per turn, 1.40625° each, truncated toward zero. Negative angles wrap through
        // the unchecked byte cast: (1, -1) gives -45°, then -32, then 224.
        return (byte)(int)(Mathf.Atan2(z, x) * (180.0f / Mathf.PI) * (256.0f / 360.0f));
    }

    public static Vector3 DecompressDirH(byte byDir)
    {
        // Inverse of CompressDirH, giving a unit XZ vector; for example, 64 gives 90°, about (0,
        // 0, 1).
        float angle = byDir * (360.0f / 256.0f) * (Mathf.PI / 180.0f);
        return new Vector3(Mathf.Cos(angle), 0.0f, Mathf.Sin(angle));
    }

    public static ushort CompressDirH2(float x, float z)
    {
        if (Mathf.Abs(x) < 1e-5f)
        {
            if (z > 0.0f)
                return 16384; // (1/4)*65536
            else
                return 49152;  // (3/4)*65536
        }

        // Same scheme with 65536 codes per turn. The cast through short makes negative angles
        // wrap: -90° gives -16384, then 49152, matching the vertical case above.
        return (ushort)(short)(Mathf.Atan2(z, x) * (180.0f / Mathf.PI) * (65536.0f / 360.0f));
    }

    public static Vector3 DecompressDirH2(ushort nDir)
    {
        float angle = Mathf.PI / 180.0f * nDir * (360.0f / 65536.0f);
        Vector3 vDir;
        vDir.x = Mathf.Cos(angle);
        vDir.z = Mathf.Sin(angle);
        vDir.y = 0.0f;
        return vDir;
    }

    //=================================================================

    public static short FLOATTOFIX8(float x)
    {
        // 8.8 fixed point: scales by 256 and adds 0.5 before truncation, so 1.5 becomes 384 and
        // 0.003 becomes 1. Inputs must stay within about ±128 to fit a short.
        return (short)((x) * (1 << 8) + 0.5f);
    }

    public static float FIX8TOFLOAT(short x)
    {
        // Divides by 256, so 384 gives back 1.5.
        return ((float)(x) / (1 << 8));
    }

    public static Vector3 DistH(Vector3 vFrom, Vector3 vTo)
    {
        Vector3 vDistH = vTo - vFrom;
        // Dropping y keeps the offset on the horizontal plane.
        vDistH.y = 0;
        return vDistH;
    }

    public static Vector3 DirH(Vector3 vFrom, Vector3 vTo)
    {
        Vector3 vDir = vTo - vFrom;
        vDir.y = 0;
        // A zero horizontal offset normalizes to the zero vector, which the overload below
        // replaces with a default.
        return vDir.normalized;
    }

    public static Vector3 DirH(Vector3 vFrom, Vector3 vTo, Vector3 vDef)
    {
        Vector3 vDir = DirH(vFrom, vTo);
        return vDir == Vector3.zero ? vDef : vDir;
    }

    public static double GetTime()
    {
        // Seconds from the system millisecond tick counter, not game time, so it ignores
        // Time.timeScale.
        return Environment.TickCount / 1000.0;
    }

    /// <summary>
    /// Property view of the same static field, so setting either one changes every support-plane
    /// query.
    /// </summary>
    public static int supportplaneraycastmask
    {
        get { return SupportPlaneRaycastMask; }
        set { SupportPlaneRaycastMask = value; }
    }

    //=================================================================
    // physics functions
    //=================================================================
    public static float GetPreciseSupportHeiByPos(Vector3 curPos, float ext, float fAboveH1, float fAboveH2, float fAboveFinal)
    {
        // Probes support height from two starting heights above curPos and prefers the lower
        // probe, so a surface between the two starts is not taken as ground. fAboveFinal is a
        // last, higher retry used when both probes find nothing.
        float fCurHeight = curPos.y;
        Vector3 vTemp = curPos;
        vTemp.y = curPos.y + fAboveH1;
        float fHeightEx1 = GetSupportPlaneHeight(vTemp, ext);
        float fHeightExFinal = fHeightEx1;
        // The second probe runs only when it starts higher; otherwise the first result stands in
        // for it.
        if (fAboveH2 > fAboveH1)
        {
            vTemp.y = curPos.y + fAboveH2;
            fHeightExFinal = GetSupportPlaneHeight(vTemp, ext);
        }
        // GetSupportPlaneHeight reports 0 when nothing is found, so 0 or below means an empty
        // probe.
        if (fHeightExFinal <= 0)
        {
            // The final probe runs only from above both earlier starts; otherwise the empty result
            // is returned.
            if (fAboveFinal > fAboveH1 && fAboveFinal > fAboveH2)
            {
                vTemp.y = curPos.y + fAboveFinal;
                fCurHeight = GetSupportPlaneHeight(vTemp, ext);
            }
            else
            {
                fCurHeight = fHeightExFinal;
            }
        }
        else if (fHeightEx1 <= 0)
        {
            fCurHeight = fHeightExFinal;
        }
        else
        {
            // Both probes found ground, so the lower start wins. At y = 10 with ground at 10 and a
            // bridge at 12.5, the probe from 11.8 gives 10 and the probe from 13.8 gives 12.5; 10
            // is kept.
            fCurHeight = fHeightEx1;
        }
        return fCurHeight;
    }

    /// <summary>
    /// Steps a two-phase jump in fSplitTime increments and returns where it ends. Through the outs
    /// it reports the apex height, rise time and total time actually reached. fSplitTime must be
    /// positive for the loop to advance. Invalid times return vStart with the requested values
    /// unchanged.
    /// </summary>
    public static Vector3 GetDestSpecJumpPos(
            Vector3 vStart,
            Vector3 vSpeedH,
            float total_time,
            float upward_time,
            float up_height,
            float down_height,
            float fSplitTime,
            out float retUpHei,
            out float retUpTime,
            out float retTotalTime)
    {
        retUpHei = up_height;
        retUpTime = upward_time;
        retTotalTime = total_time;
        if (total_time <= 0 || upward_time < 0 || upward_time > total_time)
        {
            return vStart;
        }

        float fOriginHei = vStart.y;
        float upward_dest_y = up_height + fOriginHei;
        // The apex is capped at ECGameInst.MaxFlyHei, and the fall target is measured from the
        // capped apex.
        if (upward_dest_y > ECGameInst.MaxFlyHei)
        {
            upward_dest_y = ECGameInst.MaxFlyHei;
        }
        float downward_dest_y = upward_dest_y - down_height;
        float upward_acc = 0f;
        float downward_acc = 0f;
        float upward_strength = 0f;
        float upward_cur_time = upward_time;		//记录上升剩余的时间
        SpecJumpPhase jump_phase = SpecJumpPhase.JP_UPWARD;
        if (upward_cur_time > 0)
        {
            // Constant deceleration that reaches up_height exactly when the rise time ends, with
            // zero vertical speed. With up_height 4 and 1 s, acc is 8 and start speed is 8, so at
            // 0.5 s the height is 8·0.5 − 4·0.25 = 3.
            upward_acc = 2.0f * up_height / (upward_cur_time * upward_cur_time);
            upward_strength = 2.0f * up_height / upward_cur_time;
        }
        else
        {
            // With no rise time the jump starts falling from the apex height.
            jump_phase = SpecJumpPhase.JP_DOWNWARD;
        }
        float downward_cur_time = total_time - upward_cur_time;	//记录下降剩余的时间
        if (downward_cur_time > 0)
        {
            // Falls from rest through down_height in the remaining time; for example, 2 in 1 s
            // gives an acceleration of 4.
            downward_acc = 2.0f * (upward_dest_y - downward_dest_y) / (downward_cur_time * downward_cur_time);
        }

        Vector3 curPos = vStart;
        Vector3 vStop = curPos;
        float realtime = 0.0f;						//所有走过的时间
        float realuptime = 0.0f;					//上升部分走过的时间
        float fSplitTime2 = fSplitTime;
        // Horizontal travel per step; the simulation moves by this every iteration, whatever the
        // phase.
        Vector3 speedsplit = vSpeedH * fSplitTime2;
        Vector3 vFrom = vSpeedH;
        vFrom.y = 0;
        vFrom.Normalize();

        while (true)
        {
            Vector3 savecurpos = curPos;

            //处理上升与下降两个阶段的高度偏移
            curPos += speedsplit;
            // realtime counts the whole jump, while realuptime is the clock of the current phase
            // and is reset at the apex.
            realtime += fSplitTime2;
            realuptime += fSplitTime2;

            bool isOverflow = false;
            float flytime = realuptime;

            SpecJumpPhase curphase = jump_phase;
            if (jump_phase == SpecJumpPhase.JP_UPWARD)
            {
                float cur_height = upward_strength * realuptime - 0.5f * upward_acc * realuptime * realuptime + fOriginHei;
                // toofast turns true once speed minus acc·t reaches zero, which ends the rise
                // early.
                bool toofast = upward_strength <= upward_acc * realuptime;
                if (!toofast && cur_height <= upward_dest_y)
                {
                    curPos.y = cur_height;
                }

                // Reaching the rise time or the turning point snaps to the apex and starts the
                // fall clock.
                if (toofast || realuptime >= upward_cur_time)
                {
                    curPos.y = upward_dest_y;

                    jump_phase = SpecJumpPhase.JP_DOWNWARD;
                    realuptime = 0.0f;
                }
            }
            else if (jump_phase == SpecJumpPhase.JP_DOWNWARD)
            {
                float cur_height = upward_dest_y - 0.5f * downward_acc * realuptime * realuptime;
                // Once the fall passes its target, y stays at the last height and the check below
                // ends the loop.
                isOverflow = cur_height <= downward_dest_y;
                if (!isOverflow)
                {
                    curPos.y = cur_height;
                }
            }


            // Navigation-grid check of the step. A blocked step is undone and its time removed,
            // and the rise time is recorded if the jump was still rising.
            bool bCheckXZResult = CheckLinePointAvailable(true, savecurpos, curPos, ref vStop);
            if (!bCheckXZResult)
            {
                curPos = savecurpos;
                realtime -= fSplitTime2;
                if (curphase == SpecJumpPhase.JP_UPWARD)
                {
                    retUpTime = flytime;
                }
                break;
            }

            RaycastHit CollisionHit;
            Vector3 ray_move_dir = curPos - savecurpos;
            float fRayDistance = ray_move_dir.magnitude;
            ray_move_dir.Normalize();
            bool bSphereCollision = Physics.SphereCast(savecurpos, s_fPlayerMoveExt, ray_move_dir, out CollisionHit, fRayDistance, COLLIDER_LAYER_MASK);
            RaycastHit CollisionHit2;
            bool bCollision = Physics.Raycast(savecurpos, ray_move_dir, out CollisionHit2, fRayDistance, 1 << 8);
            // A layer-8 ray hit cancels the step's movement when it is the only hit or lies higher
            // than the sphere hit. Time still advances, so the phase clocks still end the loop.
            if (bCollision && (!bSphereCollision || CollisionHit2.point.y > CollisionHit.point.y))
            {
                //处理最小碰撞
                curPos = savecurpos;
            }
            else
            {
                if (bSphereCollision)
                {
                    // A hit below both positions is ground under the body, so the step is dropped;
                    // otherwise the body stops one radius short of the hit.
                    if (CollisionHit.point.y < savecurpos.y && CollisionHit.point.y < curPos.y)
                    {
                        curPos = savecurpos;
                    }
                    else
                    {
                        float fMoveOff = Math.Max(0, CollisionHit.distance - s_fPlayerMoveExt);
                        curPos = savecurpos + ray_move_dir * fMoveOff;
                    }

                    //超出必飞高度，处理射线矫正
                    if (jump_phase == SpecJumpPhase.JP_UPWARD)
                    {
                        // Hit while rising: the body climbs straight up toward the apex. A ceiling
                        // on the way lowers the apex and the reported height, and the fall begins
                        // from there.
                        if (upward_dest_y > curPos.y)
                        {
                            float fDownHei = upward_dest_y - curPos.y;
                            ray_move_dir.Set(0, 1, 0);
                            fRayDistance = fDownHei;
                            bSphereCollision = Physics.SphereCast(curPos, s_fPlayerMoveExt, ray_move_dir,
                                                                   out CollisionHit, fRayDistance, COLLIDER_LAYER_MASK);
                            if (bSphereCollision)
                            {
                                float fMoveOff = Math.Max(0, CollisionHit.distance - s_fPlayerMoveExt);
                                Vector3 vFixPos = curPos + ray_move_dir * fMoveOff;
                                if (vFixPos.y > curPos.y)
                                {
                                    curPos.y = vFixPos.y;
                                }
                                upward_dest_y = curPos.y;
                                retUpHei = upward_dest_y - fOriginHei;
                            }
                            else
                            {
                                curPos.y = upward_dest_y;
                            }

                            //重新设置计时
                            realtime += fSplitTime2;
                            realuptime += fSplitTime2;
                        }
                        else if (upward_dest_y < curPos.y)
                        {
                            curPos.y = upward_dest_y;
                        }

                        jump_phase = SpecJumpPhase.JP_DOWNWARD;
                        retUpTime = realuptime;
                        realuptime = 0;
                    }
                    else
                    {
                        // A collider hit while falling ends the jump at the stopped position.
                        break;
                    }
                }
            }

            // 判断是否下落结束
            if (jump_phase == SpecJumpPhase.JP_DOWNWARD && (isOverflow || realuptime >= downward_cur_time))
            {
                break;
            }
        }

        // Reported times are clipped to the requested ones, and the rise time to the total,
        // because the extra steps above can add time.
        retTotalTime = realtime;
        if (retTotalTime > total_time)
        {
            retTotalTime = total_time;
        }
        if (retUpTime > upward_time)
        {
            retUpTime = upward_time;
        }
        if (retUpTime > retTotalTime)
        {
            retUpTime = retTotalTime;
        }

        return curPos;
    }

    /// <summary>
    /// Follows the ground from vCurPos toward vDestPos in horizontal steps of at least 0.5. Each
    /// support probe starts from the height found at the previous step, so the height can climb or
    /// drop gradually. The endpoint result is raised to at least TerrainUtil's terrain height.
    /// </summary>
    public static float GetDestPosHeightFromCurPos(Vector3 vDestPos, Vector3 vCurPos, float fSplitDistH,
                                                     float ext = 0, float fAboveH1 = 1.8f, float fAboveH2 = 3.8f, float fAboveFinal = 50)
    {
        if (fSplitDistH < 0.5f)
        {
            fSplitDistH = 0.5f;
        }

        Vector3 vDestDir = vDestPos - vCurPos;
        vDestDir.y = 0;
        float fDist = vDestDir.magnitude;
        vDestDir.Normalize();
        // Interior steps only: distance 5 with step 1 gives 5 and probes at 1 to 4, then the
        // destination. A distance below one step probes just the destination, from vCurPos.y.
        int nloopnum = Mathf.FloorToInt(fDist / fSplitDistH);
        float destHeight = vCurPos.y;
        for (int i = 1; i < nloopnum; ++i)
        {
            Vector3 movevec = vCurPos + vDestDir * (fSplitDistH * i);
            movevec.y = destHeight;
            destHeight = GetPreciseSupportHeiByPos(movevec, ext, fAboveH1, fAboveH2, fAboveFinal);
        }
        Vector3 finalvec = vDestPos;
        finalvec.y = destHeight;
        destHeight = GetPreciseSupportHeiByPos(finalvec, ext, fAboveH1, fAboveH2, fAboveFinal);

        float fTerrainHeight = TerrainUtil.GetTerrainHeight(finalvec);
        destHeight = Math.Max(destHeight, fTerrainHeight);

        return destHeight;
    }

    /// <summary>
    /// Height of the first surface in SupportPlaneRaycastMask straight below vPos, or 0 on a miss.
    /// The cast reaches 50 below zero, and a point below zero returns 0 without casting.
    /// TerrainUtil's height is merged in on request, or when the cast found nothing above zero.
    /// </summary>
    public static float GetSupportPlaneHeight(Vector3 vPos, float fRadius = 0, bool bCheckTerrain = false)
    {
        if (vPos.y < 0)
        {
            return 0.0f;
        }

        RaycastHit CollisionHit;
        bool bCollision = false;

        if (fRadius != 0)
        {
            bCollision = Physics.SphereCast(vPos, fRadius, Vector3.down, out CollisionHit, vPos.y + 50.0f, SupportPlaneRaycastMask);
        }
        else
        {
            bCollision = Physics.Raycast(vPos, Vector3.down, out CollisionHit, vPos.y + 50.0f, SupportPlaneRaycastMask);
        }

        float fHeight = bCollision ? CollisionHit.point.y : 0;

        if (bCheckTerrain || fHeight <= 0.0f)
        {
            float fTerrainHeight = TerrainUtil.GetTerrainHeight(vPos);
            return Mathf.Max(fHeight, fTerrainHeight);
        }

        return bCollision ? CollisionHit.point.y : 0.0f;
    }
    /// <summary>
    /// Like GetSupportPlaneHeight, but always takes the higher of the hit and TerrainUtil's terrain
    /// height, and reports whether the hit collider was a TerrainCollider.
    /// </summary>
    public static float GetSupportPlaneHeightEx(Vector3 vPos, out bool bOnTerrain, float fRadius = 0)
    {
        bOnTerrain = false;
        if (vPos.y < 0)
        {
            return 0.0f;
        }

        RaycastHit CollisionHit;
        bool bCollision = false;
        if (fRadius != 0)
        {
            bCollision = Physics.SphereCast(vPos, fRadius, Vector3.down, out CollisionHit, vPos.y + 50.0f, SupportPlaneRaycastMask);
        }
        else
        {
            bCollision = Physics.Raycast(vPos, Vector3.down, out CollisionHit, vPos.y + 50.0f, SupportPlaneRaycastMask);
        }

        // On a miss the hit carries no collider, so bOnTerrain stays false.
        if (CollisionHit.collider is TerrainCollider)
        {
            bOnTerrain = true;
        }

        float fTerrainHeight = TerrainUtil.GetTerrainHeight(vPos);
        float fHeight = bCollision ? CollisionHit.point.y : 0;
        return Mathf.Max(fHeight, fTerrainHeight);
    }

    /// <summary>
    /// vNormal stays zero on a miss or for a point below zero, which callers can test for.
    /// </summary>
    public static void GetSupportPlaneNormal(Vector3 vPos, float fRadius, out Vector3 vNormal)
    {
        vNormal = Vector3.zero;
        if (vPos.y < 0)
        {
            return;
        }

        RaycastHit CollisionHit;
        bool bCollision = false;
        if (fRadius != 0)
        {
            bCollision = Physics.SphereCast(vPos, fRadius, Vector3.down, out CollisionHit, vPos.y + 50.0f, SupportPlaneRaycastMask);
        }
        else
        {
            bCollision = Physics.Raycast(vPos, Vector3.down, out CollisionHit, vPos.y + 50.0f, SupportPlaneRaycastMask);
        }

        if (bCollision)
        {
            vNormal = CollisionHit.normal;
        }

    }

    /// <summary>
    /// Aligns up and forward with the slope along vDir. The ground normal loses its component along
    /// the sideways axis, so only the pitch of the slope remains, and forward is perpendicular to
    /// it. On flat ground with vDir (0, 0, 1), right is (1, 0, 0) and the outputs are up and (0, 0,
    /// 1). vOutUp is not renormalized. vDir needs a horizontal part, and with no ground hit both
    /// outputs become zero.
    /// </summary>
    public static void GetSlopeGroundDirAndNormal(Vector3 vPos, Vector3 vDir, out Vector3 vOutUp, out Vector3 vOutDir)
    {
        vOutDir = Vector3.forward;
        vOutUp = Vector3.up;
        Vector3 vNormal;
        GetSupportPlaneNormal(vPos, 0.0f, out vNormal);

        Vector3 right = Vector3.Normalize(Vector3.Cross(Vector3.up, vDir));
        Vector3 groundNor = vNormal - Vector3.Dot(vNormal, right) * right;
        Vector3 groundDir = Vector3.Normalize(Vector3.Cross(right, groundNor));

        vOutUp = groundNor;
        vOutDir = groundDir;
    }

    /// <summary>
    /// Casts from a fixed height of 500 down 550 on the Terrain layer, ignoring vPos.y, so terrain
    /// above 500 is missed and a miss gives 0. This physics cast is separate from
    /// TerrainUtil.GetTerrainHeight.
    /// </summary>
    public static float GetTerrainHeight(Vector3 vPos, float fRadius = 0)
    {
        Vector3 vCheckPos = vPos;
        vCheckPos.y = 500.0f;

        RaycastHit CollisionHit;
        bool bCollision = false;
        if (fRadius != 0)
        {
            bCollision = Physics.SphereCast(vCheckPos, fRadius, Vector3.down, out CollisionHit, vCheckPos.y + 50.0f, LayerMask.GetMask("Terrain"));
        }
        else
        {
            bCollision = Physics.Raycast(vCheckPos, Vector3.down, out CollisionHit, vCheckPos.y + 50.0f, LayerMask.GetMask("Terrain"));
        }
        return bCollision ? CollisionHit.point.y : 0.0f;
    }

    /// <summary>
    /// Classifies the surface below vPos. Terrain gives TerrainUtil's material id, layer 4 gives
    /// WATER_MATERIAL with the water depth, and any other hit, a miss or a point below zero gives
    /// BUILDING_MATERIAL.
    /// </summary>
    public static int GetSurfaceMaterial(Vector3 vPos, float fRadius, out float fDepth)
    {
        fDepth = 0.0f;
        if (vPos.y < 0)
        {
            return BUILDING_MATERIAL;
        }

        bool bCollision = false;
        // Adds layer 4, so water surfaces are hit along with support planes.
        int iLayer = SupportPlaneRaycastMask + (1 << 4);

        // Starts 50 above the point, so surfaces a little above it are still found; the cast
        // length is taken from the raised height.
        vPos.y += 50.0f;
        RaycastHit CollisionHit;
        if (fRadius != 0)
        {
            bCollision = Physics.SphereCast(vPos, fRadius, Vector3.down, out CollisionHit, vPos.y + 50.0f, iLayer);
        }
        else
        {
            bCollision = Physics.Raycast(vPos, Vector3.down, out CollisionHit, vPos.y + 50.0f, iLayer);
        }

        if (bCollision)
        {
            if (CollisionHit.collider is TerrainCollider)
            {
                return TerrainUtil.GetTerrainMaterial(vPos.x, vPos.z);
            }
            else if (CollisionHit.collider.gameObject.layer == 4)
            {
                float fWaterHeight = CollisionHit.point.y;

                if (fRadius != 0)
                {
                    // A second cast against support planes finds the bed under the water, and the
                    // depth is the gap between the two hits, never negative.
                    bCollision = Physics.SphereCast(vPos, fRadius, Vector3.down, out CollisionHit, vPos.y + 50.0f, SupportPlaneRaycastMask);
                }
                else
                {
                    bCollision = Physics.Raycast(vPos, Vector3.down, out CollisionHit, vPos.y + 50.0f, SupportPlaneRaycastMask);
                }

                fDepth = fWaterHeight - CollisionHit.point.y;

                if (fDepth < 0.0f)
                {
                    fDepth = 0.0f;
                }
                return WATER_MATERIAL;
            }
            else
            {
                return BUILDING_MATERIAL;
            }
        }

        return BUILDING_MATERIAL;
    }

    /// <summary>
    /// True only when the first hit below vPos on the given layer belongs to a GameObject whose
    /// name begins with prefix, compared ordinally and so case-sensitively.
    /// </summary>
    public static bool CheckSupportPlaneType(Vector3 vPos, int layer, string prefix, float fRadius = 0)
    {
        if (vPos.y < 0)
        {
            return false;
        }

        bool bCollision = false;

        int layermask = 1 << layer;
        RaycastHit CollisionHit;
        if (fRadius != 0)
        {
            bCollision = Physics.SphereCast(vPos, fRadius, Vector3.down, out CollisionHit, vPos.y + 50.0f, layermask);
        }
        else
        {
            bCollision = Physics.Raycast(vPos, Vector3.down, out CollisionHit, vPos.y + 50.0f, layermask);
        }

        if (bCollision && CollisionHit.collider.gameObject.layer == layer && CollisionHit.collider.gameObject.name.StartsWith(prefix, StringComparison.Ordinal))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Walks the horizontal arc from vStart to vEnd around vAxis in steps of about one unit of arc
    /// length. At each step it asks AutoMove.exp_GetPixel_Block about the grid cells the step
    /// passes, and any false answer makes the arc unavailable. The end point itself is not sampled.
    /// </summary>
    public static bool CheckArcPointAvailable(bool bRealReachable, Vector3 vStart, Vector3 vEnd, Vector3 vAxis)
    {
        vStart.y = 0;
        vEnd.y = 0;
        vAxis.y = 0;
        float fRadius = (vStart - vAxis).magnitude;
        // An angle of 1/r radians is one unit of arc. Radius 5 and 90° give 1.571 rad, or 7.85
        // units, so 8 splits and samples 1 to 7 at Slerp fractions i/7.85.
        float fStep = 1.0f / fRadius;
        float fArcAngle = Vector3.Angle(vStart - vAxis, vEnd - vAxis) * Mathf.PI / 180.0f;
        float fSplitNum = Mathf.Ceil(fArcAngle / fStep);

        Vector3 vLastPos = vStart;
        Vector3 vDir1 = vStart - vAxis;
        Vector3 vDir2 = vEnd - vAxis;
        for (int i = 1; i < (int)fSplitNum; i++)
        {
            // Slerp between the two radius vectors keeps samples on the circle when vEnd lies at
            // the same radius as vStart.
            Vector3 vCurPos = Vector3.Slerp(vDir1, vDir2, i / (fRadius * fArcAngle));
            vCurPos += vAxis;
            // Cells are the integer parts of x and z; a step that stays inside its cell checks
            // only that cell.
            if ((int)vCurPos.x == (int)vLastPos.x && (int)vCurPos.z == (int)vLastPos.z)
            {

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vCurPos.x, vCurPos.z))
                {
                    return false;
                }
            }
            else if ((int)vCurPos.x == (int)vLastPos.x)
            {
                // Crossed a z boundary within the same column: both cells and their x neighbors on
                // each side are checked.
                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vCurPos.x, vCurPos.z))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vCurPos.x + 1.0f, vCurPos.z))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vCurPos.x - 1.0f, vCurPos.z))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vLastPos.x, vLastPos.z))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vLastPos.x + 1.0f, vLastPos.z))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vLastPos.x - 1.0f, vLastPos.z))
                {
                    return false;
                }
            }
            else if ((int)vCurPos.z == (int)vLastPos.z)
            {
                // Crossed an x boundary within the same row: the same pattern, with z neighbors.
                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vCurPos.x, vCurPos.z))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vCurPos.x, vCurPos.z + 1.0f))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vCurPos.x, vCurPos.z - 1.0f))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vLastPos.x, vLastPos.z))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vLastPos.x, vLastPos.z + 1.0f))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vLastPos.x, vLastPos.z - 1.0f))
                {
                    return false;
                }
            }
            else
            {
                // Diagonal step: all four cells around the shared corner are checked.
                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vCurPos.x, vCurPos.z))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vCurPos.x, vLastPos.z))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vLastPos.x, vCurPos.z))
                {
                    return false;
                }

                if (!AutoMove.exp_GetPixel_Block(bRealReachable, vLastPos.x, vLastPos.z))
                {
                    return false;
                }
            }

            vLastPos = vCurPos;
        }

        return true;
    }
    
    /// <summary>
    /// Tests the straight move against the navigation grid and, when bCheckCollider is set, against
    /// colliders. It returns 0 when clear, 1 when the grid stops it first and 2 when a collider
    /// does. stoppoint is written only for a nonzero result.
    /// </summary>
    public static int CheckLinePointAvailableEx(
        bool bRealReachable,
        Vector3 vStart,
        Vector3 vEnd,
        ref Vector3 stoppoint,
        bool bCheckCollider)
    {
        int ret = 0;
        bool bCheckTerrainResult = false;
        Vector3 vTerrainStop = Vector3.zero;
        // Only x and z of the grid stop are filled, so a grid stop point has y = 0.
        bCheckTerrainResult = !AutoMove.exp_CheckLinePointAvailable(bRealReachable, vStart.x, vStart.z,
                                                                    vEnd.x, vEnd.z, ref vTerrainStop.x, ref vTerrainStop.z);

        bool bCheckColliderResult = false;
        Vector3 vStopCollider = Vector3.zero;
        if (bCheckCollider)
        {
            Vector3 vBegin = vStart;
            RaycastHit CollisionHit;
            Vector3 ray_move_dir = vEnd - vBegin;
            float fRayDistance = ray_move_dir.magnitude;
            ray_move_dir.Normalize();

            bool bCollision = false;
            vBegin.y += s_fTraceUpOffset;
            bCollision = Physics.Raycast(vBegin, ray_move_dir, out CollisionHit, fRayDistance, COLLIDER_LAYER_MASK);

            if (bCollision)
            {
                bCheckColliderResult = true;
                // Stops two player radii before the hit, falling back to vStart when that point
                // lands behind the ray start.
                vStopCollider = CollisionHit.point - s_fPlayerMoveExt * 2.0f * ray_move_dir;
                if (Vector3.Dot(vStopCollider - vBegin, ray_move_dir) < 0)
                {
                    vStopCollider = vStart;
                }
            }
        }

        // When both block, the nearer stop by horizontal distance decides the result.
        if (bCheckTerrainResult && bCheckColliderResult)
        {
            float terrainDist = DistH(vStart, vTerrainStop).magnitude;
            float colliderDist = DistH(vStart, vStopCollider).magnitude;
            if (terrainDist < colliderDist)
            {
                ret = 1;
                stoppoint = vTerrainStop;
            }
            else
            {
                ret = 2;
                stoppoint = vStopCollider;
            }
        }
        else if (bCheckTerrainResult)
        {
            ret = 1;
            stoppoint = vTerrainStop;
        }
        else if (bCheckColliderResult)
        {
            ret = 2;
            stoppoint = vStopCollider;
        }

        return ret;
    }

    /// <summary>
    /// True when the grid allows the straight XZ move. The callee gets stoppoint's x and z by
    /// reference, and y is never touched.
    /// </summary>
    public static bool CheckLinePointAvailable(bool bRealReachable, Vector3 vStart, Vector3 vEnd, ref Vector3 stoppoint)
    {
        bool bTerrainLineUnavailable = !AutoMove.exp_CheckLinePointAvailable(bRealReachable, vStart.x, vStart.z, vEnd.x, vEnd.z,
                                                                              ref stoppoint.x, ref stoppoint.z);
        return !bTerrainLineUnavailable;
    }

    //=========================================================================
    //string
    //=========================================================================
    public static byte[] Utf8ToUnicode(string str)
    {
        // Encodes as UTF-16 little-endian bytes (Encoding.Unicode); UnicodeToUtf8 below decodes
        // that same form.
        return Encoding.Unicode.GetBytes(str);
    }

    public static string UnicodeToUtf8(byte[] bytes)
    {
        return Encoding.Unicode.GetString(bytes);
    }

    /// <summary>
    /// Round-trips through GB2312 bytes, so characters GB2312 cannot represent come back as the
    /// encoding's replacement. GetEncoding throws where the runtime has no GB2312 support.
    /// </summary>
    public static string Utf8ToGB2312(string str)
    {
        byte[] bytes = Encoding.GetEncoding("UTF-8").GetBytes(str);
        bytes = Encoding.Convert(Encoding.GetEncoding("UTF-8"), Encoding.GetEncoding("GB2312"), bytes);
        return Encoding.GetEncoding("GB2312").GetString(bytes);
    }

    public static string GB2312ToUtf8(string str)
    {
        Encoding utf8 = Encoding.GetEncoding("UTF-8");
        Encoding gb2312 = Encoding.GetEncoding("GB2312");
        byte[] bytes = gb2312.GetBytes(str);
        bytes = Encoding.Convert(gb2312, utf8, bytes);
        return utf8.GetString(bytes);
    }

    //=========================================================================
    // check invalid
    //=========================================================================
    public static bool IsVectorInvalid(float x, float y, float z)
    {
        // True for NaN or either infinity in any component; large finite values such as
        // INVALID_POS pass as valid.
        return (float.IsNaN(x) ||
                float.IsNaN(y) ||
                float.IsNaN(z) ||
                float.IsInfinity(x) ||
                float.IsInfinity(y) ||
                float.IsInfinity(z));
    }
    public static bool IsVectorInvalid(Vector3 v)
    {
        return IsVectorInvalid(v.x, v.y, v.z);
    }
}
