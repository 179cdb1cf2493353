using System;
using System.Linq;
using UnityEngine;
using LuaInterface;

public class ECHPBehavior : ECBehavior
{
	/// <summary>
	/// flysword中的pitch角度最大值 lean角度最大值
	/// </summary>
	private static float pitch_ang_flysword = 15.0f;
	
	/// <summary>
	/// Lean最大角度
	/// </summary>
	private static float lean_max_ang = 25.0f;
	
	/// <summary>
	/// 此值定了，飞行状态下每度的时间
	/// </summary>
	private static float ang_vel_fly = 0.002f;	                                      
	
	/// <summary>
	/// 推动中进行pitch的速度
	/// </summary>
	private static float push_pitch_vel_flysword = pitch_ang_flysword * 1.5f;
	
	/// <summary>
	/// flysword中pitch角度与视线方向夹角
	/// </summary>
	private static float pitch_co_flysword = pitch_ang_flysword / 180.0f;
	
	/// <summary>
	/// pitch 偏转系数
	/// </summary>
	private static float sidle_co = 0.5f;		
	private static float sidle_co_r = 1.0f - sidle_co;

	public ECHPBehavior()
	{
		m_fSpeed = 0.0f;
		m_fTimePlayed = 0.0f;
		m_FlyInfo.Reset();
	}

	public Vector3 MoveDir
	{
		get { return m_vDir; }
	}
	
	public override bool IsMovingHorizontal()
	{
		if (m_eSubType == BehaviorSubType.NormalJump && ECUnityHelper.GetMagnitudeH(m_ECObj.JumpDir) > 0.0f)
		{
			return true;
		}
		return ( ECUnityHelper.GetMagnitudeH(m_vDir) > 0.0f ||
			m_eSubType == BehaviorSubType.Glide );
	}

	public override ECObjectComponent ECObj
	{
		set
		{
			bool bModelChanged = false;
			if (m_ECObj != value)
			{
				m_ECObj = value;
				m_Trans = (m_ECObj == null ? null : m_ECObj.gameObject.transform);
				bModelChanged = true;
			}
			else if (m_ShadowTrans == null)  // 只有机动设置会出现这种情况
			{
				bModelChanged = true;
			}
			
			if (bModelChanged)
			{
				GameObject newShadowGo = null;
				GameObject newOnGroundGo = null;
				if (m_ECObj != null && m_ECObj.gameObject.transform.childCount > 0)
				{
					int childCnt = m_ECObj.gameObject.transform.childCount;
					for (int i = 0; i < childCnt; ++i)
					{
						Transform childTrans = m_ECObj.gameObject.transform.GetChild(i);
						if (childTrans.name == "OnGroundPosNode")
						{
							if (newOnGroundGo == null)
							{
								newOnGroundGo = childTrans.gameObject;
								if (newOnGroundGo != null)
								{
									// 仅在此设置一次角度（仅初始设置）
									newOnGroundGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
								}
							}
						}
						else if (childTrans != null && m_ShadowTrans == null && newShadowGo == null)
						{
							newShadowGo = LuaStatic.FindChildDirect_NotClone(childTrans.gameObject, "characterShadow", false);
						}
					}
				}
				m_ShadowTrans = (newShadowGo == null ? null : newShadowGo.transform);
				m_OnGroundTrans = (newOnGroundGo == null ? null : newOnGroundGo.transform);
			}
			
			if (m_ECObj != null)
			{
				Vector3 vSupportPlaneNormal;
				Vector3 vPos = m_ECObj.gameObject.transform.position;
				vPos.y += 1.5f;
				ECUtility.GetSupportPlaneNormal(vPos, 0.0f, out vSupportPlaneNormal);
				m_vCurGroundNormal = vSupportPlaneNormal;
			}
		}
	}
	
	public override bool Tick(float dt)
	{
		bool bRet = TickInternal(dt);
		TickPost(dt);
		return bRet;
	}
	
	protected virtual void TickPost(float dt)
	{
		AdjustOrientation(false);
	}
	
