/*
 * Drives the locally controlled hero's movement each tick for walking, normal and scripted jumps,
 * free fall, gliding and flying, moving its transform and reporting position changes through
 * SyncPushMoveToServer. SetData or ChangeParam, both through InnerChangeParam, set the sub-type,
 * destination and speed, and derive from them the direction, remaining distance and travel time.
 * TickInternal then works out this tick's direction and step length for the sub-type and
 * sphere-casts along it. On a hit it slides or stops, and it checks the target with line and
 * pixel-map tests. It resolves the ground height with CheckSetPosHeight and places the hero with
 * SetPos. AdjustData recomputes direction and distance after a slide, and jump, fall and glide
 * endings are handed to the object through SetObjStartFreefall and SetObjStopSpecJump.
 */
using System;
using UnityEngine;

// herobehavior hp move,jump,fall,glide,fly
public class ECHPMoveBehavior : ECHPBehavior
{
	// 目的地坐标
	Vector3 m_vDest;

	// 移动总时间
	float m_fTotalTimeH;

	// 到目的地距离
	float m_fDist;

	/// <summary>
	/// When set, forces a sync in AdjustData or at the end of a tick, and is cleared after that
	/// sync.
	/// </summary>
	bool m_bSync;

	/// <summary>
	/// False for jumps, free fall, glide and a zero destination; m_vDest then only mirrors the
	/// start position, and AdjustData keeps the current forward direction with no remaining
	/// distance.
	/// </summary>
	bool m_bHasDestPos;

	// adjust dir
	Vector3 m_vAdjustDir;

	/// <summary>
	/// Private; instances come from Create.
	/// </summary>
	ECHPMoveBehavior()
	{
		m_Type = BehaviorType.HPMove;
	}

	/// <summary>
	/// Reuses a cached HPMove behavior when the cache returns one, otherwise allocates a new one.
	/// </summary>
	public static ECHPMoveBehavior Create()
	{
		ECHPMoveBehavior beh = (ECHPMoveBehavior)(ECBehaviorCache.Instance.GetBehavior(BehaviorType.HPMove));
		if (beh == null)
		{
			beh = new ECHPMoveBehavior();
		}

		return beh;
	}

	/// <summary>
	/// Reconfigures a running behavior: unlike SetData it keeps the scripted-jump parameters and
	/// adjust direction, does not sync, and keeps the current finish callback when onBehaviorFinish
	/// is null.
	/// </summary>
	public void ChangeParam(
		BehaviorSubType eSubType, // 移动类型
		float fJumpOrFreefallDur, // normaljump和freefall此参数非0，为起始时间
		FlyUpDown eFlyUpDown, // 上下飞不为0
		Vector3 vDest, // 目的地，如果和当前坐标同，下面的移动方向或沿当前朝向
		float speed, // 移动速度
		bool bSkillMove,
		bool bFreefallVertdown,
		float JumpVertSpeed,
		int JumpCount,
		OnBehaviorFinsh onBehaviorFinish
		)
	{
		InnerChangeParam(eSubType, fJumpOrFreefallDur, eFlyUpDown,
			vDest, speed, bSkillMove, bFreefallVertdown, JumpVertSpeed, JumpCount, 
			onBehaviorFinish);
	}

