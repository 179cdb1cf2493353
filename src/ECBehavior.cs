/*
 * Base class for timed movement behaviors, each advanced by Tick and tied to one
 * ECObjectComponent. It holds the completion callback, the behavior type and subtype, and a
 * validity flag that ECBehaviorCache resets when it pools an instance. AdjustOrientation tilts
 * either the object or its ground-position node to match the ground slope sampled by ECUtility.
 * While moving, it blends each new ground normal into the stored one so the tilt changes smoothly.
 */
using UnityEngine;

public abstract partial class ECBehavior
{
    public virtual ECObjectComponent ECObj
    {
        get { return m_ECObj; }
        set { m_ECObj = value; }
    }
    public BehaviorType Type
    {
        get { return m_Type; }
    }
    public BehaviorFinishState FinishState
    {
        get { return m_FinishState; }
    }
    public OnBehaviorFinsh OnFinish
    {
        get { return m_onFinish; }
        set { m_onFinish = value; }
    }
    /// <summary>
    /// Fires the callback with Clear before dropping it, so a listener is told when it is replaced
    /// or cancelled. With no callback set it does nothing.
    /// </summary>
    public void ClearOnFinish()
    {
        if (m_onFinish != null)
        {
            m_onFinish(BehaviorFinishState.Clear);
            m_onFinish = null;
        }
    }
    /// <summary>
    /// Passing the delegate that is already set keeps it and fires nothing. A different delegate,
    /// including null, first makes the old one receive Clear.
    /// </summary>
    public void ChangeOnFinish(OnBehaviorFinsh onFinish)
    {
        if (m_onFinish != onFinish)
            ClearOnFinish();
        m_onFinish = onFinish;
    }
    public bool IsValid
    {
        get { return m_valid; }
        set { m_valid = value; }
    }
    public BehaviorSubType SubType
    {
        get { return m_eSubType; }
        set { m_eSubType = value; }
    }
    public virtual void OnRemoved(bool replace, int param) { }
    public virtual void DragToDestPos() { }
    public virtual bool IsMovingHorizontal() { return false; }
    public abstract bool Tick(float dt);
    /// <summary>
    /// OrientationType 0 turns tilting off. When stopped, the slope is sampled directly. When
    /// moving, the stored normal is smoothed and then split into up and forward vectors around a
    /// horizontal right axis. Type 1 tilts the object and keeps the ground node upright; any other
    /// nonzero type does the reverse.
    /// </summary>
    protected void AdjustOrientation(bool bStop)
    {
        if (m_ECObj.OrientationType == 0)
        {
            return;
        }
        GameObject go = m_ECObj.gameObject;
        GameObject goGroundPos = m_ECObj.GetGroundPosNode();
        Vector3 pos = go.transform.position;
        Vector3 dir = go.transform.forward;
        // The sample point is raised by s_MoveRaiseHei and the facing is flattened to horizontal
        // before the ground queries.
        pos.y += ECUtility.s_MoveRaiseHei;
        dir.y = 0.0f;
        dir.Normalize();
        Vector3 normalVector, upVector, rightVector;
        if (bStop)
        {
            ECUtility.GetSlopeGroundDirAndNormal(pos, dir, out upVector, out normalVector);
            ECUtility.GetSupportPlaneNormal(pos, 0.0f, out m_vCurGroundNormal);
        }
        else
        {
            Vector3 vNLast;
            ECUtility.GetSupportPlaneNormal(pos, 0.0f, out vNLast);
            // Keeps 85% of the previous normal and adds 15% of the new sample. A sudden change in
            // slope therefore takes several ticks to show in full.
            m_vCurGroundNormal = Vector3.Normalize(m_vCurGroundNormal * 0.85f + vNLast * 0.15f);
            rightVector = Vector3.Normalize(Vector3.Cross(Vector3.up, dir));
            // Removes the normal's component along the right axis, so up stays in the vertical
            // plane that contains the facing direction.
            upVector = m_vCurGroundNormal - Vector3.Dot(m_vCurGroundNormal, rightVector) * rightVector;
            normalVector = Vector3.Normalize(Vector3.Cross(rightVector, upVector));
        }
        if (m_ECObj.OrientationType == 1)
        {
            go.transform.up = upVector;
            go.transform.forward = normalVector;
            goGroundPos.transform.up = Vector3.up;
            goGroundPos.transform.forward = dir;
        }
        else
        {
            go.transform.up = Vector3.up;
            go.transform.forward = dir;
            goGroundPos.transform.up = upVector;
            goGroundPos.transform.forward = normalVector;
        }
    }
    protected ECObjectComponent m_ECObj;
    protected OnBehaviorFinsh m_onFinish;
    protected BehaviorType m_Type = BehaviorType.Invalid;
    protected BehaviorSubType m_eSubType;
    protected FlyUpDown m_eFlyUpDown;
    protected BehaviorFinishState m_FinishState;
    protected Vector3 m_vCurGroundNormal;
    protected bool m_valid = true;
}