	protected virtual bool TickInternal(float dt)
	{
		// 先检查关键数据1
		if (m_Trans == null)
		{
			return false;
		}
		
		m_fTimePlayed += dt;

		m_fJumpOrFreefallDur += dt;
		ECHostComponentInfo.m_fSyncPushMoveTimer += dt;
		
		return true;
	}

	protected void SetPos(Vector3 pos, float fGndHei)
	{
		if (m_Trans != null)
		{
			m_Trans.position = pos;
		}
		
		if (m_ShadowTrans != null)
		{
			Vector3 shadowPos = pos;
			shadowPos.y = fGndHei;
			m_ShadowTrans.position = shadowPos;
		}
		
		if (m_OnGroundTrans != null)
		{
			Vector3 onGroundPos = pos;
			onGroundPos.y = fGndHei;
			m_OnGroundTrans.position = onGroundPos;
		}
	}

	public override void OnRemoved(bool replace, int param)
	{
		if (!m_valid)
		{
			return;
		}
		
		if (!replace)
		{
			// 最后的移动需要同步服务器，见Tick函数中需要同步服务器的三种条件，移动方向等会被重置为0、(0,0,1)等
			SyncPushMoveToServer(param == 0 ? true : false);			// param为0表示是配置表或者重置强制的
			
			m_FlyInfo.Reset();
			
			// 重置模型上方朝向
			Vector3 curForward;
			if (m_Trans.up.y < 0.999999f)
			{
				curForward = m_Trans.forward;
				curForward.y = 0.0f;
				curForward.Normalize();
				m_Trans.up = Vector3.up;
				m_Trans.forward = curForward;
				AdjustOrientation(true);
			}
		}
		
		if (param == 1)
		{
			// 暂时先记录movestate相关，防止停止后跳跃移动速度出错
			m_ECObj.BackupGlideMoveState(m_bGlideLastFrameRush, m_fGlideRushLandSwitchTime);
		}	
		
		// 这一句放到前面可能会造成SyncPushMoveToServer中不同步移动数据
		m_fTimePlayed = 0.0f;
	}
	
	protected void CheckSubType()
	{
		if (m_Trans != null && 
			(m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.FreeFall))
		{
			Vector3 vCurPosTmp = m_Trans.position;
			Vector3 vRaiseUp = vCurPosTmp;
			vRaiseUp.y = vRaiseUp.y + ECUtility.s_MoveRaiseHei;
			
			float fGndHei = ECUtility.GetSupportPlaneHeight(vRaiseUp, 0.0f, false);

			// 飞跃起始状态检查是否靠近地面，是就转入正常飞跃
			if ( m_eSubType == BehaviorSubType.StartFly && 
				vCurPosTmp.y >= fGndHei + ECUtility.s_FlyGoundOff )
			{
				m_eSubType = BehaviorSubType.Flying;
			}
			// 自由跳跃没到地面检查看是不是到地面了
			else if ( m_eSubType == BehaviorSubType.FreeFall &&
				vCurPosTmp.y <= fGndHei )
			{
				m_eSubType = BehaviorSubType.None;
				m_ECObj.SetObjStopFreefall(false);
			}
		}
	}
	
