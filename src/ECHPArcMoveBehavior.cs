/*
 * Moves an object around a circular arc about a center point at a given linear speed. SetData
 * turns the distance and speed into a duration and a signed angular velocity. TickInternal runs
 * after the base tick succeeds: it rotates about the vertical axis through the center, corrects
 * the height, and faces the object along its motion. It also pushes the move to the server on
 * set-up, on landing, when a shared timer runs long, or when the m_bSync flag is set.
 */
using UnityEngine;

public class ECHPArcMoveBehavior : ECHPBehavior
{
    private Vector3 m_vDest;
    private Vector3 m_vO;
    private float m_fAngularVelocity;
    private float m_ftime;
    private bool m_bSync = false;

    private ECHPArcMoveBehavior()
    {
        m_Type = BehaviorType.HPArcMove;
    }

    public static ECHPArcMoveBehavior Create()
    {
        return new ECHPArcMoveBehavior();
    }

    public void SetData(BehaviorSubType eSubType, Vector3 vDest, Vector3 vO, float s, OnBehaviorFinsh onFinish)
    {
        ChangeOnFinish(onFinish);

        m_eSubType = eSubType;
        m_vDest = vDest;
        m_vO = vO;
        m_fSpeed = s;
        CheckSubType();

        Vector3 vCurPos = m_Trans.position;
        // The turn direction is taken from the cross product of the unflattened vectors, before
        // the y values are cleared below.
        Vector3 vNormalDirection = Vector3.Cross(vCurPos - m_vO, vDest - m_vO);
        if (m_eSubType != BehaviorSubType.StartFly && m_eSubType != BehaviorSubType.Flying)
        {
            vCurPos.y = 0.0f;
            vO.y = 0.0f;
            vDest.y = 0.0f;
        }
        // Vector3.Angle lies between 0 and 180 degrees, so the arc always takes the shorter way
        // round. Example: radius 5 and a 90° angle at speed 2.5 give a time of 1.5708 × 5 / 2.5 ≈
        // 3.14 s and an angular speed of 0.5 rad/s.
        float fAngle = Vector3.Angle(vCurPos - vO, vDest - vO) * Mathf.Deg2Rad;
        m_ftime = fAngle * (vCurPos - vO).magnitude / s;
        m_fAngularVelocity = (vNormalDirection.y > 0.0f ? 1 : -1) * s / (vCurPos - vO).magnitude;

        // push to server..
        SyncPushMoveToServer(false);
        m_bSync = false;
    }

    /// <summary>
    /// Restarts the arc from the current position with the same destination, center and callback,
    /// so the time left is recomputed for the new speed.
    /// </summary>
    public void ChangeSpeed(float s)
    {
        SetData(m_eSubType, m_vDest, m_vO, s, m_onFinish);
    }

    protected override bool TickInternal(float dt)
    {
        if (!base.TickInternal(dt))
        {
            return false;
        }
        // calculate time when dt comes too big
        m_ftime -= dt;
        // The remaining time is counted down by dt, so a long frame ends the move instead of
        // rotating past the destination.
        if (m_ftime <= 0.0f)
        {
            return OnMoveEnd(true);
        }

        Vector3 vPosLast = m_Trans.position;
        m_Trans.RotateAround(m_vO, Vector3.up, dt * m_fAngularVelocity * Mathf.Rad2Deg);
        Vector3 vDir = m_Trans.position - vPosLast;
        vDir.y = 0.0f;

        // process height
        vPosLast = m_Trans.position;
        bool bGround = false;
        bool bWater = false;
        float fGroundY = vPosLast.y;
        bool bHasHeight;
        bool bMapHeigt;
        bool bAdjust;

        vPosLast.y = CheckSetPosHeight(false, vPosLast, out bHasHeight, false, out bMapHeigt, out fGroundY, out bGround, out bWater, out bAdjust, m_Trans.position.y, 0, 1f);
        SetPos(vPosLast, fGroundY);

        // The facing is updated only when the object actually moved horizontally, so it is never
        // set to a zero vector.
        if (vDir != Vector3.zero)
        {
            // set direction..
            m_Trans.forward = vDir;
        }

        if (bGround || ECHostComponentInfo.m_fSyncPushMoveTimer > 0.5f || m_bSync)
        {
            m_bSync = false;
            SyncPushMoveToServer(false);
        }

        return false;
    }
}
