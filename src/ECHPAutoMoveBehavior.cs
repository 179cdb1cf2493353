/// <summary>
/// Moves the host object every tick toward a destination, with motion that depends on the subtype:
/// special jump and normal jump arcs under gravity, a glide with a rush phase and a timed landing,
/// a start-fly climb, free fall, and plain horizontal movement. SetData stores the destination,
/// speed and jump settings, then works out the direction, the remaining horizontal distance and an
/// estimated horizontal travel time. TickInternal computes this frame's step and tests for arrival.
/// If the transform was moved from outside since the last step, it calls SetData again. Otherwise
/// it may sphere-cast for colliders and slide along surfaces it hits, then checks the step with
/// line tests and CheckSetPosHeight before SetPos. Both methods share m_vLastPos and m_fDist: each
/// completed step stores the new position and shrinks the remaining distance.
/// </summary>
public class ECHPAutoMoveBehavior : ECHPBehavior
{
	/// <summary>
	/// When set, TickInternal sphere-casts along the step before the line checks and tries to slide
	/// along any surface it hits.
	/// </summary>
	public static bool CheckLocalCollider;

	private UnityEngine.Vector3 m_vDest;

	/// <summary>
	/// Horizontal distance divided by speed, so a distance of 10 at speed 5 gives 2. It is 1 when
	/// the speed is 0.1 or less, and it is passed to SetHostDirAndUp_FlyGlide.
	/// </summary>
	private float m_fTotalTimeH;

	/// <summary>
	/// Remaining horizontal distance, or -1 when within 0.2 of the destination, so that any
	/// non-negative step meets the fMoveDistH &gt;= m_fDist arrival tests.
	/// </summary>
	private float m_fDist;

	private bool m_bSync;

	/// <summary>
	/// While set, jumps and free falls report no horizontal movement, and a normal jump counts as
	/// arrived once it starts descending.
	/// </summary>
	private bool m_bAutoGliding;

	/// <summary>
	/// Slide direction along the last surface hit. Zero means it is not yet computed; it is reset
	/// by SetData and after each plain step.
	/// </summary>
	private UnityEngine.Vector3 m_vAdjustDir;

	/// <summary>
	/// Position after this behavior's last step, used to detect that something else moved the
	/// transform.
	/// </summary>
	private UnityEngine.Vector3 m_vLastPos;

	/// <summary>
	/// Private, so instances come from Create.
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
		// A normal jump moves horizontally along the object's JumpDir, not m_vDir; auto-gliding
		// jumps and falls report no horizontal motion, and a glide always counts as moving.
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