	protected virtual bool OnMoveEnd(bool bSendCmd)
	{
		if (m_Trans == null)
		{
			return true;
		}
		
		Vector3 pos = m_Trans.position;
		float fGndHei;
		if (m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.Flying || m_eSubType == BehaviorSubType.SpecJump)
		{
			Vector3 vRaisePos = pos;
			vRaisePos.y = vRaisePos.y + ECUtility.s_MoveRaiseHei;
			fGndHei = ECUtility.GetSupportPlaneHeight(vRaisePos, 0.0f, false);
			// 是否需要启动飞跃 (移动结束不算启动飞跃)
			// 这样玩家不会看到角色逐渐下降，而是有向下的速度
			if (pos.y < fGndHei + ECUtility.s_FlyGoundOff || fGndHei > ECGameInst.MaxFlyHei)
			{
				pos.y = fGndHei + ECUtility.s_FlyGoundOff;
			}
			else if (pos.y > ECGameInst.MaxFlyHei)
			{
				pos.y = ECGameInst.MaxFlyHei;
			}
		}
		else if (m_eSubType == BehaviorSubType.Glide)
		{
			fGndHei = ECUtility.GetSupportPlaneHeight(pos, 0.0f, false);
			if (m_Type != BehaviorType.HPAutoMove)
			{
				pos.y = fGndHei;
			}
		}
		// 先落地时会将SubType置为None，以下OnMoveEnd会被各行为的OnRemoved调用
		else
		{
			// 注意超过安全平面使用要抬高
			pos.y = pos.y + ECUtility.s_MoveRaiseHei;
			fGndHei = ECUtility.GetSupportPlaneHeight(pos, 0.0f, false);
			pos.y = fGndHei;
			
			if (m_eSubType == BehaviorSubType.FreeFall)
			{
				m_eSubType = BehaviorSubType.None;
				m_ECObj.SetObjStopFreefall(true);
			}
		}
		
		SetPos(pos, fGndHei);
		
		if (bSendCmd)
		{
			SyncPushMoveToServer(true);
		}
		
		return true;
	}

	// 在正常行走状态下落下一定高度的判断
	protected float CheckSetPosHeight(bool bAllowAutoFreefall, Vector3 pos, out bool bChangeToFreeFall, bool bCheckSpecJumpStop, out bool bSpecJumpStopped, out float fGndHei, out bool bNeedSyncServer, out bool bMoveEnd, out bool bOnTerrain, float fCurY, float fMove, float fDist, float fForceRaiseHigh = -1.0f)
	{
		// ! --- !注意，此函数会在落地时修改SubType --- !
		float pos_y = pos.y;
		bChangeToFreeFall = false;
		bSpecJumpStopped = false;
		bNeedSyncServer = false;
		bMoveEnd = false;
		Vector3 vRaisPosTmp = pos;
		float fDeltaY = ECUtility.s_MoveRaiseHei;
		if (fForceRaiseHigh >= 0.0f) fDeltaY = fForceRaiseHigh;
	
		if (m_eSubType == BehaviorSubType.None)
		{
			vRaisPosTmp.y = Math.Max(fCurY + fDeltaY, pos.y + fDeltaY);
			fGndHei = ECUtility.GetSupportPlaneHeightEx(vRaisPosTmp, out bOnTerrain, 0.0f);
			if (bAllowAutoFreefall && pos.y - fGndHei > ECUtility.s_MoveFreefallHei)
			{
				m_eSubType = BehaviorSubType.FreeFall;
				bChangeToFreeFall = true;
				pos_y = pos.y;
			}
			else
			{
				pos_y = fGndHei;
			}
		}
		else
		{
			vRaisPosTmp.y = Math.Max(fCurY + fDeltaY, pos.y + fDeltaY);
			fGndHei = ECUtility.GetSupportPlaneHeightEx(vRaisPosTmp, out bOnTerrain, 0.0f);
			
			bool bIsHostPlayer = m_ECObj.IsHost;
			
			#if UNITY_EDITOR
			if (bIsHostPlayer)
			{
				FcsDebugger.Instance().RecordMoveData(FcsDebugger.EState.Terrain, fGndHei);
			}
			#endif
			// 一般情况下，有自由落体和可以主动操作
			if (m_eSubType == BehaviorSubType.StartFly)
			{
				// 刚起飞或刚空中移动
				if (pos.y < fGndHei)
				{
					// 不能低于地面
					pos_y = fGndHei;
				}
				else if (pos.y >= fGndHei + ECUtility.s_FlyGoundOff)
				{
					m_eSubType = BehaviorSubType.Flying;
				}
			}
			else if (m_eSubType == BehaviorSubType.Flying)
			{
				// 正常情况下的空中移动
				if (pos.y < fGndHei + ECUtility.s_FlyGoundOff || fGndHei > ECGameInst.MaxFlyHei)
				{
					// 不能靠近地面 也不能高于地面 有最大飞跃高度
					pos_y = fGndHei + ECUtility.s_FlyGoundOff;
				}
				else if (pos.y > ECGameInst.MaxFlyHei)
				{
					pos_y = ECGameInst.MaxFlyHei;
				}
			}
			else if (m_eSubType == BehaviorSubType.FreeFall || m_eSubType == BehaviorSubType.SpecJump ||
				m_eSubType == BehaviorSubType.NormalJump || m_eSubType == BehaviorSubType.Glide)
			{
				if (pos.y <= fGndHei)
				{
					// 此函数会在落地时修改SubType
					pos_y = fGndHei;
					if (m_eSubType == BehaviorSubType.SpecJump)
					{
						bMoveEnd = (fMove >= fDist ? true : false);
						bNeedSyncServer = true;
						if (bCheckSpecJumpStop)
						{
							bSpecJumpStopped = true;
							m_ECObj.SetObjStopSpecJump(bMoveEnd);
						}
					}
					else if (m_eSubType == BehaviorSubType.NormalJump)
					{
						// move到地点但接近结束时越不应该产生一个结束效果
						if (m_Type != BehaviorType.HPAutoMove) 
						{
							bMoveEnd = (fMove >= fDist ? true : false) || m_iJumpCount > 0; // 移动第二浪冲时将产生额外跳跃...
						}
						bNeedSyncServer = true;
						m_eSubType = BehaviorSubType.None;
						OnStopJump(bMoveEnd);
					}
					else if (m_eSubType == BehaviorSubType.Glide)
					{
						bMoveEnd = (fMove >= fDist ? true : false);
						bNeedSyncServer = true;
						if (bCheckSpecJumpStop)
						{
							m_eSubType = BehaviorSubType.None;
							OnStopGlide(bMoveEnd);
						}
					}
					else
					{
						bMoveEnd = (fMove >= fDist ? true : false);
						bNeedSyncServer = true;
						m_eSubType = BehaviorSubType.None;
						m_ECObj.SetObjStopFreefall(bMoveEnd);
					}
				}
				else if (pos.y > ECGameInst.MaxFlyHei)
				{
					pos_y = Math.Max(ECGameInst.MaxFlyHei, fGndHei);
				}
			}
		}
		
		return pos_y;
	}