	/// <summary>
	/// Returns false and changes nothing when no transform is attached. It reads the current
	/// transform to derive m_vDir, m_fDist and m_fTotalTimeH, so the object must already be bound.
	/// </summary>
	protected bool InnerChangeParam(
		BehaviorSubType eSubType, // 移动类型
		float fJumpOrFreefallDur, // normaljump和freefall此参数非0，为起始时间
		FlyUpDown eFlyUpDown, // 上下飞不为0
		Vector3 vDest, // 目的地，如果和当前坐标同，下面的移动方向或沿当前朝向
		float speed, // 移动速度
		bool bSkillMove,
		bool bFreefallVertdown,
		float JumpVertSpeed,
		int JumpCount,
		OnBehaviorFinsh onBehaviorFinish
		)
	{
		if (m_Trans == null)
		{
			return false;
		}

		if (m_eSubType != eSubType)
		{
			m_eSubType = eSubType;
		}

		// A jump count that differs from the object's current count marks a new jump, so the
		// elapsed jump or fall time restarts at 0 instead of the passed start time.
		bool bChangeJumpDur = m_ECObj.JumpCount != JumpCount;

		m_fJumpOrFreefallDur = !bChangeJumpDur ? fJumpOrFreefallDur : 0.0f;

		m_eFlyUpDown = eFlyUpDown;
		m_vDest = vDest;
		m_fSpeed = speed;
		m_bIsSkillMove = bSkillMove;

		CheckSubType();

		// 目的地等同于当前坐标
		bool bSameAsCurPos = false;

		Vector3 vCurPos = m_Trans.position;

		// These sub-types never travel to a fixed point, and an all-zero vector counts as no
		// destination; either way the destination is replaced by the current position.
		if (m_eSubType == BehaviorSubType.SpecJump ||
			m_eSubType == BehaviorSubType.FreeFall ||
			m_eSubType == BehaviorSubType.NormalJump ||
			m_eSubType == BehaviorSubType.Glide ||
			m_vDest.x == 0 && m_vDest.y == 0 && m_vDest.z == 0)
		{
			m_vDest = vCurPos;
			m_bHasDestPos = false;

			bSameAsCurPos = true;
		}
		else
		{
			m_bHasDestPos = true;
		}

		// 方向
		Vector3 vDir = m_Trans.forward;

		// Glide uses a given destination only to aim its starting direction, then drops it like
		// the other sub-types without a destination; a zero destination keeps the current forward.
		if (m_eSubType == BehaviorSubType.Glide)
		{
			if (vDest.x != 0 || vDest.y != 0 || vDest.z != 0)
			{
				vDir = vDest - vCurPos;
			}

			m_vDest = vCurPos;
			m_bHasDestPos = false;

			bSameAsCurPos = true;
		}
		else
		{
			if (m_vDest != vCurPos)
			{
				vDir = m_vDest - vCurPos;
			}
			else
			{
				bSameAsCurPos = true;

				// A straight-down fall and a normal jump get a zero direction, so they have no
				// horizontal heading of their own; Vector3.Normalize keeps it zero.
				if (m_eSubType == BehaviorSubType.FreeFall && bFreefallVertdown ||
					m_eSubType == BehaviorSubType.NormalJump)
				{
					vDir = Vector3.zero;
				}
			}
		}

		Vector3 viDir = vDir;

		// m_fTotalTimeH first holds the horizontal distance; when the direction has a vertical
		// part, the flattened vector is also normalized before CheckSetTurnDir receives it.
		if (viDir.y != 0f)
		{
			// 时间投影到基准面的距离
			viDir.y = 0f;
			m_fTotalTimeH = viDir.magnitude;

			viDir.Normalize();
		}
		else
		{
			m_fTotalTimeH = viDir.magnitude;
		}

		// Turns that distance into travel time in seconds, with speeds at or below 0.1 giving 1
		// second. Example: direction (3, 4, 4) flattens to (3, 0, 4), a distance of 5, and at
		// speed 2.5 the time is 2.
		m_fTotalTimeH = m_fSpeed > 0.1 ? (m_fTotalTimeH / m_fSpeed) : 1;

		// 只用改变朝向，不进行移动
		CheckSetTurnDir(viDir);

		// Ground and jump sub-types move on the horizontal plane; only StartFly and Flying keep
		// the vertical part of the direction and distance.
		if (m_eSubType != BehaviorSubType.StartFly &&
			m_eSubType != BehaviorSubType.Flying)
		{
			vDir.y = 0f;
		}

		m_vDir = Vector3.Normalize(vDir);
		m_fDist = !bSameAsCurPos ? vDir.magnitude : 0.0f;

		// Vertical launch speed and jump count are kept only for NormalJump and are zeroed for
		// every other sub-type.
		if (m_eSubType == BehaviorSubType.NormalJump)
		{
			m_fJumpVertSpeed = JumpVertSpeed;
			m_iJumpCount = JumpCount;
		}
		else
		{
			m_fJumpVertSpeed = 0.0f;
			m_iJumpCount = 0;
		}

		// A null callback keeps the one already set.
		if (onBehaviorFinish != null)
		{
			ChangeOnFinish(onBehaviorFinish);
		}

		return true;
	}

	/// <summary>
	/// Full setup for a new movement. Unlike ChangeParam it always replaces the finish callback,
	/// even with null, stores the scripted-jump velocity, gravities and time limit, clears any
	/// slide direction and pushes a sync. Nothing is stored when no transform is attached.
	/// </summary>
	public void SetData(
		BehaviorSubType eSubType, // 移动类型
		float fJumpOrFreefallDur, // 如果nNormalJumpOrFreefall非0，fJumpOrFreefallDur即为此跳的起始时间
		FlyUpDown eFlyUpDown, // 上下飞不为0
		Vector3 vDest, // 目的地，如果和当前坐标同，下面的移动方向或沿当前朝向
		float speed, // 移动速度
		OnBehaviorFinsh onFinish,
		bool bSkillMove = false,
		float SpecJumpSpeedV = 0,
		float SpecJumpUpG = 0,
		float SpecJumpDownG = 0,
		float SpecJumpMaxTime = 0,
		bool bFreefallVertdown = true,
		float JumpVertSpeed = 0,
		int JumpCount = 0
		)
	{
		// 参数检验
		if (!InnerChangeParam(eSubType, fJumpOrFreefallDur, eFlyUpDown, vDest, speed,
			bSkillMove, bFreefallVertdown, JumpVertSpeed, JumpCount,
			null))
			return;

		ChangeOnFinish(onFinish);

		m_fSpecJumpSpeedV = SpecJumpSpeedV;
		m_fSpecJumpUpG = SpecJumpUpG;
		m_fSpecJumpDownG = SpecJumpDownG;
		m_fSpecJumpMaxTime = SpecJumpMaxTime;

		// A zero adjust direction means no slide direction has been computed; the obstacle branch
		// of TickInternal recomputes it only from zero.
		m_vAdjustDir = Vector3.zero;

		SyncPushMoveToServer(false);
		m_bSync = false;
	}

