/*
 * Moves this object's transform at a constant speed toward a destination each frame, can hold it
 * on the ground, and chains further destinations through a queue. MoveTo either starts a new leg
 * or, while a leg is running and not told to break, appends the point to the queue.
 * MoveAlongWaypoints resets the state and feeds every point through MoveTo. Update advances by
 * speed times frame time, pops the next queued point on arrival, and reports the end through the
 * callback. The callback gets true when it is replaced or the object is destroyed, and false when
 * the route ends normally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneObjMove : MonoBehaviour
{
    public bool IsMoving
    {
        get { return m_bMoving; }
    }
    private bool m_bMoving = false;
	private Vector3 m_vDestPos;
	private Vector3 m_vDestDir;
    private float  m_fSpeed;
	private float  m_fDist;
	private bool m_bToGround;
    private Action<bool> m_cbFinish;

    List<Vector3> m_Waypoints = new List<Vector3>();

    public void MoveTo( Vector3 vPos, float fSpeed, bool bToGround, bool bBreakLastDest, Action<bool> cb )
	{
        Vector3 vOldPos = transform.position;
        // Only the horizontal distance is tested: a target within 0.001 of the current position is
        // treated as reached, and any running movement is left untouched.
        if (ECUnityHelper.GetMagnitudeH(vPos - vOldPos) < 0.001f)
        {
            if (null != cb)
            {
                cb.Invoke(true);
            }
            return;
        }

        if (fSpeed <= 0)
        {
            if (null != cb)
            {
                cb.Invoke(true);
            }
            return;
        }

        // While a leg is running, bBreakLastDest=true empties the queue and falls through to
        // replace the current leg. False appends vPos to the queue and swaps in the new callback,
        // so the current leg carries on.
        if (m_bMoving)
        {
            if (bBreakLastDest)
            {
                m_Waypoints.Clear();
            }
            else
            {
                m_Waypoints.Add(vPos);
                if (null != m_cbFinish)
                {
                    m_cbFinish.Invoke(true);
                }
                m_cbFinish = cb;
                return;
            }
        }

        m_vDestPos = vPos;
		m_vDestDir = m_vDestPos - vOldPos;
		m_vDestDir.Normalize();
		m_fSpeed = fSpeed;
        // The remaining distance is the full 3D length, while the early-out above used the
        // horizontal length only.
        m_fDist  = (m_vDestPos - vOldPos).magnitude;
		m_bMoving = true;
		m_bToGround = bToGround;
        if (null != m_cbFinish)
        {
            m_cbFinish.Invoke(true);
        }
        m_cbFinish = cb;
	}

    public void MoveAlongWaypoints(Vector3[] waypoints, float fSpeed, bool bToGround, Action<bool> cb)
    {
        if (waypoints.Length == 0)
        {
            if (null != cb)
            {
                cb.Invoke(true);
            }
            return;
        }

        // The current route is dropped first; the first waypoint starts a new route and the rest
        // queue behind it.
        m_Waypoints.Clear();
        // Clearing the flag makes the first MoveTo call below start a leg directly; later calls
        // find a leg running and are queued.
        m_bMoving = false;
        for(int i=0; i<waypoints.Length; i++)
        {
            MoveTo(waypoints[i], fSpeed, bToGround, i == 0, null);
        }

        if (null != m_cbFinish)
        {
            m_cbFinish.Invoke(true);
        }
        m_cbFinish = cb;
    }

	private void OnDestroy()
	{
        if (null != m_cbFinish)
        {
            m_cbFinish.Invoke(true);
            m_cbFinish = null;
        }
    }

	private void Update()
	{
        if (!m_bMoving)
        {
            return;
        }
		float fDt = EntryPoint.DeltaTime;
		float fMove = fDt * m_fSpeed;
		// When this frame's step covers the rest of the leg, the object snaps to the destination.
		// Example: speed 5 and dt 0.1 give a step of 0.5; with 0.3 left it snaps, and the extra
		// 0.2 is not carried into the next leg.
		if ( fMove >= m_fDist)
		{
			SetPos( m_vDestPos );
			SetDir( m_vDestDir );
            if (m_Waypoints.Count > 0)
            {
                Vector3 vNewDest = m_Waypoints[0];
                m_Waypoints.RemoveAt(0);
                m_vDestPos  = vNewDest;
                // The next leg's direction and length are measured from the actual snapped
                // position, which may already be ground-adjusted.
                m_vDestDir = m_vDestPos - GetPos();
                m_vDestDir.Normalize();
                m_fDist     = (m_vDestPos - GetPos()).magnitude;
            }
            else
            {
                m_bMoving = false;
                if (null != m_cbFinish)
                {
                    m_cbFinish.Invoke(false);
                    m_cbFinish = null;
                }
            }
		}
		else
		{
			Vector3 vPos = GetPos();
			m_fDist -= fMove;
			vPos += m_vDestDir * fMove;
			SetPos ( vPos );
			
			
			// The heading eases toward the travel direction at 85% of the current forward plus 15%
			// of the target each frame, so turns spread over several frames and their rate depends
			// on frame rate.
			Vector3 newdir = Vector3.Normalize ( GetDir() * 0.85f + m_vDestDir * 0.15f );
			SetDir ( newdir );

		}
	}
	
	private Vector3 GetPos()
	{
		return transform.position;
	}
	
	private Vector3 GetDir()
	{
		return transform.forward;
	}
	
	private void SetPos( Vector3 vPos )
	{
		if ( m_bToGround )
		{
			// When grounding, the probe starts 2.5 above the point and y is then replaced by the
			// support height, so the destination's own y is not kept.
			vPos.y += 2.5f;
			float fLand = ECUtility.GetSupportPlaneHeight( vPos, 0, false);
			vPos.y = fLand;
		}
		transform.position = vPos;
	}
	private void SetDir( Vector3 vDir )
	{
		
		//方向错误时会报错
		transform.forward = vDir;
	}
}