	public static void ClipMoveDir(out Vector3 outdir, Vector3 indir, Vector3 normal)

	{
		float d = Vector3.Dot(indir, normal);
		if (d > 0.0f)
		{
			outdir = indir;
            return;
		}

        outdir = indir - normal * d;
	}

	protected virtual void SyncPushMoveToServer(bool bStop)
	{
		Vector3 vCurPos = m_Trans.position;
		
		// timer小时只发送推动移动结束
		if (ECHostComponentInfo.m_fSyncPushMoveTimer < 0.1f && !bStop)
		{
			return;
		}
		
		// 计算移动相关信息
		ECGameSession gameSession = ECGameSession.Instance();
		
		GP_MOVE_FLAG bFlags = GP_MOVE_FLAG.GP_MOVE_NONE;
		if (bStop)
		{
			bFlags |= GP_MOVE_FLAG.GP_MOVE_STOP;
		}
		else
		{
			bFlags |= GP_MOVE_FLAG.GP_MOVE_WALK;				// 这个标签和服务器有不一致之处，就是跳跃的开始也认为是WALK状态
		}
		
		if (m_eSubType == BehaviorSubType.SpecJump)
		{
			bFlags |= GP_MOVE_FLAG.GP_MOVE_SPECJUMP;
		}
		else if (m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.Flying)
		{
			bFlags |= GP_MOVE_FLAG.GP_MOVE_FLY;
		}
		else if (m_eSubType == BehaviorSubType.FreeFall)
		{
			bFlags |= GP_MOVE_FLAG.GP_MOVE_FREEFALL;
		}
		else if (m_eSubType == BehaviorSubType.NormalJump)
		{
			bFlags |= GP_MOVE_FLAG.GP_MOVE_NORMALJUMP;
		}
		else if (m_eSubType == BehaviorSubType.Glide)
		{
			bFlags |= GP_MOVE_FLAG.GP_MOVE_GLIDE;
		}
		
		ushort wMoveDir;
		ushort wFaceDir;
		
		Vector3 jumpDir = m_ECObj.JumpDir;
		if (m_iJumpCount <= 0)
		{
			wMoveDir = ECUtility.CompressDirH2(m_vDir.x, m_vDir.z);
			wFaceDir = wMoveDir;			// 移动方向编码为短整型发送给服务器
		}
		else
		{
			wMoveDir = ECUtility.CompressDirH2(jumpDir.x, jumpDir.z);
			wFaceDir = wMoveDir;
		}
		
		int bLocalFlags = (int)bFlags;
		float fLocalElapsedTime = ECHostComponentInfo.m_fSyncPushMoveTimer;
		
		ushort bElapsedTimeMS = (ushort)Mathf.Ceil(fLocalElapsedTime * 1000);
		float fLocalSpeed = m_fSpeed;
		
		if (m_eSubType != BehaviorSubType.None && fLocalElapsedTime > 0.005f && m_vLastSyncPos != Vector3.zero)
		{
			// 空中计算可能有入场表现的慢动作影响产生问题, 不过最后解决办法还是预测的稳定而非速率稳定(不然难看)
			Vector3 moveDelta = (vCurPos - m_vLastSyncPos);
			float moveSpeed = moveDelta.magnitude;
			float approxSpeed = moveSpeed / fLocalElapsedTime;
			float speedScale = approxSpeed / m_fSpeed;
			
			if (speedScale > 1.05f && speedScale < 5.0f)
			{
				fLocalSpeed = approxSpeed;
			}
		}
		
		
		m_vLastSyncPos = vCurPos;
		
		if (!m_bIsSkillMove)
		{
			LANRAREL.player_move msg = new LANRAREL.player_move();
			// 最后的位置记录
			msg.pos = vCurPos;
			
			// 记录相关数据
			msg.flags = bLocalFlags;
			msg.timestamp = ECGameInst.Instance.TimeMgr.GetSeverTimeStampDelta();
			msg.move_dir = wMoveDir;
			msg.face_dir = wFaceDir;
			msg.use_time = (ushort)(bElapsedTimeMS);   // 时间单位为毫秒
			msg.speed = (ushort)ECUtility.FLOATTOFIX8(fLocalSpeed);
			msg.move_stamp = ECTimeManager.MoveStampSn;
			
			gameSession.SendGameData(msg);
			gameSession.RecordC2SToDebugger(msg);
		}
		else
		{
			LANRAREL.player_skill_move msg = new LANRAREL.player_skill_move();
			// 最后的位置记录
			msg.pos = vCurPos;
			
			// 记录相关数据
			msg.timestamp = ECGameInst.Instance.TimeMgr.GetSeverTimeStampDelta();
			
			msg.flags = bLocalFlags;
			msg.move_dir = wMoveDir;
			msg.use_time = (ushort)(bElapsedTimeMS);   // 时间单位为毫秒
			msg.speed = (ushort)ECUtility.FLOATTOFIX8(fLocalSpeed);
			msg.move_stamp = ECTimeManager.MoveStampSn;
			
			msg.face_dir = 0; // skill_move has no face_dir
			
			gameSession.SendGameData(msg);
			gameSession.RecordC2SToDebugger(msg);
		}
		if (!bStop)
		{
			// 重置计时器
			ECHostComponentInfo.m_fSyncPushMoveTimer -= bElapsedTimeMS * 0.001f;
		}
		else
		{
			ECHostComponentInfo.m_fSyncPushMoveTimer = 0.0f;
		}
	}
	
