/// <summary>
/// Per-tick auto-move for the host character toward m_vDest. TickInternal returns true when the
/// behavior finishes and false while it keeps running, and each sub type (run, normal jump, special
/// jump, free fall, glide, fly) builds its own step direction and length.
/// </summary>
public class ECHPAutoMoveBehavior : ECHPBehavior
{
	public static bool CheckLocalCollider;

	private UnityEngine.Vector3 m_vDest;

	private float m_fTotalTimeH;

	private float m_fDist;

	private bool m_bSync;

	private bool m_bAutoGliding;

	private UnityEngine.Vector3 m_vAdjustDir;

	private UnityEngine.Vector3 m_vLastPos;

	/// <summary>
	/// Private so that instances come only from Create().
	/// </summary>
	private ECHPAutoMoveBehavior()
	{
		m_Type = BehaviorType.HPAutoMove;
		m_fTimePlayed = 0f;
	}

	public static ECHPAutoMoveBehavior Create()
	{
		return new ECHPAutoMoveBehavior();
	}

	public override bool IsMovingHorizontal()
	{
		if (m_eSubType == BehaviorSubType.NormalJump)
		{
			if (m_bAutoGliding)
			{
				return false;
			}
			return ECUnityHelper.GetMagnitudeH(m_ECObj.JumpDir) > 0f;
		}
		if (m_eSubType == BehaviorSubType.FreeFall && m_bAutoGliding)
		{
			return false;
		}
		return ECUnityHelper.GetMagnitudeH(m_vDir) > 0f || m_eSubType == BehaviorSubType.Glide;
	}

	/// <summary>
	/// A jump count that differs from the object's current one restarts the jump clock at zero, so
	/// a new jump never inherits the elapsed time of the previous one. Glide keeps the duration it
	/// is given.
	/// </summary>
	public void SetData(BehaviorSubType eSubType, float fJumpOrFreefallDur, FlyUpDown eFlyUpDown, UnityEngine.Vector3 vDest, float s, OnBehaviorFinsh onFinish, float SpecJumpSpeedV, float SpecJumpUpG, float SpecJumpDownG, float SpecJumpMaxTime, float JumpVertSpeed = 0f, int JumpCount = 0, bool bAutoGliding = false)
	{
		if (m_eSubType != eSubType)
		{
			m_eSubType = eSubType;
		}
		if (eSubType != BehaviorSubType.Glide)
		{
			bool flag = m_ECObj.JumpCount != JumpCount;
			m_fJumpOrFreefallDur = ((!flag) ? fJumpOrFreefallDur : 0f);
		}
		else
		{
			m_fJumpOrFreefallDur = fJumpOrFreefallDur;
		}
		m_fSpecJumpSpeedV = SpecJumpSpeedV;
		m_fSpecJumpUpG = SpecJumpUpG;
		m_fSpecJumpDownG = SpecJumpDownG;
		m_fSpecJumpMaxTime = SpecJumpMaxTime;
		m_eFlyUpDown = eFlyUpDown;
		ChangeOnFinish(onFinish);
		m_vDest = vDest;
		m_fSpeed = s;
		CheckSubType();
		UnityEngine.Vector3 vector = m_Trans.forward;
		if (vDest != m_Trans.position)
		{
			vector = vDest - m_Trans.position;
		}
		UnityEngine.Vector3 vector2 = vector;
		// Only the horizontal part of the offset counts toward the horizontal time estimate.
		if (vector2.y != 0f)
		{
			vector2.y = 0f;
			m_fTotalTimeH = vector2.magnitude;
			vector2.Normalize();
		}
		else
		{
			m_fTotalTimeH = vector2.magnitude;
		}
		// Time = horizontal distance / speed, for example 6 units at speed 3 gives 2. Speeds of
		// 0.1 or less fall back to 1 so the division can't blow up.
		m_fTotalTimeH = ((!((double)m_fSpeed > 0.1)) ? 1f : (m_fTotalTimeH / m_fSpeed));
		CheckSetTurnDir(vector2);
		// Only flying keeps a vertical component in the move direction. Ground and jump modes
		// travel flat.
		if (m_eSubType != BehaviorSubType.StartFly && m_eSubType != BehaviorSubType.Flying)
		{
			vector.y = 0f;
		}
		m_vDir = UnityEngine.Vector3.Normalize(vector);
		// Inside 0.2 units of horizontal distance, m_fDist is -1, so any step length of zero or
		// more passes the arrival test on the next tick.
		if ((double)ECUnityHelper.GetMagnitudeH(vDest - m_Trans.position) < 0.2)
		{
			m_fDist = -1f;
		}
		else
		{
			m_fDist = ECUnityHelper.GetMagnitudeH(vector);
		}
		m_fJumpVertSpeed = JumpVertSpeed;
		m_iJumpCount = JumpCount;
		m_bAutoGliding = bAutoGliding;
		m_vAdjustDir = UnityEngine.Vector3.zero;
		m_vLastPos = m_Trans.position;
		// The push is sent when the shared timer has run past half a second, or when a sync was
		// requested.
		if (ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync)
		{
			SyncPushMoveToServer(false);
		}
		m_bSync = false;
	}