	/// <summary>
	/// Recomputes direction and remaining distance from the position reached after a slide or
	/// scripted-jump step. It aims at the stored destination when there is one, otherwise along the
	/// current forward with zero distance.
	/// </summary>
	void AdjustData()
	{
		bool bSameAsCurPos = false;

		Vector3 vCurPos = m_Trans.position;
		Vector3 vDir = m_Trans.forward;

		if (m_bHasDestPos && m_vDest != vCurPos)
		{
			vDir = m_vDest - vCurPos;
		}
		else
		{
			bSameAsCurPos = true;
		}

		if (m_eSubType != BehaviorSubType.StartFly &&
			m_eSubType != BehaviorSubType.Flying)
		{
			vDir.y = 0f;
		}

		m_vDir = Vector3.Normalize(vDir);
		m_fDist = !bSameAsCurPos ? vDir.magnitude : 0.0f;

		// Syncs once the shared push timer exceeds half a second or a sync was requested.
		if (ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync)
		{
			m_bSync = false;
			SyncPushMoveToServer(false);
		}
	}

	/// <summary>
	/// Advances the movement by dt seconds and returns true when it has ended (arrival, a blocking
	/// obstacle or a jump stop), false to keep ticking. The vertical formulas treat
	/// m_fJumpOrFreefallDur as the elapsed time at the end of this tick, and m_fDist shrinks by
	/// each step taken on the free path.
	/// </summary>
	protected override bool TickInternal(float dt)
	{
		if (!base.TickInternal(dt))
		{
			return false;
		}

		Vector3 vCurPos = m_Trans.position;
		float h1 = vCurPos.y;

		if (m_eFlyUpDown != FlyUpDown.None)
		{
			if (m_eSubType == BehaviorSubType.StartFly ||
				m_eSubType == BehaviorSubType.Flying)
			{
				// 改变朝向，之后按朝向飞行
				Vector3 vYDir = m_eFlyUpDown == FlyUpDown.Up ? Vector3.up : Vector3.down;
				Vector3 vvDir = Vector3.zero;

				if (m_vDest != vCurPos)
				{
					vvDir = m_vDest - vCurPos;
					vvDir.Normalize();
				}

				// Example: a level destination straight ahead, (1, 0, 0), plus Up (0, 1, 0)
				// normalizes to a 45 degree climb; with the destination equal to the current
				// position the hero flies straight up or down.
				vvDir += vYDir;
				vvDir.Normalize();

				m_vDir = vvDir;

				m_ECObj.SetObjAnimFlyUpDown(m_vDir.y, true);
			}
		}

		// 移动距离
		float fDist = dt * m_fSpeed;

		// 本Tick沿移动方向的距离
		float fMoveDist = fDist;

		Vector3 vvDir1 = m_vDir;

		// 本Tick竖直位移
		float fVertMove = 0.0f;

		// glide横向自动转向
		float fDeltaTurnAngle = 0.0f;

		if (m_eSubType == BehaviorSubType.Glide)
		{
			CheckSetTurnDir(m_vDir);

			if (m_fTotalTurnAngle > 0)
			{
				// Turns by the rate times the remaining turn time or dt, whichever is smaller, and
				// the glide then moves along the rotated forward.
				fDeltaTurnAngle = m_fTurnVel * Math.Min(m_fTotaltimeTurn, dt); // 本Tick，glide自动转向角度 
				m_Trans.Rotate(Vector3.up, fDeltaTurnAngle, Space.World);
			}

			vvDir1 = m_Trans.forward;
		}
		
		// 每帧移动量计算，因为有各种坡面，需要实时计算
		// 形式：距离=sqrt(sqr(移动距离)+sqr(垂直距离))
		bool bHorDistArrived = false;
		bool bFreefall = m_eSubType == BehaviorSubType.FreeFall;
		bool bSpecJump = m_eSubType == BehaviorSubType.SpecJump;
		bool bNormalJump = m_eSubType == BehaviorSubType.NormalJump;
		bool bGlide = m_eSubType == BehaviorSubType.Glide;

		bool bVertMove = false;
		float fVertSpeed = 0.0f;

		if (m_eSubType == BehaviorSubType.SpecJump)
		{
			// 调整高度方向
			fVertSpeed = m_fSpecJumpSpeedV + m_fSpecJumpUpG * m_fJumpOrFreefallDur;
			bVertMove = fVertSpeed > 0;

			if (bVertMove)
			{
				float fDur = m_fJumpOrFreefallDur;
				// Displacement between dur-dt and dur under constant acceleration, v0*dt +
				// 0.5*g*(dur² - (dur-dt)²). Example: v0 5, g -10, dur 0.2, dt 0.1: the speed of 3
				// is still rising, and the step is 0.1*(5 - 1.5) = 0.35.
				fVertMove = dt * (m_fSpecJumpSpeedV + 0.5f * m_fSpecJumpUpG * (fDur + fDur - dt));
			}
			else
			{
				// Apex time v0 / -g when the rising gravity is negative; the descent is timed from
				// there with the falling gravity. Example: v0 5, g -10 puts the apex at 0.5, so
				// dur 0.7 has fallen for 0.2.
				float fSlideY = m_fSpecJumpUpG < -0.001 ? (m_fSpecJumpSpeedV / -m_fSpecJumpUpG) : 0;
				float fFreeFallDur = (m_fJumpOrFreefallDur - fSlideY);

				if (fFreeFallDur < 0)
				{
					fFreeFallDur = 0;
				}

				fVertSpeed = m_fSpecJumpDownG * fFreeFallDur;
				fVertMove = dt * (0.5f * m_fSpecJumpDownG * (fFreeFallDur + fFreeFallDur - dt));
			}

			// 这样类平抛的公式：距离 = 初速度*时间 + 0.5*加速度*时间*时间，对时间求导
			float fHorSpeed = m_fSpeed;
			Vector3 vDir = m_vDir;

			Vector3 vh = fHorSpeed * vDir;
			Vector3 vv = fVertSpeed * Vector3.up;
			
			vvDir1 = vh + vv;
			vvDir1.Normalize();

			// Length along the combined direction whose vertical part equals this tick's rise or
			// drop; t is its horizontal part. If that implies moving faster than the horizontal
			// speed, the horizontal part is capped at speed*dt and the length rebuilt.
			fMoveDist = vvDir1.y == 0.0f ? fVertMove : (fVertMove / vvDir1.y);
			float t = Mathf.Sqrt(fMoveDist * fMoveDist - fVertMove * fVertMove);

			if (dt > 0)
			{
				float v2 = t / dt;
				if (v2 > fHorSpeed)
				{
					t = fHorSpeed * dt;
					fMoveDist = Mathf.Sqrt(t * t + fVertMove * fVertMove);
				}
			}

			fDist = fMoveDist;

			if (m_fSpecJumpMaxTime > 0)
			{
				if (m_fJumpOrFreefallDur > m_fSpecJumpMaxTime)
				{
					// Past the time limit the jump is stopped, and the behavior ends when there is
					// no destination or after 1.5 times the limit. Example: a limit of 1 with a
					// destination returns false at 1.2 and true at 1.6.
					bool bLimitArrived = !m_bHasDestPos || m_fJumpOrFreefallDur > m_fSpecJumpMaxTime * 1.5f;
					m_ECObj.SetObjStopSpecJump(bLimitArrived);

					return bLimitArrived;
				}
			}
		}
		else if (m_eSubType == BehaviorSubType.NormalJump)
		{
			// Same vertical model as the scripted jump, but with the shared gravity and the launch
			// speed stored by InnerChangeParam.
			fVertSpeed = m_fJumpVertSpeed + ECUtility.s_Gravity * m_fJumpOrFreefallDur;
			bVertMove = fVertSpeed > 0;

			if (bVertMove)
			{
				float fDur = m_fJumpOrFreefallDur;
				fVertMove = dt * (m_fJumpVertSpeed + 0.5f * ECUtility.s_Gravity * (fDur + fDur - dt));
			}
			else
			{
				float fSlideY = m_fJumpVertSpeed / -ECUtility.s_Gravity;
				float fFreeFallDur = (m_fJumpOrFreefallDur - fSlideY);

				if (fFreeFallDur < 0)
				{
					fFreeFallDur = 0;
				}

				fVertSpeed = ECUtility.s_Gravity * fFreeFallDur;
				fVertMove = dt * (0.5f * ECUtility.s_Gravity * (fFreeFallDur + fFreeFallDur - dt));

				// Falling speed is negative, so once it drops below s_fFreeFallMaxSpeed it is held
				// there and the step becomes that speed times dt.
				if (fVertSpeed < ECUtility.s_fFreeFallMaxSpeed)
				{
					fVertSpeed = ECUtility.s_fFreeFallMaxSpeed;
					fVertMove = fVertSpeed * dt;
				}
			}

			float fHorSpeed = m_fSpeed;
			// The horizontal heading comes from the object's jump direction rather than m_vDir.
			Vector3 vDir = m_ECObj.JumpDir;

			Vector3 vh = fHorSpeed * vDir;
			Vector3 vv = fVertSpeed * Vector3.up;
			
			vvDir1 = vh + vv;
			vvDir1.Normalize();

			fMoveDist = vvDir1.y == 0.0f ? fVertMove : (fVertMove / vvDir1.y);
			float t = Mathf.Sqrt(fMoveDist * fMoveDist - fVertMove * fVertMove);

			if (dt > 0)
			{
				float v2 = t / dt;
				if (v2 > fHorSpeed)
				{
					t = fHorSpeed * dt;
					fMoveDist = Mathf.Sqrt(t * t + fVertMove * fVertMove);
				}
			}

			fDist = fMoveDist;
		}
		else if (m_eSubType == BehaviorSubType.Glide)
		{
			bool bLand = false;
			h1 = ECUtility.GetSupportPlaneHeight(vCurPos, 0, false);
			// Height above the support plane picks the phase: above s_GlideLandHeight it is the
			// rush phase at fixed glide speeds, otherwise the landing phase.
			bLand = vCurPos.y - h1 <= ECUtility.s_GlideLandHeight;

			if (!bLand)
			{
				// Entering the rush phase records the switch time and turns radial blur on;
				// leaving it does the reverse.
				if (!m_bGlideLastFrameRush)
				{
					m_fGlideRushLandSwitchTime = m_fJumpOrFreefallDur;
					EnableRadialBlur(true);
				}

				fVertMove = dt * ECUtility.s_GlideVerticalSpeed;
				float fHorSpeed = ECUtility.s_GlideHorizontalSpeed;
				fVertSpeed = ECUtility.s_GlideVerticalSpeed;
				Vector3 vDir = vvDir1;

				vvDir1 = fHorSpeed * vDir + fVertSpeed * Vector3.up;
				vvDir1.Normalize();

				fMoveDist = vvDir1.y == 0.0f ? fVertMove : (fVertMove / vvDir1.y);
				float t = Mathf.Sqrt(fMoveDist * fMoveDist - fVertMove * fVertMove);

				if (dt > 0)
				{
					float v2 = t / dt;
					if (v2 > fHorSpeed)
					{
						t = fHorSpeed * dt;
						fMoveDist = Mathf.Sqrt(t * t + fVertMove * fVertMove);
					}
				}

				fDist = fMoveDist;

				m_bGlideLastFrameRush = true;
			}
			else
			{
				if (m_bGlideLastFrameRush)
				{
					m_fGlideRushLandSwitchTime = m_fJumpOrFreefallDur;
					EnableRadialBlur(false);
				}

				float slideTime = m_fJumpOrFreefallDur - m_fGlideRushLandSwitchTime;

				float deltah = vCurPos.y - h1;
				float dt2 = ECUtility.s_GlideLandLastTime - slideTime;

				if (dt2 > 0)
				{
					// dt2 is the landing time still left; the vertical step starts at -deltah/dt2
					// and accelerates by deltah/dt2², recomputed every tick from the current
					// height. Example: 2 above ground with 0.5 left gives a start speed of -4 and
					// an acceleration of 8.
					float fvv = deltah / (dt2 * dt2);
					float fv = -fvv * dt2;
					// Horizontal speed changes linearly from the glide speed to the landing speed
					// over s_GlideLandLastTime, and fHorMove integrates it over this tick.
					float fa = (ECUtility.s_GlideLandHorizontalSpeed - ECUtility.s_GlideHorizontalSpeed) / ECUtility.s_GlideLandLastTime;

					fVertMove = fv * dt + 0.5f * fvv * dt * dt;
					float fHorMove = dt * (ECUtility.s_GlideHorizontalSpeed + 0.5f * fa * (slideTime + slideTime - dt));

					float vx = ECUtility.s_GlideHorizontalSpeed + fa * slideTime;

					fVertSpeed = fv + fvv * dt;
					// The direction is never allowed to tilt upward while landing.
					if (fVertSpeed > 0)
					{
						fVertSpeed = 0;
					}

					Vector3 vDir = vvDir1;
					vvDir1 = vx * vDir + fVertSpeed * Vector3.up;
					vvDir1.Normalize();

					fMoveDist = Mathf.Sqrt(fHorMove * fHorMove + fVertMove * fVertMove);
					fDist = fMoveDist;
				}
				else
				{
					// 落地时间已过
					bHorDistArrived = true;
					fDist = 0;
				}

				m_bGlideLastFrameRush = false;
			}

			if (!bHorDistArrived)
			{
				// Coming within 0.01 of the ground also ends the glide.
				bHorDistArrived = Mathf.Abs(vCurPos.y - h1) < 0.01f;
			}
		}
		else if (m_eSubType == BehaviorSubType.StartFly)
		{
			// 朝向角达到了45度
			if (vvDir1.y > 0.70710677f)
			{
			}
			else
			{
				// Below 45 degrees of pitch the climb direction becomes equal parts horizontal
				// heading and up, and the step is scaled by its cosine to m_vDir.
				fVertSpeed = m_fSpeed;
				float fHorSpeed = m_fSpeed;
				Vector3 vDirHor = m_vDir;
				vDirHor.y = 0f;
				vDirHor.Normalize();	

				vvDir1 = fHorSpeed * vDirHor + fVertSpeed * Vector3.up;
				vvDir1.Normalize();

				float f = Mathf.Clamp(Vector3.Dot(vvDir1, m_vDir), -1f, 1f);
				fDist = fMoveDist * f;
			}

			// Ends once this step covers the remaining distance.
			bHorDistArrived = (fDist >= m_fDist);
		}
		else if (m_eSubType == BehaviorSubType.FreeFall)
		{
			// 调整高度方向
			fVertMove = 0.5f * ECUtility.s_Gravity * dt * (m_fJumpOrFreefallDur + m_fJumpOrFreefallDur - dt);

			fVertSpeed = ECUtility.s_Gravity * m_fJumpOrFreefallDur;
			if (fVertSpeed < ECUtility.s_fFreeFallMaxSpeed)
			{
				fVertSpeed = ECUtility.s_fFreeFallMaxSpeed;

				fVertMove = fVertSpeed * dt;
			}

			// 这样类平抛的公式：距离 = 初速度*时间 + 0.5*加速度*时间*时间，对时间求导
			float fHorSpeed = m_fSpeed;
			Vector3 vDir = m_vDir;

			Vector3 vh = fHorSpeed * vDir;
			Vector3 vv = fVertSpeed * Vector3.up;
			
			vvDir1 = vh + vv;
			vvDir1.Normalize();

			fMoveDist = vvDir1.y == 0.0f ? fVertMove : (fVertMove / vvDir1.y);
			float t = Mathf.Sqrt(fMoveDist * fMoveDist - fVertMove * fVertMove);

			if (dt > 0)
			{
				float v2 = t / dt;
				if (v2 > fHorSpeed)
				{
					t = fHorSpeed * dt;
					fMoveDist = Mathf.Sqrt(t * t + fVertMove * fVertMove);
				}
			}

			fDist = fMoveDist;
		}
		else
		{
			// Move and Flying end once this step covers the remaining distance m_fDist.
			bHorDistArrived = (fDist >= m_fDist);
		}

		if(m_eSubType == BehaviorSubType.StartFly ||
			m_eSubType == BehaviorSubType.Flying)
		{
			// Flying sub-types orient the host along the step direction, passing the horizontal
			// travel time.
			SetHostDirAndUp_FlyGlide(m_fTotalTimeH, vvDir1, dt);
		}

		if (bHorDistArrived)
		{
			return OnMoveEnd(true);
		}

		float fTraceForwardDist = ECUtility.s_fTraceForwardDist;

		// Jumps, falls and glide probe only as far as this tick's step; other sub-types use the
		// fixed s_fTraceForwardDist.
		if (m_eSubType == BehaviorSubType.SpecJump || 
			m_eSubType == BehaviorSubType.FreeFall ||
			m_eSubType == BehaviorSubType.NormalJump ||
			m_eSubType == BehaviorSubType.Glide)
		{
			fTraceForwardDist = fMoveDist;
		}

		Vector3 vTracePos = m_Trans.position;
		vTracePos.y += ECUtility.s_fTraceUpOffset;

		bool bReachabled = false;
		// Pixel-map walkability at the raised trace point: Move needs it both reachable and
		// movable, other sub-types only reachable.
		bool bAbleToPixelMove = AutoMove.exp_GetPixel_Reachable(vTracePos.x, vTracePos.z);
		
		if (m_eSubType != BehaviorSubType.Move)
		{
			bReachabled = bAbleToPixelMove;
		}
		else
		{
			if (bAbleToPixelMove)
			{
				bReachabled = AutoMove.exp_GetPixel_Movable(vTracePos.x, vTracePos.z);
			}
		}

		Vector3 vTraceStart = vTracePos;

		bool bRestBySize = false;
		bool bRestByX = false;
		bool bRestByLowStair = false;
		bool bRestByHigh = false;
		bool bRestByNosideHigh = false;
		bool bMoveStuffedPosition = false;
		bool bClimbUp = false;
		float deltaAngle = 0f;

		RaycastHit tempHit;
		// A sphere the size of the player's move extent, cast along this tick's direction, decides
		// whether the step hits collision.
		if (Physics.SphereCast(
				vTracePos,
				ECUtility.s_fPlayerMoveExt,
				vvDir1,
				out tempHit,
				fTraceForwardDist,
				ECUtility.COLLIDER_LAYER_MASK))
		{
			if (m_eSubType == BehaviorSubType.SpecJump)
			{
				Vector3 normal = tempHit.normal;

				// 上移高度跳到不能上升为止
				if (bVertMove)
				{
					// 计算上升位置
					vTracePos = m_Trans.position;
					vTracePos.y = vTracePos.y + 0.6f;

					// Clips the step direction against the hit normal to slide along the surface.
					// If the slide is blocked too, the hero tries straight up for this tick's
					// rise, and the jump stops if that is blocked as well.
					ECHPBehavior.ClipMoveDir(out m_vAdjustDir, vvDir1, normal);

					if (Physics.SphereCast(
						vTracePos,
						ECUtility.s_fPlayerMoveExt,
						m_vAdjustDir,
						out tempHit,
						fTraceForwardDist,
						ECUtility.COLLIDER_LAYER_MASK))
					{
						m_vAdjustDir = Vector3.up;
						fMoveDist = fTraceForwardDist = fVertSpeed * dt;

						if (Physics.SphereCast(
							vTracePos,
							ECUtility.s_fPlayerMoveExt,
							m_vAdjustDir,
							out tempHit,
							fTraceForwardDist,
							ECUtility.COLLIDER_LAYER_MASK))
						{
							SyncPushMoveToServer(true);
							m_ECObj.SetObjStopSpecJump(true);
							return true;
						}
					}
				}
				else
				{
					ECHPBehavior.ClipMoveDir(out m_vAdjustDir, vvDir1, normal);

					// A slide turning more than 90 degrees away from the facing would push the
					// hero backward, so the jump stops instead.
					deltaAngle = Vector3.Angle(m_Trans.forward, m_vAdjustDir);
					if (deltaAngle > 90 || deltaAngle < -90)
					{
						SyncPushMoveToServer(true);
						m_ECObj.SetObjStopSpecJump(true);
						return true;
					}

					// 计算上升位置
					vTracePos = m_Trans.position;
					vTracePos.y = vTracePos.y + 0.6f;

					if (Physics.SphereCast(
						vTracePos,
						ECUtility.s_fPlayerMoveExt,
						m_vAdjustDir,
						out tempHit,
						fTraceForwardDist,
						ECUtility.COLLIDER_LAYER_MASK))
					{
						SyncPushMoveToServer(true);
						m_ECObj.SetObjStopSpecJump(true);
						return true;
					}
				}

				// Steps along the slide direction, then applies the same line and pixel checks,
				// ground height and free-fall hand-off as the free path; AdjustData retargets from
				// the new position.
				vTraceStart = m_Trans.position + fMoveDist * m_vAdjustDir;
				bRestBySize = false;
				vTracePos = vTraceStart;

				bRestByX = ECUtility.CheckLinePointAvailable(true, m_Trans.position, vTraceStart, ref vTracePos);

				if (m_eSubType != BehaviorSubType.Move)
				{
					bRestBySize = bRestByX;
				}
				else
				{
					if (bRestByX)
					{
						bRestBySize = ECUtility.CheckLinePointAvailable(false, m_Trans.position, vTraceStart, ref vTracePos);

						if (!bRestBySize && !bReachabled)
						{
							bRestBySize = true;
						}
					}
				}

				if (!bRestBySize)
				{
					SyncPushMoveToServer(true);
					m_ECObj.SetObjStopSpecJump(true);
					return true;
				}

				vTraceStart.y = CheckSetPosHeight(true, vTraceStart, out bRestByHigh, !bVertMove, out bRestByNosideHigh, out h1, out bRestByLowStair, out bHorDistArrived, out bClimbUp, m_Trans.position.y, fDist, m_fDist, -1f);

				SetPos(vTraceStart, h1);

				AdjustData();

				if (bRestByHigh)
				{
					m_ECObj.SetObjStartFreefall(h1, false, false);
				}

				return false;
			}
			else if (m_eSubType == BehaviorSubType.NormalJump || m_eSubType == BehaviorSubType.Glide)
			{
				// A jump or glide that hits something does not move horizontally this tick: its
				// height is resolved in place, the object switches to free fall and radial blur is
				// turned off.
				vTraceStart.y = CheckSetPosHeight(true, m_Trans.position, out bRestByHigh, !bVertMove, out bRestByNosideHigh, out h1, out bRestByLowStair, out bHorDistArrived, out bClimbUp, m_Trans.position.y, fDist, m_fDist, -1f);
				SetPos(vTraceStart, h1);

				// 可能调整到上升
				m_ECObj.SetObjStartFreefall(h1, true, false);
				EnableRadialBlur(false);
				return false;
			}
			else if (m_eSubType == BehaviorSubType.FreeFall)
			{
				// A falling hero that hits something drops straight down by this tick's fall
				// (fVertMove is negative) and continues through the free-path checks below.
				vvDir1 = Vector3.down;
				fTraceForwardDist = fMoveDist = -fVertMove;
				bMoveStuffedPosition = true;
			}
			else
			{
				// Projects the move direction onto the hit surface: the first cross product lies
				// in the surface across the motion, and the second gives the in-surface part of
				// the motion. It is kept across ticks that take this branch, since only the free
				// path clears it.
				if (m_vAdjustDir == Vector3.zero)
				{
					Vector3 normal = tempHit.normal;
					Vector3 hitOnMoveBottom = Vector3.Cross(normal, vvDir1);
					m_vAdjustDir = Vector3.Cross(hitOnMoveBottom, normal);
					m_vAdjustDir.Normalize();
				}

				deltaAngle = Vector3.Angle(m_Trans.forward, m_vAdjustDir);
				if (deltaAngle > 90 || deltaAngle < -90)
				{
					SyncPushMoveToServer(true);
					return true;
				}

				// 计算上升位置
				vTracePos = m_Trans.position;
				vTracePos.y = vTracePos.y + 0.6f;

				if (Physics.SphereCast(
					vTracePos,
					ECUtility.s_fPlayerMoveExt,
					m_vAdjustDir,
					out tempHit,
					fTraceForwardDist,
					ECUtility.COLLIDER_LAYER_MASK))
				{
					SyncPushMoveToServer(true);
					return true;
				}

				vTraceStart = m_Trans.position + fMoveDist * m_vAdjustDir;
				bRestBySize = false;
				vTracePos = vTraceStart;

				bRestByX = ECUtility.CheckLinePointAvailable(true, m_Trans.position, vTraceStart, ref vTracePos);

				if (m_eSubType != BehaviorSubType.Move)
				{
					bRestBySize = bRestByX;
				}
				else
				{
					if (bRestByX)
					{
						bRestBySize = ECUtility.CheckLinePointAvailable(false, m_Trans.position, vTraceStart, ref vTracePos);
						if (!bRestBySize && !bReachabled)
						{
							bRestBySize = true;
						}
					}
				}

				if (!bRestBySize)
				{
					SyncPushMoveToServer(true);
					return true;
				}

				vTraceStart.y = CheckSetPosHeight(true, vTraceStart, out bRestByHigh, !bVertMove, out bRestByNosideHigh, out h1, out bRestByLowStair, out bHorDistArrived, out bClimbUp, m_Trans.position.y, fDist, m_fDist, -1f);

				// Climbing onto a steep slope ends the move.
				if (bClimbUp && IsMeetSteepSlope(m_Trans.position, vTraceStart))
				{
					SyncPushMoveToServer(true);
					return true;
				}

				SetPos(vTraceStart, h1);

				AdjustData();

				if (bRestByHigh)
				{
					m_ECObj.SetObjStartFreefall(h1, false, false);
				}

				return false;
			}
		}

		// 能否移动的判定
		vTraceStart = m_Trans.position + fMoveDist * vvDir1;
		// Free path: the target is this tick's step along the step direction. Move also runs the
		// second line check, whose failure is ignored when the pixel map did not mark the trace
		// point reachable and movable.
		bRestBySize = false;
		vTracePos = vTraceStart;
		bRestByX = ECUtility.CheckLinePointAvailable(true, m_Trans.position, vTraceStart, ref vTracePos);

		if (m_eSubType != BehaviorSubType.Move)
		{
			bRestBySize = bRestByX;
		}
		else
		{
			if (bRestByX)
			{
				bRestBySize = ECUtility.CheckLinePointAvailable(false, m_Trans.position, vTraceStart, ref vTracePos);

				if (!bRestBySize && !bReachabled)
				{
					bRestBySize = true;
				}
			}
		}

		if (!bRestBySize)
		{
			// A blocked target is handled by sub-type: a fall drops straight down instead, jumps
			// and glide turn into free fall in place, a scripted jump stops, and anything else
			// syncs and ends.
			if (m_eSubType == BehaviorSubType.FreeFall)
			{
				vvDir1 = Vector3.down;
				fTraceForwardDist = fMoveDist = -fVertMove;
				vTraceStart = m_Trans.position + fMoveDist * vvDir1;
				bMoveStuffedPosition = true;
			}
			else
			{
				if (m_eSubType == BehaviorSubType.NormalJump || m_eSubType == BehaviorSubType.Glide)
				{
					vTraceStart = m_Trans.position;
					vTraceStart.y = CheckSetPosHeight(true, m_Trans.position, out bRestByHigh, !bVertMove, out bRestByNosideHigh, out h1, out bRestByLowStair, out bHorDistArrived, out bClimbUp, m_Trans.position.y, fDist, m_fDist, -1f);
					SetPos(vTraceStart, h1);

					m_ECObj.SetObjStartFreefall(h1, true, false);
					EnableRadialBlur(false);
					return false;
				}

				if (m_eSubType == BehaviorSubType.SpecJump)
				{
					// 停止跳跃
					m_ECObj.SetObjStopSpecJump(true);
				}

				SyncPushMoveToServer(true);
				return true;
			}
		}

		// CheckSetPosHeight returns the height for the target and fills the flags read below; h1
		// receives the height that SetPos and SetObjStartFreefall also get.
		vTraceStart.y = CheckSetPosHeight(true, vTraceStart, out bRestByHigh, !bVertMove, out bRestByNosideHigh, out h1, out bRestByLowStair, out bHorDistArrived, out bClimbUp, m_Trans.position.y, fDist, m_fDist, -1f);

		if (bClimbUp && m_eSubType == BehaviorSubType.Move)
		{
			if (IsMeetSteepSlope(m_Trans.position, vTraceStart))
			{
				SyncPushMoveToServer(true);
				return true;
			}
		}

		SetPos(vTraceStart, h1);

		// With bRestByHigh the hero is handed to free fall and keeps ticking.
		if (bRestByHigh)
		{
			m_ECObj.SetObjStartFreefall(h1, false, false);
			return false;
		}

		if (bMoveStuffedPosition && m_eSubType == BehaviorSubType.Move)
		{
			SyncPushMoveToServer(true);
			bHorDistArrived = true;
		}

		if (!m_bHasDestPos)
		{
			if (bFreefall && m_eSubType == BehaviorSubType.Move)
			{
				SyncPushMoveToServer(true);
				bHorDistArrived = true;
			}
		}

		// On arrival each sub-type closes its own state: the scripted jump (unless
		// bRestByNosideHigh is set), the normal jump or the glide.
		if (bHorDistArrived)
		{
			if (bSpecJump && !bRestByNosideHigh)
			{
				m_ECObj.SetObjStopSpecJump(true);
			}

			if (bNormalJump)
			{
				OnStopJump(true);
			}

			if (bGlide)
			{
				OnStopGlide(true);
			}

			return true;
		}
		else
		{
			// With bRestByNosideHigh the tick returns without syncing or reducing the remaining
			// distance.
			if (bRestByNosideHigh)
			{
				return false;
			}

			// A low stair forces a sync in addition to the timer and the request flag.
			if (bRestByLowStair || ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync)
			{
				m_bSync = false;
				SyncPushMoveToServer(false);
			}

			// The remaining distance shrinks by the step length, and the slide direction is
			// cleared so the next hit recomputes it.
			m_fDist -= fDist;
			m_vAdjustDir = Vector3.zero;

			return false;
		}
	}
};