	protected void CheckSetTurnDir(Vector3 vDestDirH)
	{
		// m_vDir和m_Trans.forward只在高度上有区别
		Vector3 forward = m_Trans.forward;
		if (forward.y != 0.0f)
		{
			forward.y = 0.0f;
			forward = Vector3.Normalize(forward);
		}
		
		// 人立刻转弯
		m_fTurnVel = ECUtility.s_fPlayerTurnSpeed;
		if (m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.Flying)
		{
			m_fTurnVel = ECUtility.s_fPlayerTurnSpeed_Fly;
		}
		else if (m_eSubType == BehaviorSubType.SpecJump)
		{
			if (m_Type != BehaviorType.HPAutoMove) 
				m_fTurnVel = ECUtility.s_fPlayerTurnSpeed_SpecJump;
			else
				m_fTurnVel = ECUtility.s_fPlayerTurnSpeed_Fly;
		}
		else if (m_eSubType == BehaviorSubType.Glide)
		{
			m_fTurnVel = ECUtility.s_fPlayerTurnSpeed_Glide;
		}

			if (vDestDirH == Vector3.zero)
			{
				m_fTotalTurnAngle = 0.0f;
			}
			else
			{
				m_fTotalTurnAngle = Vector3.Angle(forward, vDestDirH);
			}
			m_fTotaltimeTurn = m_fTotalTurnAngle / m_fTurnVel; // 计算总转身时间
			if (Vector3.Cross(forward, vDestDirH).y < 0.0f)	// 决定顺时针还是逆时针偏转
			{
				m_fTurnVel = -m_fTurnVel;
			}
	}