	protected override bool TickInternal(float dt)
	{
		if (!base.TickInternal(dt))
		{
			return false;
		}
		UnityEngine.Vector3 position = m_Trans.position;
		float y = position.y;
		// While climbing or descending in flight, the direction is the unit vector toward the
		// target plus a unit up or down vector, renormalized. With the target level ahead this
		// gives a 45 degree climb.
		if (m_eFlyUpDown != FlyUpDown.None && (m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.Flying))
		{
			UnityEngine.Vector3 vector = (m_eFlyUpDown != FlyUpDown.Up) ? UnityEngine.Vector3.down : UnityEngine.Vector3.up;
			UnityEngine.Vector3 zero = UnityEngine.Vector3.zero;
			if (m_vDest != position)
			{
				zero = m_vDest - position;
				zero.Normalize();
			}
			zero += vector;
			zero.Normalize();
			m_vDir = zero;
			m_ECObj.SetObjAnimFlyUpDown(m_vDir.y, true);
		}
		float num = dt * m_fSpeed;
		float num2 = num;
		UnityEngine.Vector3 vDir = m_vDir;
		float num3 = 0f;
		bool flag = false;
		bool flag2 = false;
		bool flag3 = m_eSubType == BehaviorSubType.SpecJump;
		bool flag4 = m_eSubType == BehaviorSubType.NormalJump;
		bool flag5 = m_eSubType == BehaviorSubType.Glide;
		bool bDescent = false;
		if (flag3)
		{
			// Vertical speed is v0 + g*t. Despite its name, bDescent is true while this speed is
			// still positive, which is the rising phase.
			float num4 = m_fSpecJumpSpeedV + m_fSpecJumpUpG * m_fJumpOrFreefallDur;
			bDescent = (num4 > 0f);
			if (bDescent)
			{
				float num5 = m_fJumpOrFreefallDur;
				// Exact displacement over [t-dt, t]: dt*(v0 + g*(2t-dt)/2), the mean velocity
				// across the step.
				num3 = dt * (m_fSpecJumpSpeedV + 0.5f * m_fSpecJumpUpG * (num5 + num5 - dt));
			}
			else
			{
				// Apex time is v0/-g. After the apex, the fall uses the separate down gravity from
				// zero speed, so the two phases can have different strengths.
				float num6 = (m_fSpecJumpUpG >= -0.001) ? 0f : (m_fSpecJumpSpeedV / (0f - m_fSpecJumpUpG));
				float num7 = m_fJumpOrFreefallDur - num6;
				if (num7 < 0f)
				{
					num7 = 0f;
				}
				num4 = m_fSpecJumpDownG * num7;
				num3 = dt * (0f + 0.5f * m_fSpecJumpDownG * (num7 + num7 - dt));
			}
			float fSpecJumpSpeedH = m_fSpeed;
			UnityEngine.Vector3 forward = m_vDir;
			vDir = fSpecJumpSpeedH * forward + num4 * UnityEngine.Vector3.up;
			vDir.Normalize();
			// num is the path length along vDir that gives vertical drop num3. The Sqrt term is
			// the horizontal part of that length.
			num = ((vDir.y == 0f) ? num3 : (num3 / vDir.y));
			float num8 = UnityEngine.Mathf.Sqrt(num * num - num3 * num3);
			if (dt > 0f)
			{
				float num9 = num8 / dt;
				// Horizontal speed is capped at the run speed. Near the apex vDir.y is tiny, and
				// dividing by it would otherwise produce a huge stride.
				if (num9 > fSpecJumpSpeedH)
				{
					num8 = fSpecJumpSpeedH * dt;
					num = UnityEngine.Mathf.Sqrt(num8 * num8 + num3 * num3);
				}
			}
			num2 = num8;
			flag = (num2 >= m_fDist);
			// Past its maximum duration, a special jump ends regardless of distance.
			if (m_fSpecJumpMaxTime > 0f && m_fJumpOrFreefallDur > m_fSpecJumpMaxTime)
			{
				m_ECObj.SetObjStopSpecJump(false);
				return false;
			}
		}
		else if (m_eSubType == BehaviorSubType.NormalJump)
		{
			float num10 = m_fJumpVertSpeed + ECUtility.s_Gravity * m_fJumpOrFreefallDur;
			bDescent = (num10 > 0f);
			if (bDescent)
			{
				float num11 = m_fJumpOrFreefallDur;
				num3 = dt * (m_fJumpVertSpeed + 0.5f * ECUtility.s_Gravity * (num11 + num11 - dt));
			}
			else
			{
				float num12 = m_fJumpVertSpeed / (0f - ECUtility.s_Gravity);
				float num13 = m_fJumpOrFreefallDur - num12;
				if (num13 < 0f)
				{
					num13 = 0f;
				}
				num10 = ECUtility.s_Gravity * num13;
				num3 = dt * (0f + 0.5f * ECUtility.s_Gravity * (num13 + num13 - dt));
				// s_fFreeFallMaxSpeed is compared as a lower bound, so it is expected to be
				// negative, a terminal fall speed.
				if (num10 < ECUtility.s_fFreeFallMaxSpeed)
				{
					num10 = ECUtility.s_fFreeFallMaxSpeed;
					num3 = num10 * dt;
				}
			}
			float num14 = m_fSpeed;
			UnityEngine.Vector3 jumpDir = m_ECObj.JumpDir;
			vDir = num14 * jumpDir + num10 * UnityEngine.Vector3.up;
			vDir.Normalize();
			num = ((vDir.y == 0f) ? num3 : (num3 / vDir.y));
			float num15 = UnityEngine.Mathf.Sqrt(num * num - num3 * num3);
			if (dt > 0f)
			{
				float num16 = num15 / dt;
				if (num16 > num14)
				{
					num15 = num14 * dt;
					num = UnityEngine.Mathf.Sqrt(num15 * num15 + num3 * num3);
				}
			}
			// An auto-glide jump counts as reached once it starts descending, so the glide can
			// take over.
			if (m_bAutoGliding && !bDescent)
			{
				flag = true;
			}
		}
		else if (m_eSubType == BehaviorSubType.Glide)
		{
			bool flag6 = false;
			float num17 = ECUtility.GetSupportPlaneHeight(position);
			// Above s_GlideLandHeight over the support plane, the glide rushes at constant speeds.
			// Below it, a timed landing curve runs.
			flag6 = (position.y - num17 <= ECUtility.s_GlideLandHeight);
			if (!flag6)
			{
				if (!m_bGlideLastFrameRush)
				{
					// The switch time marks when the current phase began. Each phase measures its
					// own elapsed time from it.
					m_fGlideRushLandSwitchTime = m_fJumpOrFreefallDur;
					EnableRadialBlur(true);
				}
				float num18 = m_fJumpOrFreefallDur - m_fGlideRushLandSwitchTime;
				num3 = dt * ECUtility.s_GlideVerticalSpeed;
				float num19 = ECUtility.s_GlideHorizontalSpeed;
				float num20 = ECUtility.s_GlideVerticalSpeed;
				UnityEngine.Vector3 vector = m_vDir;
				vector.y = 0f;
				vector.Normalize();
				vDir = num19 * vector + num20 * UnityEngine.Vector3.up;
				vDir.Normalize();
				num = ((vDir.y == 0f) ? num3 : (num3 / vDir.y));
				float num21 = UnityEngine.Mathf.Sqrt(num * num - num3 * num3);
				if (dt > 0f)
				{
					float num22 = num21 / dt;
					if (num22 > num19)
					{
						num21 = num19 * dt;
						num = UnityEngine.Mathf.Sqrt(num21 * num21 + num3 * num3);
					}
				}
				num2 = num21;
				m_bGlideLastFrameRush = true;
			}
			else
			{
				if (m_bGlideLastFrameRush)
				{
					m_fGlideRushLandSwitchTime = m_fJumpOrFreefallDur;
					EnableRadialBlur(false);
				}
				float num23 = m_fJumpOrFreefallDur - m_fGlideRushLandSwitchTime;
				float num24 = position.y - num17;
				float num25 = ECUtility.s_GlideLandLastTime - num23;
				if (num25 > 0f)
				{
					// Constant acceleration a = h/T² with start speed -a*T brings the height to
					// zero exactly at the remaining time T. For h=2 and T=1, a=2 and the start
					// speed is -2.
					float num26 = num24 / (num25 * num25);
					float num27 = (0f - num26) * num25;
					float num28 = (ECUtility.s_GlideLandHorizontalSpeed - ECUtility.s_GlideHorizontalSpeed) / ECUtility.s_GlideLandLastTime;
					num3 = num27 * dt + 0.5f * num26 * dt * dt;
					num2 = dt * (ECUtility.s_GlideHorizontalSpeed + 0.5f * num28 * (num23 + num23 - dt));
					float num29 = ECUtility.s_GlideHorizontalSpeed + num28 * num23;
					float num30 = num27 + num26 * dt;
					// Upward velocity is clamped so the landing never lifts.
					if (num30 > 0f)
					{
						num30 = 0f;
					}
					UnityEngine.Vector3 forward2 = vDir;
					vDir = num29 * forward2 + num30 * UnityEngine.Vector3.up;
					vDir.Normalize();
					num = UnityEngine.Mathf.Sqrt(num2 * num2 + num3 * num3);
				}
				else
				{
					flag2 = true;
					num2 = 0f;
				}
				m_bGlideLastFrameRush = false;
			}
			if (!flag2)
			{
				// Within 0.1 of the support plane, the glide counts as landed.
				flag2 = (UnityEngine.Mathf.Abs(position.y - num17) < 0.1f);
			}
			flag = (num2 >= m_fDist);
		}
		else if (m_eSubType == BehaviorSubType.StartFly)
		{
			// 0.70710677 is sin 45°. Start-fly lifts at least 45°, and the horizontal progress
			// shrinks by the cosine between the climb and the target direction.
			if (vDir.y <= 0.70710677f)
			{
				float num31 = m_fSpeed;
				float fSpeed = m_fSpeed;
				UnityEngine.Vector3 vector2 = m_vDir;
				vector2.y = 0f;
				vector2.Normalize();
				vDir = fSpeed * vector2 + num31 * UnityEngine.Vector3.up;
				vDir.Normalize();
				float value = UnityEngine.Vector3.Dot(vDir, m_vDir);
				value = UnityEngine.Mathf.Clamp(value, -1f, 1f);
				num2 = num * value;
			}
			flag = (num2 >= m_fDist);
		}
		else if (m_eSubType == BehaviorSubType.FreeFall)
		{
			num3 = 0.5f * ECUtility.s_Gravity * dt * (m_fJumpOrFreefallDur + m_fJumpOrFreefallDur - dt);
			float num32 = ECUtility.s_Gravity * m_fJumpOrFreefallDur;
			if (num32 < ECUtility.s_fFreeFallMaxSpeed)
			{
				num32 = ECUtility.s_fFreeFallMaxSpeed;
				num3 = num32 * dt;
			}
			float num33 = m_fSpeed;
			UnityEngine.Vector3 forward3 = m_vDir;
			vDir = num33 * forward3 + num32 * UnityEngine.Vector3.up;
			vDir.Normalize();
			num = ((vDir.y == 0f) ? num3 : (num3 / vDir.y));
			float num34 = UnityEngine.Mathf.Sqrt(num * num - num3 * num3);
			if (dt > 0f)
			{
				float num35 = num34 / dt;
				if (num35 > num33)
				{
					num34 = num33 * dt;
					num = UnityEngine.Mathf.Sqrt(num34 * num34 + num3 * num3);
				}
			}
		}
		else
		{
			flag = (num2 >= m_fDist);
		}
		if (m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.Flying)
		{
			SetHostDirAndUp_FlyGlide(m_fTotalTimeH, vDir, dt);
		}
		if (flag || flag2)
		{
			if (flag2)
			{
				OnStopGlide(flag);
			}
			bool bMoved = false;
			if (ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync)
			{
				m_bSync = false;
				bMoved = true;
			}
			if (flag2 && !flag)
			{
				m_FinishState = BehaviorFinishState.TooCloseToDest;
			}
			// An auto-glide jump does not end the move here. Returning true lets the next stage
			// take over.
			if (m_bAutoGliding && m_iJumpCount > 0)
			{
				return true;
			}
			return OnMoveEnd(bMoved);
		}
		// If something else moved the host more than 0.1 since the last tick, everything is
		// recomputed from the new position, and this tick is skipped.
		if ((m_Trans.position - m_vLastPos).magnitude > 0.1)
		{
			SetData(m_eSubType, m_fJumpOrFreefallDur, m_eFlyUpDown, m_vDest, m_fSpeed, m_onFinish, m_fSpecJumpSpeedV, m_fSpecJumpUpG, m_fSpecJumpDownG, m_fSpecJumpMaxTime, m_fJumpVertSpeed, m_iJumpCount, m_bAutoGliding);
			return false;
		}
		UnityEngine.Vector3 vector3 = m_Trans.position;
		bool flag7 = false;
		bool flag8 = false;
		bool bFreefallStart = false;
		bool flag10 = false;
		bool flag11 = false;
		if (CheckLocalCollider)
		{
			float num36 = ECUtility.s_fTraceForwardDist;
			// Airborne modes sweep exactly this step's length. Ground modes look a fixed distance
			// ahead.
			if (m_eSubType == BehaviorSubType.SpecJump || m_eSubType == BehaviorSubType.FreeFall || m_eSubType == BehaviorSubType.NormalJump || m_eSubType == BehaviorSubType.Glide)
			{
				num36 = num;
			}
			vector3.y += ECUtility.s_fTraceUpOffset;
			UnityEngine.RaycastHit hitInfo;
			bool flag12 = UnityEngine.Physics.SphereCast(vector3, ECUtility.s_fPlayerMoveExt, vDir, out hitInfo, num36, ECUtility.COLLIDER_LAYER_MASK);
			if (flag12)
			{
				bool flag13 = false;
				if (flag3)
				{
					m_ECObj.SetObjStopSpecJump(false);
					flag13 = true;
				}
				if (m_eSubType == BehaviorSubType.NormalJump || m_eSubType == BehaviorSubType.Glide)
				{
					vector3 = m_Trans.position;
					vector3.y = CheckSetPosHeight(true, m_Trans.position, out bFreefallStart, !bDescent, out flag7, out y, out flag10, out flag, out flag11, m_Trans.position.y, num2, 1f, -1f);
					SetPos(vector3, y);
					m_ECObj.SetObjStartFreefall(y, true, false);
					EnableRadialBlur(false);
					flag13 = true;
				}
				else if (m_eSubType == BehaviorSubType.FreeFall)
				{
					vDir = UnityEngine.Vector3.down;
					num36 = (num = 0f - num3);
					flag13 = true;
				}
				else
				{
					if (m_vAdjustDir == UnityEngine.Vector3.zero)
					{
						// Double cross product projects vDir onto the hit surface plane, which
						// gives a slide direction along the wall. It is computed once per blocked
						// stretch and reset after each normal step.
						UnityEngine.Vector3 normal = hitInfo.normal;
						UnityEngine.Vector3 lhs = UnityEngine.Vector3.Cross(normal, vDir);
						m_vAdjustDir = UnityEngine.Vector3.Cross(lhs, normal);
						m_vAdjustDir.Normalize();
					}
					// If the slide direction points more than 90° away from the facing, sliding
					// would turn the host back, so the move stops instead.
					float num37 = UnityEngine.Vector3.Angle(m_Trans.forward, m_vAdjustDir);
					if ((double)num37 > 90.0 || (double)num37 < -90.0)
					{
						flag13 = true;
					}
					else
					{
						vector3 = m_Trans.position;
						vector3.y += 0.6f;
						flag12 = UnityEngine.Physics.SphereCast(vector3, ECUtility.s_fPlayerMoveExt, m_vAdjustDir, out hitInfo, num36, ECUtility.COLLIDER_LAYER_MASK);
						if (flag12)
						{
							flag13 = true;
						}
					}
				}
				if (flag13)
				{
					SyncPushMoveToServer(true);
					m_FinishState = BehaviorFinishState.Other;
					return true;
				}
				vector3 = m_Trans.position + num * m_vAdjustDir;
				flag8 = false;
				UnityEngine.Vector3 pos = vector3;
				flag11 = ECUtility.CheckLinePointAvailable(true, m_Trans.position, vector3, ref pos);
				// Sub type None also needs the second line check. Every other sub type accepts the
				// first check alone.
				if (m_eSubType != BehaviorSubType.None)
				{
					flag8 = flag11;
				}
				else if (flag11)
				{
					flag8 = ECUtility.CheckLinePointAvailable(false, m_Trans.position, vector3, ref pos);
				}
				if (!flag8)
				{
					SyncPushMoveToServer(true);
					m_FinishState = BehaviorFinishState.Other;
					return true;
				}
				// While sliding, passing m_fDist lets the height check report arrival.
				vector3.y = CheckSetPosHeight(true, vector3, out bFreefallStart, !bDescent, out flag7, out y, out flag10, out flag, out flag11, m_Trans.position.y, num2, m_fDist, -1f);
				if (flag11 && IsMeetSteepSlope(m_Trans.position, vector3))
				{
					SyncPushMoveToServer(true);
					m_FinishState = BehaviorFinishState.Other;
					return true;
				}
				SetPos(vector3, y);
				m_vLastPos = vector3;
				if (flag10 || ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync)
				{
					m_bSync = false;
					SyncPushMoveToServer(false);
				}
				if (bFreefallStart)
				{
					m_ECObj.SetObjStartFreefall(y, false, false);
				}
				return false;
			}
		}
		vector3 = m_Trans.position + num * vDir;
		UnityEngine.Vector3 pos2 = vector3;
		flag11 = ECUtility.CheckLinePointAvailable(true, m_Trans.position, vector3, ref pos2);
		if (m_eSubType != BehaviorSubType.None)
		{
			flag8 = flag11;
		}
		else if (flag11)
		{
			flag8 = ECUtility.CheckLinePointAvailable(false, m_Trans.position, vector3, ref pos2);
		}
		if (!flag8)
		{
			if (m_eSubType == BehaviorSubType.NormalJump || m_eSubType == BehaviorSubType.Glide)
			{
				vector3 = m_Trans.position;
				vector3.y = CheckSetPosHeight(true, m_Trans.position, out bFreefallStart, !bDescent, out flag7, out y, out flag10, out flag, out flag11, m_Trans.position.y, num2, 1f, -1f);
				SetPos(vector3, y);
				m_ECObj.SetObjStartFreefall(y, true, false);
				EnableRadialBlur(false);
			}
			else if (flag3)
			{
				m_ECObj.SetObjStopSpecJump(true);
			}
			SyncPushMoveToServer(true);
			m_FinishState = BehaviorFinishState.Other;
			return true;
		}
		if (flag5)
		{
			vector3.y = CheckSetPosHeight(false, vector3, out bFreefallStart, false, out flag7, out y, out flag10, out flag, out flag11, m_Trans.position.y, num2, m_fDist, 2.45f);
		}
		else
		{
			vector3.y = CheckSetPosHeight(true, vector3, out bFreefallStart, !bDescent, out flag7, out y, out flag10, out flag, out flag11, m_Trans.position.y, num2, m_fDist, 2.45f);
		}
		SetPos(vector3, y);
		m_vLastPos = vector3;
		if (bFreefallStart)
		{
			m_ECObj.SetObjStartFreefall(y, false, false);
			return false;
		}
		if (flag)
		{
			return true;
		}
		if (flag7)
		{
			return false;
		}
		if (flag10 || ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync)
		{
			m_bSync = false;
			SyncPushMoveToServer(false);
		}
		// Remaining distance shrinks only by horizontal progress, matching how m_fDist was
		// measured.
		m_fDist -= num2;
		m_vAdjustDir = UnityEngine.Vector3.zero;
		return false;
	}
}
