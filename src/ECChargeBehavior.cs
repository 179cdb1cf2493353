/*
 * Moves an object in a straight line to a destination over a fixed time. SetData resolves the
 * destination height, computes a constant velocity and records the finish time. Tick then steps
 * the position each frame and snaps to the destination once that time has passed. ChangeTargetPos
 * can retarget a move in progress without changing its finish time. Instances come from
 * ECBehaviorCache when one is pooled.
 */
using UnityEngine;

public class ECChargeBehavior : ECBehavior
{
    private Vector3 _Destination = new Vector3(0, 0, 0);
    private Vector3 _Velocity = new Vector3(0, 0, 0);
    private float _FinishedTime = 0;
    protected bool _bHostPlayer = false;

    protected float _fExt = 0;
    protected float _fAboveH1 = 0;
    protected float _fAboveH2 = 0;
    protected float _fAboveHFinal = 0;
    protected int _idSkill = 0;

    private ECChargeBehavior()
    {
        m_Type = BehaviorType.Charge;
    }

    public bool IsHostPlayer
    {
        get
        {
            return _bHostPlayer;
        }
        set
        {
            _bHostPlayer = value;
        }
    }

    public int Skill
    {
        get
        {
            return _idSkill;
        }
        set
        {
            _idSkill = value;
        }
    }

    public static ECChargeBehavior Create()
    {
        ECChargeBehavior ret = (ECChargeBehavior)ECBehaviorCache.Instance.GetBehavior(BehaviorType.Charge);
        if (ret == null)
        {
            ret = new ECChargeBehavior();
        }
        return ret;
    }

    public override void DragToDestPos()
    {
        if (m_ECObj != null)
        {
            m_ECObj.transform.position = _Destination;
        }
    }

    /// <summary>
    /// ECObj must be set before this call, because the current position is read from it. A time of
    /// 0 or less fires Clear, marks the behavior invalid and returns false. A time below 0.01 s
    /// places the object at the destination at once, clears the callback and returns false.
    /// </summary>
    public bool SetData(bool bHostPlayer, int idSkill, BehaviorSubType eSubType, Vector3 vDest, float time, OnBehaviorFinsh onFinish, float fExt = 0, float fAboveH1 = 0, float fAboveH2 = 0, float fAboveHFinal = 0)
    {
        if (time <= 0.0f)
        {
            Debug.LogWarning("Move time can not be 0 !!!!");
            if (onFinish != null)
            {
                onFinish(BehaviorFinishState.Clear);
            }
            IsValid = false;
            return false;
        }

        IsHostPlayer = bHostPlayer;
        ChangeOnFinish(onFinish);
        Skill = idSkill;
        m_eSubType = eSubType;

        // record height parameters
        _fExt = fExt;
        _fAboveH1 = fAboveH1;
        _fAboveH2 = fAboveH2;
        _fAboveHFinal = fAboveHFinal;

        Vector3 vPos = m_ECObj.transform.position;

        float fDestHeight = vDest.y;
        // The host player's height comes from GetDestPosHeightFromCurPos. Other objects query the
        // support plane only when _fAboveHFinal is positive; otherwise the height of vDest is
        // kept.
        if (IsHostPlayer)
        {
            fDestHeight = ECUtility.GetDestPosHeightFromCurPos(vDest, vPos, 1.0f, _fExt, _fAboveH1, _fAboveH2, _fAboveHFinal);
        }
        else if (_fAboveHFinal > 0)
        {
            Vector3 v = vDest;
            v.y += _fAboveHFinal;
            fDestHeight = ECUtility.GetSupportPlaneHeight(v, _fExt);
        }

        // make sure the height..
        if (m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.Flying)
        {
            if (vDest.y < fDestHeight)
            {
                vDest.y = fDestHeight;
            }
        }
        else
        {
            vDest.y = fDestHeight;
        }
        _Destination = vDest;

        if (time < 0.01f)
        {
            m_ECObj.transform.position = _Destination;
            IsValid = false;
            ClearOnFinish();
            return false;
        }

        Vector3 posDelt = vDest - vPos;
        // Example: a destination 10 units away with time 2 gives a velocity of 5 units per second
        // toward it.
        _Velocity = posDelt / time;
        _FinishedTime = Time.time + time;
        return true;
    }

    /// <summary>
    /// Unlike SetData, non-host objects always query the support plane here. The finish time is
    /// kept, and the velocity is recomputed from the time left: 4 units to go with 0.5 s left gives
    /// 8 units per second.
    /// </summary>
    public void ChangeTargetPos(Vector3 vDest)
    {
        Vector3 vPos = m_ECObj.transform.position;
        float fDestHeight = vPos.y;
        if (IsHostPlayer)
        {
            fDestHeight = ECUtility.GetDestPosHeightFromCurPos(vDest, vPos, 1.0f, _fExt, _fAboveH1, _fAboveH2, _fAboveHFinal);
        }
        else
        {
            Vector3 v = vDest;
            v.y += _fAboveHFinal;
            fDestHeight = ECUtility.GetSupportPlaneHeight(v, _fExt);
        }

        // make sure the height..
        if (m_eSubType == BehaviorSubType.StartFly || m_eSubType == BehaviorSubType.Flying)
        {
            if (vDest.y < fDestHeight)
            {
                vDest.y = fDestHeight;
            }
        }
        else
        {
            vDest.y = fDestHeight;
        }

        _Destination = vDest;

        Vector3 posDelt = vDest - vPos;
        float dt = _FinishedTime - Time.time;
        // With under 0.05 s left, the object jumps to the new destination, and a zero finish time
        // makes the next Tick report completion.
        if (dt < 0.05f)
        {
            m_ECObj.transform.position = _Destination;
            _FinishedTime = 0.0f;
            return;
        }

        _Velocity = posDelt / dt;
    }

    public override void OnRemoved(bool replace, int param)
    {

    }

    /// <summary>
    /// Returns true once the finish time is reached, after placing the object exactly on the
    /// destination. Until then it moves by velocity × dt.
    /// </summary>
    public override bool Tick(float dt)
    {
        if (_FinishedTime <= Time.time)
        {
            m_ECObj.transform.position = _Destination;
            return true;
        }
        m_ECObj.transform.position += _Velocity * dt;
        return false;
    }
}