	/// <summary>
	/// 飞剑推行状态下上方朝向+左右朝向+pitch
	/// </summary>
	protected void SetHostDirAndUp_FlyPush(Vector3 vMoveDir, float fDeltaTime)
	{
		m_ECObj.SetObjAnimFlyUpDown(vMoveDir.y, true);
		Vector3 vDestDirH = vMoveDir;
		if (vDestDirH.y != 0.0f)
		{
			vDestDirH.y = 0.0f;
			vDestDirH.Normalize();
		}
		Vector3 vCurForward = m_Trans.forward;
		Vector3 vCurUp = m_Trans.up;
		Vector3 vCurForwardH = m_Trans.forward;
		if (vCurForwardH.y != 0.0f)
		{
			vCurForwardH.y = 0.0f;
			vCurForwardH.Normalize();
		}
		
		float fOldPitch = m_FlyInfo.m_fPushPitch;
		// 方向差异限制
		float fNewPitch = push_pitch_vel_flysword * fDeltaTime;
		m_FlyInfo.m_fPushPitch = 0.0f;
		
		// 是否可以达到想要的偏转
		float fAngNeed = 0.0f;
		float fAngOut = Vector3.Angle(vDestDirH, vCurForwardH);
		if (vDestDirH.magnitude > 0.00001f)
		{
			fAngNeed = m_fTurnVel * Math.Min(m_fTotaltimeTurn, fDeltaTime);
			if (fAngNeed > fAngOut)
			{
				fAngNeed = fAngOut;
			}
			else if (fAngNeed < -fAngOut)
			{
				fAngNeed = -fAngOut;
			}
			if (Mathf.Abs(fAngNeed) < 0.001f)
			{
				fAngNeed = 0.0f;
			}
			else
			{
				m_Trans.Rotate(Vector3.up, fAngNeed, Space.World);
			}
		}
	}

