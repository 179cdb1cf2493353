/*
 * Moves an object's transform in a straight line toward a destination at a fixed speed, optionally
 * turning toward the motion and keeping its shadow and ground-marker children on the support
 * plane. Assigning ECObj caches the transform and those children and samples the ground normal.
 * SetData must come after that assignment, since it reads the transform to derive direction,
 * distance and vertical speed. Tick then steps by speed times dt through SetPos until a step
 * covers the remaining distance.
 */
using System;
using UnityEngine;

public class ECMoveBehavior : ECBehavior
{
	// 目的地坐标
	Vector3 m_vDest;

	// 速度
	float m_fSpeed;

	// 方向
	Vector3 m_vDir;

	// 剩余距离
	float m_fDist;

	Transform m_Trans;

	// the transform which is considered the shadow
	Transform m_ShadowTrans;

	// the transform which is considered someone actor on ground
	Transform m_OnGroundTrans;

	// 纵向速度
	float m_speedY;

	bool m_bProjShadow;

	bool m_bToGround;

	bool m_bTurnWhenMove;

	ECMoveBehavior()
	{
		m_Type = BehaviorType.Move;
	}

	public override bool IsMovingHorizontal()
	{
		return ECUnityHelper.GetMagnitudeH(m_vDir) > 0.0f;
	}

	/// <summary>
	/// Rebinding, or a missing shadow, rescans the direct children: the first named OnGroundPosNode
	/// becomes the ground marker with its local rotation reset, and the first characterShadow found
	/// under any other child becomes the shadow.
	/// </summary>
	public override ECObjectComponent ECObj
	{
		set
		{
			bool bResetShadow = false;
			if (m_ECObj != value)
			{
				m_ECObj = value;
				m_Trans = m_ECObj ? m_ECObj.gameObject.transform : null;
				bResetShadow = true;
			}
			else if (null == m_ShadowTrans)
			{
				bResetShadow = true;
			}

			if (bResetShadow)
			{
				GameObject goShadow = null;
				GameObject goGround = null;

				if (m_ECObj)
				{
					if (m_ECObj.gameObject.transform.childCount > 0)
					{
						int amount = m_ECObj.gameObject.transform.childCount;

						for (int i = 0; i < amount; i++)
						{
							Transform child = m_ECObj.gameObject.transform.GetChild(i);

							if (child.name == "OnGroundPosNode")
							{
								if (goGround == null)
								{
									goGround = child.gameObject;

									// 兼容老坐骑
									if (goGround != null)
									{
										goGround.transform.localRotation = Quaternion.Euler(Vector3.zero);
									}
								}
							}
							else if (child != null)
							{
								if (goShadow == null)
								{
									goShadow = LuaInterface.LuaStatic.FindChildDirect_NotClone(child.gameObject, "characterShadow", false);
								}
							}
						}
					}
				}

				m_ShadowTrans = goShadow ? (goShadow.transform) : null;
				m_OnGroundTrans = goGround ? (goGround.transform) : null;
			}

			if (m_ECObj != null)
			{
				// Samples the ground normal from 1.5 above the object's origin.
				Vector3 vCenter = m_ECObj.gameObject.transform.position;
				vCenter.y += 1.5f;

				Vector3 vNormal;
				ECUtility.GetSupportPlaneNormal(vCenter, 0, out vNormal);

				m_vCurGroundNormal = vNormal;
			}
		}
	}

	/// <summary>
	/// Reuses a cached Move behavior when the cache returns one.
	/// </summary>
	public static ECMoveBehavior Create()
	{
		ECMoveBehavior beh = (ECMoveBehavior)(ECBehaviorCache.Instance.GetBehavior(BehaviorType.Move));
		if (beh == null)
		{
			beh = new ECMoveBehavior();
		}

		return beh;
	}

	/// <summary>
	/// Snaps straight to the destination, without ground projection or shadow update.
	/// </summary>
	public override void DragToDestPos()
	{
		if (m_ECObj != null)
		{
			m_ECObj.transform.position = m_vDest;
		}
	}

	public void SetData(
		BehaviorSubType eSubType, // 移动类型
		Vector3 vDest, // 目的地，如果和当前坐标同，下面的移动方向或沿当前朝向
		float s, // 移动速度
		bool bProjShadow, // 否跟随阴影位置
		bool bToGround, // 否同步真实接地的位置
		bool bTurnWhenMove,
		OnBehaviorFinsh onFinish // 结束后调用
		)
	{
		// 移动类型
		m_eSubType = eSubType;

		ChangeOnFinish(onFinish);
		m_vDest = vDest;
		m_fSpeed = s;
		m_bProjShadow = bProjShadow;
		m_bToGround = bToGround;
		m_bTurnWhenMove = bTurnWhenMove;

		Vector3 vDir = vDest - m_Trans.position;

		if (m_eSubType == BehaviorSubType.Move)
		{
			vDir.y = 0f;
		}

		m_vDir = Vector3.Normalize(vDir);
		m_fDist = vDir.magnitude;

		if(m_eSubType == BehaviorSubType.Move)
		{
			if (m_fDist > 0.05f && m_fSpeed > 0.0f)
			{
				// For Move the direction is horizontal and the height difference is spread over
				// the travel time. Example: 10 units at speed 5 take 2 seconds, so a destination 4
				// higher gives 2 per second upward.
				m_speedY = (vDest.y - m_Trans.position.y) / (m_fDist / m_fSpeed);
			}
		}
		else
		{
			m_speedY = 0f;
		}
	}

	public override bool Tick(float dt)
	{
		float fDist = dt * m_fSpeed;
		// A step that covers the remaining distance snaps to the destination and ends.
		if (fDist >= m_fDist)
		{
			// 到达目的地，结束
			SetPos(m_vDest);

			if (m_bTurnWhenMove)
			{
				SetDir(m_vDir, true);
			}

			return true;
		}

		m_fDist -= fDist;

		Vector3 pos = m_Trans.position;

		pos += fDist * m_vDir;
		pos.y += m_speedY * dt;

		SetPos(pos);

		// 转身角度计算
		if (m_bTurnWhenMove)
		{
			Vector3 oridir = m_Trans.forward;
			// Turning eases the facing 15 percent toward the move direction each tick.
			Vector3 tarDir = Vector3.Normalize(oridir * 0.85f + m_vDir * 0.15f);
			SetDir(tarDir, false);
		}

		return false;
	}

	protected void SetPos(Vector3 vPos)
	{
		m_Trans.position = vPos;

		if (m_bProjShadow)
		{
			// Samples the support plane from 2.5 above, so ground somewhat above the object is
			// still found; with m_bToGround the object itself is placed on it, otherwise only the
			// shadow and ground marker are.
			vPos.y += 2.5f;
			float groundY = ECUtility.GetSupportPlaneHeight(vPos, 0, false);

			vPos.y = groundY;
		}

		if (m_bToGround)
		{
			m_Trans.position = vPos;
		}

		if (m_ShadowTrans != null)
		{
			m_ShadowTrans.position = vPos;
		}

		if (m_OnGroundTrans != null)
		{
			m_OnGroundTrans.position = vPos;
		}
	}

	protected void SetDir(Vector3 dir, bool bStop)
	{
		m_Trans.forward = dir;

		// AdjustOrientation is told whether the move has stopped.
		AdjustOrientation(bStop);
	}
};