	public void SetData(BehaviorSubType eSubType, float fJumpOrFreefallDur, FlyUpDown eFlyUpDown, UnityEngine.Vector3 vDest, float s, OnBehaviorFinsh onFinish, float SpecJumpSpeedV, float SpecJumpUpG, float SpecJumpDownG, float SpecJumpMaxTime, float JumpVertSpeed = 0f, int JumpCount = 0, bool bAutoGliding = false)
	{
		if (m_eSubType != eSubType)
		{
			m_eSubType = eSubType;
		}
		if (eSubType != BehaviorSubType.Glide)
		{
			// A jump count that differs from the object's own means a new jump has started, so
			// elapsed jump time restarts at 0; a glide keeps the duration passed in.
			bool bNewJump = m_ECObj.JumpCount != JumpCount;
			m_fJumpOrFreefallDur = ((!bNewJump) ? fJumpOrFreefallDur : 0f);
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
		// Falls back to the facing direction when already at the destination, so the direction
		// below is not a zero vector.
		UnityEngine.Vector3 vOffset = m_Trans.forward;
		if (vDest != m_Trans.position)
		{
			vOffset = vDest - m_Trans.position;
		}
		UnityEngine.Vector3 vOffsetH = vOffset;
		// m_fTotalTimeH takes the horizontal length before any normalization.
		if (vOffsetH.y != 0f)
		{
			vOffsetH.y = 0f;
			m_fTotalTimeH = vOffsetH.magnitude;
			vOffsetH.Normalize();
		}
		else
		{
			m_fTotalTimeH = vOffsetH.magnitude;
		}
		m_fTotalTimeH = ((!(m_fSpeed > 0.1)) ? 1f : (m_fTotalTimeH / m_fSpeed));
		CheckSetTurnDir(vOffsetH);
		// Only the fly subtypes keep a vertical component in the direction; all others move on the
		// horizontal plane.
		if (m_eSubType != BehaviorSubType.StartFly && m_eSubType != BehaviorSubType.Flying)
		{
			vOffset.y = 0f;
		}
		m_vDir = UnityEngine.Vector3.Normalize(vOffset);
		// For example, a destination 0.15 away horizontally sets m_fDist to -1, so the first tick
		// counts as arrived.
		if (ECUnityHelper.GetMagnitudeH(vDest - m_Trans.position) < 0.2)
		{
			m_fDist = -1f;
		}
		else
		{
			m_fDist = ECUnityHelper.GetMagnitudeH(vOffset);
		}
		m_fJumpVertSpeed = JumpVertSpeed;
		m_iJumpCount = JumpCount;
		m_bAutoGliding = bAutoGliding;
		m_vAdjustDir = UnityEngine.Vector3.zero;
		m_vLastPos = m_Trans.position;
		// A pending sync is pushed when the sync timer exceeds 0.5 or m_bSync is set, and m_bSync
		// is then cleared.
		if (ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync)
		{
			SyncPushMoveToServer(false);
		}
		m_bSync = false;
	}

	/// <summary>
	/// Returns false at once when the base tick does; otherwise it computes one step, moves the
	/// host or ends the move, and reports through its return value.
	/// </summary>
	protected override bool TickInternal(float dt)
	{
		if (!base.TickInternal(dt))
		{
			return false;
		}
		UnityEngine.Vector3 position = m_Trans.position;
		float y = position.y;
		// Flying up or down blends the unit direction to the destination with unit up or down, so
		// a level destination plus Up gives a 45° climb.
		if (m_eFlyUpDown != FlyUpDown.None && (m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.Flying))
		{
			UnityEngine.Vector3 vUpDown = (m_eFlyUpDown != FlyUpDown.Up) ? UnityEngine.Vector3.down : UnityEngine.Vector3.up;
			UnityEngine.Vector3 vToDest = UnityEngine.Vector3.zero;
			if (m_vDest != position)
			{
				vToDest = m_vDest - position;
				vToDest.Normalize();
			}
			vToDest += vUpDown;
			vToDest.Normalize();
			m_vDir = vToDest;
			m_ECObj.SetObjAnimFlyUpDown(m_vDir.y, true);
		}
		// Default straight-line step for this tick, used unchanged by the subtypes that do not
		// compute their own.
		float fMoveDist = dt * m_fSpeed;
		float fMoveDistH = fMoveDist;
		UnityEngine.Vector3 vDir = m_vDir;
		float fMoveDistV = 0f;
		bool bHorDistArrived = false;
		bool bGlideDone = false;
		bool bSpecJumpApplyGravity = m_eSubType == BehaviorSubType.SpecJump;
		bool bNormalJumpApplyGravity = m_eSubType == BehaviorSubType.NormalJump;
		bool bGlideApplyGravity = m_eSubType == BehaviorSubType.Glide;
		bool bUpward = false;
		if (bSpecJumpApplyGravity)
		{
			// Vertical speed is v0 + g*t. bUpward is true while this speed is still positive, which
			// is the rising phase.
			float fCurVelV = m_fSpecJumpSpeedV + m_fSpecJumpUpG * m_fJumpOrFreefallDur;
			bUpward = (fCurVelV > 0f);
			if (bUpward)
			{
				float fTrueDur = m_fJumpOrFreefallDur;
				// Distance over the interval [t-dt, t] uses the velocity at its midpoint: with
				// v0=10, g=-20, t=0.5 and dt=0.1, this gives 0.1*(10-20*0.45) = 0.1.
				fMoveDistV = dt * (m_fSpecJumpSpeedV + 0.5f * m_fSpecJumpUpG * (fTrueDur + fTrueDur - dt));
			}
			else
			{
				// Apex time is v0/-g; when the rising gravity is not below -0.001, it is taken as
				// 0 to avoid dividing by a near-zero value.
				float fApexTime = (m_fSpecJumpUpG >= -0.001) ? 0f : (m_fSpecJumpSpeedV / (0f - m_fSpecJumpUpG));
				float fTrueDur = m_fJumpOrFreefallDur - fApexTime;
				if (fTrueDur < 0f)
				{
					fTrueDur = 0f;
				}
				// The descent uses the separate down gravity, starting from zero vertical speed at
				// the apex.
				fCurVelV = m_fSpecJumpDownG * fTrueDur;
				fMoveDistV = dt * (0f + 0.5f * m_fSpecJumpDownG * (fTrueDur + fTrueDur - dt));
			}
			float fSpecJumpSpeedH = m_fSpeed;
			UnityEngine.Vector3 forward = m_vDir;
			vDir = fSpecJumpSpeedH * forward + fCurVelV * UnityEngine.Vector3.up;
			vDir.Normalize();
			// fMoveDist is the path length along vDir that gives vertical drop fMoveDistV. The Sqrt
			// term is the horizontal part of that length.
			fMoveDist = ((vDir.y == 0f) ? fMoveDistV : (fMoveDistV / vDir.y));
			float fMoveDist2 = UnityEngine.Mathf.Sqrt(fMoveDist * fMoveDist - fMoveDistV * fMoveDistV);
			if (dt > 0f)
			{
				float fMoveSpeedHNow = fMoveDist2 / dt;
				// Caps the horizontal speed at m_fSpeed, then rebuilds the diagonal length from
				// the capped horizontal part and the fixed vertical drop.
				if (fMoveSpeedHNow > fSpecJumpSpeedH)
				{
					fMoveDist2 = fSpecJumpSpeedH * dt;
					fMoveDist = UnityEngine.Mathf.Sqrt(fMoveDist2 * fMoveDist2 + fMoveDistV * fMoveDistV);
				}
			}
			fMoveDistH = fMoveDist2;
			bHorDistArrived = (fMoveDistH >= m_fDist);
			// Running past the max time stops the special jump and ends this tick without moving.
			if (m_fSpecJumpMaxTime > 0f && m_fJumpOrFreefallDur > m_fSpecJumpMaxTime)
			{
				m_ECObj.SetObjStopSpecJump(false);
				return false;
			}
		}
		else if (m_eSubType == BehaviorSubType.NormalJump)
		{
			// The same arc scheme as the special jump, using the global gravity and the stored
			// vertical jump speed.
			float fCurVelV = m_fJumpVertSpeed + ECUtility.s_Gravity * m_fJumpOrFreefallDur;
			bUpward = (fCurVelV > 0f);
			if (bUpward)
			{
				float fTrueDur = m_fJumpOrFreefallDur;
				fMoveDistV = dt * (m_fJumpVertSpeed + 0.5f * ECUtility.s_Gravity * (fTrueDur + fTrueDur - dt));
			}
			else
			{
				float fApexTime = m_fJumpVertSpeed / (0f - ECUtility.s_Gravity);
				float fTrueDur = m_fJumpOrFreefallDur - fApexTime;
				if (fTrueDur < 0f)
				{
					fTrueDur = 0f;
				}
				fCurVelV = ECUtility.s_Gravity * fTrueDur;
				fMoveDistV = dt * (0f + 0.5f * ECUtility.s_Gravity * (fTrueDur + fTrueDur - dt));
				// Downward speeds are negative, so once the fall speed drops below
				// s_fFreeFallMaxSpeed it is clamped, and the step becomes linear at that speed.
				if (fCurVelV < ECUtility.s_fFreeFallMaxSpeed)
				{
					fCurVelV = ECUtility.s_fFreeFallMaxSpeed;
					fMoveDistV = fCurVelV * dt;
				}
			}
			float fMoveSpeedH = m_fSpeed;
			UnityEngine.Vector3 jumpDir = m_ECObj.JumpDir;
			vDir = fMoveSpeedH * jumpDir + fCurVelV * UnityEngine.Vector3.up;
			vDir.Normalize();
			fMoveDist = ((vDir.y == 0f) ? fMoveDistV : (fMoveDistV / vDir.y));
			float fMoveDist2 = UnityEngine.Mathf.Sqrt(fMoveDist * fMoveDist - fMoveDistV * fMoveDistV);
			if (dt > 0f)
			{
				float fMoveSpeedHNow = fMoveDist2 / dt;
				if (fMoveSpeedHNow > fMoveSpeedH)
				{
					fMoveDist2 = fMoveSpeedH * dt;
					fMoveDist = UnityEngine.Mathf.Sqrt(fMoveDist2 * fMoveDist2 + fMoveDistV * fMoveDistV);
				}
			}
			if (m_bAutoGliding && !bUpward)
			{
				bHorDistArrived = true;
			}
		}
		else if (m_eSubType == BehaviorSubType.Glide)
		{
			bool bLanding = false;
			// The glide is in its landing phase when the height above the support plane is at most
			// s_GlideLandHeight; otherwise it rushes.
			float fSupportHeight = ECUtility.GetSupportPlaneHeight(position);
			bLanding = (position.y - fSupportHeight <= ECUtility.s_GlideLandHeight);
			if (!bLanding)
			{
				// On the first rush frame, records the switch time and turns on radial blur.
				if (!m_bGlideLastFrameRush)
				{
					m_fGlideRushLandSwitchTime = m_fJumpOrFreefallDur;
					EnableRadialBlur(true);
				}
				float fRushDur = m_fJumpOrFreefallDur - m_fGlideRushLandSwitchTime;
				// The rush moves at the fixed glide speeds: fixed horizontal speed along the flat
				// direction and fixed vertical speed.
				fMoveDistV = dt * ECUtility.s_GlideVerticalSpeed;
				float fMoveSpeedH = ECUtility.s_GlideHorizontalSpeed;
				float fMoveSpeedV = ECUtility.s_GlideVerticalSpeed;
				UnityEngine.Vector3 vDirH = m_vDir;
				vDirH.y = 0f;
				vDirH.Normalize();
				vDir = fMoveSpeedH * vDirH + fMoveSpeedV * UnityEngine.Vector3.up;
				vDir.Normalize();
				fMoveDist = ((vDir.y == 0f) ? fMoveDistV : (fMoveDistV / vDir.y));
				float fMoveDist2 = UnityEngine.Mathf.Sqrt(fMoveDist * fMoveDist - fMoveDistV * fMoveDistV);
				if (dt > 0f)
				{
					float fMoveSpeedHNow = fMoveDist2 / dt;
					if (fMoveSpeedHNow > fMoveSpeedH)
					{
						fMoveDist2 = fMoveSpeedH * dt;
						fMoveDist = UnityEngine.Mathf.Sqrt(fMoveDist2 * fMoveDist2 + fMoveDistV * fMoveDistV);
					}
				}
				fMoveDistH = fMoveDist2;
				m_bGlideLastFrameRush = true;
			}
			else
			{
				// On the first landing frame, records the switch time and turns off radial blur.
				if (m_bGlideLastFrameRush)
				{
					m_fGlideRushLandSwitchTime = m_fJumpOrFreefallDur;
					EnableRadialBlur(false);
				}
				float fLandDur = m_fJumpOrFreefallDur - m_fGlideRushLandSwitchTime;
				float fHeightAbove = position.y - fSupportHeight;
				float fLandTimeLeft = ECUtility.s_GlideLandLastTime - fLandDur;
				if (fLandTimeLeft > 0f)
				{
					// Uses acceleration h/T² and start speed -aT over the remaining time T. For
					// example, h=4 and T=2 give a=1 and v=-2, so a 0.1 step drops 0.2-0.005 =
					// 0.195.
					float fLandAccV = fHeightAbove / (fLandTimeLeft * fLandTimeLeft);
					float fLandStartVelV = (0f - fLandAccV) * fLandTimeLeft;
					// Horizontal speed changes linearly from the glide speed to the landing speed
					// over s_GlideLandLastTime.
					float fLandAccH = (ECUtility.s_GlideLandHorizontalSpeed - ECUtility.s_GlideHorizontalSpeed) / ECUtility.s_GlideLandLastTime;
					fMoveDistV = fLandStartVelV * dt + 0.5f * fLandAccV * dt * dt;
					fMoveDistH = dt * (ECUtility.s_GlideHorizontalSpeed + 0.5f * fLandAccH * (fLandDur + fLandDur - dt));
					float fVelH = ECUtility.s_GlideHorizontalSpeed + fLandAccH * fLandDur;
					float fVelV = fLandStartVelV + fLandAccV * dt;
					// Clamped so that the movement direction never points upward while landing.
					if (fVelV > 0f)
					{
						fVelV = 0f;
					}
					// vDir still equals m_vDir here, so the landing keeps the original heading.
					UnityEngine.Vector3 vForward = vDir;
					vDir = fVelH * vForward + fVelV * UnityEngine.Vector3.up;
					vDir.Normalize();
					fMoveDist = UnityEngine.Mathf.Sqrt(fMoveDistH * fMoveDistH + fMoveDistV * fMoveDistV);
				}
				else
				{
					// The landing time is used up, so the glide ends with no horizontal step.
					bGlideDone = true;
					fMoveDistH = 0f;
				}
				m_bGlideLastFrameRush = false;
			}
			if (!bGlideDone)
			{
				// The glide also ends once the host is within 0.1 of the support height.
				bGlideDone = (UnityEngine.Mathf.Abs(position.y - fSupportHeight) < 0.1f);
			}
			bHorDistArrived = (fMoveDistH >= m_fDist);
		}
		else if (m_eSubType == BehaviorSubType.StartFly)
		{
			// A direction that rises at 45° or less is replaced by a 45° climb with equal
			// horizontal and vertical speeds; the step is then scaled by the cosine between the
			// new and old directions.
			if (vDir.y <= 0.70710677f)
			{
				float fSpeedV = m_fSpeed;
				float fSpeed = m_fSpeed;
				UnityEngine.Vector3 vDirH = m_vDir;
				vDirH.y = 0f;
				vDirH.Normalize();
				vDir = fSpeed * vDirH + fSpeedV * UnityEngine.Vector3.up;
				vDir.Normalize();
				float value = UnityEngine.Vector3.Dot(vDir, m_vDir);
				value = UnityEngine.Mathf.Clamp(value, -1f, 1f);
				fMoveDistH = fMoveDist * value;
			}
			bHorDistArrived = (fMoveDistH >= m_fDist);
		}
		else if (m_eSubType == BehaviorSubType.FreeFall)
		{
			// Free fall starts from rest, so it uses the same midpoint formula with zero start
			// speed.
			fMoveDistV = 0.5f * ECUtility.s_Gravity * dt * (m_fJumpOrFreefallDur + m_fJumpOrFreefallDur - dt);
			float fCurVelV = ECUtility.s_Gravity * m_fJumpOrFreefallDur;
			if (fCurVelV < ECUtility.s_fFreeFallMaxSpeed)
			{
				fCurVelV = ECUtility.s_fFreeFallMaxSpeed;
				fMoveDistV = fCurVelV * dt;
			}
			float fMoveSpeedH = m_fSpeed;
			UnityEngine.Vector3 vForward = m_vDir;
			vDir = fMoveSpeedH * vForward + fCurVelV * UnityEngine.Vector3.up;
			vDir.Normalize();
			fMoveDist = ((vDir.y == 0f) ? fMoveDistV : (fMoveDistV / vDir.y));
			float fMoveDist2 = UnityEngine.Mathf.Sqrt(fMoveDist * fMoveDist - fMoveDistV * fMoveDistV);
			if (dt > 0f)
			{
				float fMoveSpeedHNow = fMoveDist2 / dt;
				if (fMoveSpeedHNow > fMoveSpeedH)
				{
					fMoveDist2 = fMoveSpeedH * dt;
					fMoveDist = UnityEngine.Mathf.Sqrt(fMoveDist2 * fMoveDist2 + fMoveDistV * fMoveDistV);
				}
			}
		}
		else
		{
			// Other subtypes step straight along m_vDir.
			bHorDistArrived = (fMoveDistH >= m_fDist);
		}
		if (m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.Flying)
		{
			SetHostDirAndUp_FlyGlide(m_fTotalTimeH, vDir, dt);
		}
		// Arrival or the end of the glide finishes the move. An auto-gliding move with jumps left
		// returns true without calling OnMoveEnd.
		if (bHorDistArrived || bGlideDone)
		{
			if (bGlideDone)
			{
				OnStopGlide(bHorDistArrived);
			}
			bool bMoved = false;
			if (ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync)
			{
				m_bSync = false;
				bMoved = true;
			}
			if (bGlideDone && !bHorDistArrived)
			{
				m_FinishState = BehaviorFinishState.TooCloseToDest;
			}
			if (m_bAutoGliding && m_iJumpCount > 0)
			{
				return true;
			}
			return OnMoveEnd(bMoved);
		}
		// If the transform moved more than 0.1 since the last step, the move is rebuilt from the
		// current position and this tick does nothing more.
		if ((m_Trans.position - m_vLastPos).magnitude > 0.1)
		{
			SetData(m_eSubType, m_fJumpOrFreefallDur, m_eFlyUpDown, m_vDest, m_fSpeed, m_onFinish, m_fSpecJumpSpeedV, m_fSpecJumpUpG, m_fSpecJumpDownG, m_fSpecJumpMaxTime, m_fJumpVertSpeed, m_iJumpCount, m_bAutoGliding);
			return false;
		}
		UnityEngine.Vector3 vNewPos = m_Trans.position;
		bool bSpecJumpStopped = false;
		bool bReachable = false;
		bool bFreefallStart = false;
		bool bNeedSyncServer = false;
		bool bReachableOrOnTerrain = false;
		if (CheckLocalCollider)
		{
			float fTraceDist = ECUtility.s_fTraceForwardDist;
			// Jumps, falls and glides trace exactly this tick's distance; other subtypes trace a
			// fixed forward distance.
			if (m_eSubType == BehaviorSubType.SpecJump || m_eSubType == BehaviorSubType.FreeFall || m_eSubType == BehaviorSubType.NormalJump || m_eSubType == BehaviorSubType.Glide)
			{
				fTraceDist = fMoveDist;
			}
			vNewPos.y += ECUtility.s_fTraceUpOffset;
			UnityEngine.RaycastHit hitInfo;
			bool bHit = UnityEngine.Physics.SphereCast(vNewPos, ECUtility.s_fPlayerMoveExt, vDir, out hitInfo, fTraceDist, ECUtility.COLLIDER_LAYER_MASK);
			if (bHit)
			{
				bool bStop = false;
				if (bSpecJumpApplyGravity)
				{
					m_ECObj.SetObjStopSpecJump(false);
					bStop = true;
				}
				// A hit during a normal jump or glide keeps the host where it is, settles its
				// height, starts a free fall and stops.
				if (m_eSubType == BehaviorSubType.NormalJump || m_eSubType == BehaviorSubType.Glide)
				{
					vNewPos = m_Trans.position;
					vNewPos.y = CheckSetPosHeight(true, m_Trans.position, out bFreefallStart, !bUpward, out bSpecJumpStopped, out y, out bNeedSyncServer, out bHorDistArrived, out bReachableOrOnTerrain, m_Trans.position.y, fMoveDistH, 1f, -1f);
					SetPos(vNewPos, y);
					m_ECObj.SetObjStartFreefall(y, true, false);
					EnableRadialBlur(false);
					bStop = true;
				}
				else if (m_eSubType == BehaviorSubType.FreeFall)
				{
					vDir = UnityEngine.Vector3.down;
					fTraceDist = (fMoveDist = 0f - fMoveDistV);
					bStop = true;
				}
				else
				{
					// Cross(Cross(n,d),n) projects the direction onto the hit surface, giving a
					// slide direction that is computed once until it is reset.
					if (m_vAdjustDir == UnityEngine.Vector3.zero)
					{
						UnityEngine.Vector3 normal = hitInfo.normal;
						UnityEngine.Vector3 lhs = UnityEngine.Vector3.Cross(normal, vDir);
						m_vAdjustDir = UnityEngine.Vector3.Cross(lhs, normal);
						m_vAdjustDir.Normalize();
					}
					// Vector3.Angle returns 0 to 180, so the move stops when the slide direction
					// points more than 90° away from the host's facing.
					float fSlideAngle = UnityEngine.Vector3.Angle(m_Trans.forward, m_vAdjustDir);
					if (fSlideAngle > 90.0 || fSlideAngle < -90.0)
					{
						bStop = true;
					}
					else
					{
						vNewPos = m_Trans.position;
						vNewPos.y += ECUtility.s_fTraceUpOffset;
						// A second cast along the slide direction; hitting again stops the move.
						bHit = UnityEngine.Physics.SphereCast(vNewPos, ECUtility.s_fPlayerMoveExt, m_vAdjustDir, out hitInfo, fTraceDist, ECUtility.COLLIDER_LAYER_MASK);
						if (bHit)
						{
							bStop = true;
						}
					}
				}
				if (bStop)
				{
					SyncPushMoveToServer(true);
					m_FinishState = BehaviorFinishState.Other;
					return true;
				}
				// The slide step then passes the same line, height and steep-slope checks as a
				// plain step.
				vNewPos = m_Trans.position + fMoveDist * m_vAdjustDir;
				bReachable = false;
				UnityEngine.Vector3 vSlideStop = vNewPos;
				bReachableOrOnTerrain = ECUtility.CheckLinePointAvailable(true, m_Trans.position, vNewPos, ref vSlideStop);
				// Subtype None needs a second line check with the false flag after the first one
				// passes.
				if (m_eSubType != BehaviorSubType.None)
				{
					bReachable = bReachableOrOnTerrain;
				}
				else if (bReachableOrOnTerrain)
				{
					bReachable = ECUtility.CheckLinePointAvailable(false, m_Trans.position, vNewPos, ref vSlideStop);
				}
				if (!bReachable)
				{
					SyncPushMoveToServer(true);
					m_FinishState = BehaviorFinishState.Other;
					return true;
				}
				vNewPos.y = CheckSetPosHeight(true, vNewPos, out bFreefallStart, !bUpward, out bSpecJumpStopped, out y, out bNeedSyncServer, out bHorDistArrived, out bReachableOrOnTerrain, m_Trans.position.y, fMoveDistH, m_fDist, -1f);
				if (bReachableOrOnTerrain && IsMeetSteepSlope(m_Trans.position, vNewPos))
				{
					SyncPushMoveToServer(true);
					m_FinishState = BehaviorFinishState.Other;
					return true;
				}
				SetPos(vNewPos, y);
				m_vLastPos = vNewPos;
				if (bNeedSyncServer || ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync)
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
		// Plain step along vDir, checked from the current position to the new one.
		vNewPos = m_Trans.position + fMoveDist * vDir;
		UnityEngine.Vector3 vStopPos = vNewPos;
		bReachableOrOnTerrain = ECUtility.CheckLinePointAvailable(true, m_Trans.position, vNewPos, ref vStopPos);
		if (m_eSubType != BehaviorSubType.None)
		{
			bReachable = bReachableOrOnTerrain;
		}
		else if (bReachableOrOnTerrain)
		{
			bReachable = ECUtility.CheckLinePointAvailable(false, m_Trans.position, vNewPos, ref vStopPos);
		}
		if (!bReachable)
		{
			// A blocked step drops a normal jump or glide into free fall at the current spot,
			// stops a special jump, and then syncs and ends the move.
			if (m_eSubType == BehaviorSubType.NormalJump || m_eSubType == BehaviorSubType.Glide)
			{
				vNewPos = m_Trans.position;
				vNewPos.y = CheckSetPosHeight(true, m_Trans.position, out bFreefallStart, !bUpward, out bSpecJumpStopped, out y, out bNeedSyncServer, out bHorDistArrived, out bReachableOrOnTerrain, m_Trans.position.y, fMoveDistH, 1f, -1f);
				SetPos(vNewPos, y);
				m_ECObj.SetObjStartFreefall(y, true, false);
				EnableRadialBlur(false);
			}
			else if (bSpecJumpApplyGravity)
			{
				m_ECObj.SetObjStopSpecJump(true);
			}
			SyncPushMoveToServer(true);
			m_FinishState = BehaviorFinishState.Other;
			return true;
		}
		// A glide calls the height check with false for both its first flag and the descending
		// flag; all other subtypes pass true and whether they are descending.
		if (bGlideApplyGravity)
		{
			vNewPos.y = CheckSetPosHeight(false, vNewPos, out bFreefallStart, false, out bSpecJumpStopped, out y, out bNeedSyncServer, out bHorDistArrived, out bReachableOrOnTerrain, m_Trans.position.y, fMoveDistH, m_fDist, 2.45f);
		}
		else
		{
			vNewPos.y = CheckSetPosHeight(true, vNewPos, out bFreefallStart, !bUpward, out bSpecJumpStopped, out y, out bNeedSyncServer, out bHorDistArrived, out bReachableOrOnTerrain, m_Trans.position.y, fMoveDistH, m_fDist, 2.45f);
		}
		SetPos(vNewPos, y);
		m_vLastPos = vNewPos;
		// Starting a free fall hands control to the object and ends this tick with false.
		if (bFreefallStart)
		{
			m_ECObj.SetObjStartFreefall(y, false, false);
			return false;
		}
		if (bHorDistArrived)
		{
			return true;
		}
		if (bSpecJumpStopped)
		{
			return false;
		}
		if (bNeedSyncServer || ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync)
		{
			m_bSync = false;
			SyncPushMoveToServer(false);
		}
		// Shrinks the remaining distance by this step's horizontal part and clears the slide
		// direction for the next hit.
		m_fDist -= fMoveDistH;
		m_vAdjustDir = UnityEngine.Vector3.zero;
		return false;
	}
}