	/// <summary>
	/// 飞剑滑翔状态下上方朝向+左右朝向+pitch
	/// </summary>
	protected void SetHostDirAndUp_FlyGlide(float fMoveTime, Vector3 vMoveDir, float fDeltaTime)
	{
		// 计算方向，一定会有左右朝向的变化，其它根据是否改变来看
		Vector3 vDestDirH = vMoveDir;
		if (vDestDirH.y != 0.0f)
		{
			vDestDirH.y = 0.0f;
			vDestDirH.Normalize();
		}
		
		Vector3 vCurForward = m_Trans.forward;
		Vector3 vCurUp = m_Trans.up;
		Vector3 vCurForwardH = m_Trans.forward;
		if (vCurForwardH.y != 0.0f)
		{
			vCurForwardH.y = 0.0f;
			vCurForwardH.Normalize();
		}
		
		float fAngOut = Vector3.Angle(vDestDirH, vCurForwardH);
		
		// 根据Angle判断转完之后就要启动滑翔
		m_FlyInfo.m_fGlideSpan += fDeltaTime;
		float fAngSpan = Mathf.Abs(m_FlyInfo.m_fGlideVel * fDeltaTime);
		
		// 渐变有180度，所以要有pitch的控制
		if (vDestDirH.magnitude < 0.00001f || fAngOut < 5.0f || 
			(!m_FlyInfo.m_bGliding && fMoveTime < 0.6f) ||
			(m_FlyInfo.m_bGliding &&
			(m_FlyInfo.m_fGlideSpan >= m_FlyInfo.m_fGlideTime || // 超过时间
			fAngSpan >= fAngOut)))	// 不能超过偏角
		{
			// 滑翔要推动偏转的期间不要偏航
			if (m_fTimePlayed <= m_fTotaltimeTurn && vDestDirH.magnitude > 0.00001f)
			{
				m_Trans.Rotate(Vector3.up, m_fTurnVel * fDeltaTime, Space.World);
				vCurForwardH = m_Trans.forward;
				if (vCurForwardH.y != 0.0f)
				{
					vCurForwardH.y = 0.0f;
					vCurForwardH.Normalize();
				}
			}
			
			if (m_FlyInfo.m_bGliding)
			{
				m_FlyInfo.m_bGliding = false;
				m_FlyInfo.m_fCurPitch = 0.0f;
			}
			return;
		}
		
		float lean_ang = pitch_co_flysword;
		
		if (!m_FlyInfo.m_bGliding)
		{
			// 启动滑翔计算角度的方向
			m_FlyInfo.m_fGlideSpan = 0.0f;
			m_FlyInfo.m_fGlideTime = fAngOut * ang_vel_fly;
			if (m_FlyInfo.m_fGlideTime > fMoveTime)
			{
				m_FlyInfo.m_fGlideTime = fMoveTime;
			}
			
			if (Vector3.Cross(vCurForwardH, vDestDirH).y > 0.0f)
			{
				m_FlyInfo.m_fGlidePitch = -lean_ang * fAngOut;
				m_FlyInfo.m_fGlideAng = fAngOut;
			}
			else
			{
				m_FlyInfo.m_fGlidePitch = lean_ang * fAngOut;
				m_FlyInfo.m_fGlideAng = -fAngOut;
			}
			m_FlyInfo.m_fGlideVel = m_FlyInfo.m_fGlideAng / m_FlyInfo.m_fGlideTime;
			m_FlyInfo.m_bGliding = true;
		}
		
		{
			float leanOut = 1.0f - Mathf.Abs(fAngOut / m_FlyInfo.m_fGlideAng);
			ECUtility.a_Clamp(ref leanOut, -1.0f, 1.0f);
			
			float fAngInterAdd = m_FlyInfo.m_fGlideVel * fDeltaTime;
			if (fAngInterAdd > fAngOut)
			{
				fAngInterAdd = fAngOut;
			}
			else if (fAngInterAdd < -fAngOut)
			{
				fAngInterAdd = -fAngOut;
			}
			m_Trans.Rotate(Vector3.up, fAngInterAdd, Space.World);
			vCurForwardH = m_Trans.forward;
			if (vCurForwardH.y != 0.0f)
			{
				vCurForwardH.y = 0.0f;
				vCurForwardH.Normalize();
			}
			
			float lastCurPitch = m_FlyInfo.m_fCurPitch;
			
			if (leanOut > ECHPBehavior.sidle_co)
			{
				leanOut -= ECHPBehavior.sidle_co;
				leanOut = 1.0f - leanOut / ECHPBehavior.sidle_co_r;
				
				m_FlyInfo.m_fCurPitch = m_FlyInfo.m_fGlidePitch * leanOut;
			}
			else
			{
				leanOut /= ECHPBehavior.sidle_co;
				
				
				m_FlyInfo.m_fCurPitch = m_FlyInfo.m_fCurPitch * (1.0f - leanOut) + m_FlyInfo.m_fGlidePitch * leanOut;
			}
			ECUtility.a_Clamp(ref m_FlyInfo.m_fCurPitch, -ECHPBehavior.lean_max_ang, ECHPBehavior.lean_max_ang);
			float lean_inc = m_FlyInfo.m_fCurPitch - lastCurPitch;
			if ((lean_inc <= -0.0001f || lean_inc >= 0.0001f) && m_ECObj.OrientationType == TurnType.TP_Normal)
			{
				m_Trans.Rotate(vCurForwardH, lean_inc, Space.World);
			}
			else
			{
				lean_inc = 0.0f;
			}
		}
	}
	
	public void OnStopJump(bool bMoveEnd)
	{
		m_iJumpCount = 0;
		m_fJumpVertSpeed = 0.0f;
		m_ECObj.SetObjStopJump(bMoveEnd);
	}
	
	public void OnStopGlide(bool bMoveEnd)
	{
		EnableRadialBlur(false);
		m_ECObj.SetObjStopGlide(bMoveEnd);
		
		// 恢复之前保存的MoveState
		m_ECObj.RecoverGlideMoveState();
		m_bGlideLastFrameRush = true; // 恢复默认
		m_fGlideRushLandSwitchTime = 0.0f;
	}
	
	public void EnableRadialBlur(bool bEnable)
	{
		// 目前先以固定Find为准
		GameObject camRoot = GameObject.Find("Main Camera Root");
		GameObject cam = ECUnityHelper.FindChild(camRoot, "Main Camera") as GameObject;
		PostProcessSetSBW psSet = cam.GetComponent("PostProcessSetSBW") as PostProcessSetSBW;
		if(psSet != null)
		{
			psSet.isFly = bEnable;
		}
	}
	
	public bool IsMeetSteepSlope(Vector3 vOldPos, Vector3 vNewPos)
	{
		float fDeltaY = vNewPos.y - vOldPos.y;
		if (fDeltaY < 0.0f)
		{
			// 下降应该也是很平的也返回
			return false;
		}
		float fDeltaH = ECUnityHelper.GetMagnitudeH(vNewPos - vOldPos);
		return fDeltaY / fDeltaH > ECUtility.s_MoveMeetSlope;
	}
	
	#region ECHPBehavior
	protected struct FLYINFO
	{
		public bool m_bGliding;
		public float m_fGlideTime;
		public float m_fGlideSpan;
		public float m_fGlideAng;
		public float m_fGlideVel;
		public float m_fGlidePitch;
		public float m_fCurPitch;
		public float m_fPushPitch;
		public float m_fPushLean;
		
		public void Reset()
		{
			m_bGliding = false;
			
			m_fGlideTime = 0.0f;
			m_fGlideSpan = 0.0f;
			m_fGlideAng = 0.0f;
			m_fGlideVel = 0.0f;
			m_fGlidePitch = 0.0f;
			m_fCurPitch = 0.0f;
			m_fPushPitch = 0.0f;
			m_fPushLean = 0.0f;
		}
	};
	
	protected Transform m_Trans;
	protected Transform m_OnGroundTrans;									// 角色刚体的位置
	protected Transform m_ShadowTrans;
	
	protected Vector3 m_vDir = Vector3.forward;
	
	protected float m_fSpeed;
	
	protected float m_fTimePlayed;
	
	// 特殊跳跃相关变量
	protected float m_fSpecJumpSpeedV;
	protected float m_fSpecJumpUpG;
	protected float m_fSpecJumpDownG;
	protected float m_fSpecJumpMaxTime;
	
	// 自由落相关变量
	protected float m_fJumpOrFreefallDur;
	protected float m_fGlideRushLandSwitchTime;

    protected float m_fJumpVertSpeed;
    protected int m_iJumpCount;
	
	// 三角函数计算出方向用
	protected float m_fTurnVel;
	protected float m_fTotalTurnAngle;
	protected float m_fTotaltimeTurn;
	
	protected Vector3 m_vLastSyncPos = Vector3.zero;
	
	// flysword滑行模式相关参数
	protected FLYINFO m_FlyInfo;
	
	// gilde模拟半推进半滑翔中一度停顿，此标志负责记录竟是半推进还是滑翔
	protected bool m_bGlideLastFrameRush = true;

    protected bool m_bIsSkillMove;
#endregion
}
