/*
 * Moves an object along a scripted two-phase jump: a rise that decelerates to rest at a peak, then
 * a fall that accelerates down to the destination height. Horizontal motion stays steady across
 * both phases. SetData checks the timings and derives velocities and accelerations. Tick advances
 * the elapsed time in the current phase and places the object. ChangeTargetPos retargets mid-jump
 * by recomputing the fall and the horizontal rate. Create takes an instance from the behaviour
 * cache or builds one with the private constructor.
 */
using UnityEngine;

public class ECSpecJumpBehavior : ECBehavior
{
    public enum JUMP_PHASE
    {
        JP_UPWARD,
        JP_DOWNWARD,
        JP_END
    }

    public int Skill
    {
        get { return _idSkill; }
        set { _idSkill = value; }
    }

    public static ECSpecJumpBehavior Create()
    {
        ECSpecJumpBehavior behavior = (ECSpecJumpBehavior)ECBehaviorCache.Instance.GetBehavior(BehaviorType.SpecJump);
        if (behavior == null)
        {
            behavior = new ECSpecJumpBehavior();
        }

        return behavior;
    }

	public override void DragToDestPos(){
		if(m_ECObj != null){
			m_ECObj.transform.position = _Destination;
		}
	}
	
	public void ChangeTargetPos( Vector3 vDest){
		// Retargeting to the same point does nothing.
		if(vDest == _Destination){
			return;
		}
		
		_Destination = vDest;
		
		// 重新计算运动参数变量 也就是这些变量的计算属性都依赖于_Destination
		_StopHeight = _Destination.y;
		
		if(_DownTime > 0.0f){
			// Only the fall is recomputed. The rise keeps its parameters because it ends at
			// _MaxHeight, which does not depend on the destination.
			_DownAcceleration = (2f * (_MaxHeight - _StopHeight)) / (_DownTime * _DownTime);
		}
		
		if(_DownTime + _UpwardTime > 0.0f){
			// Measured from the current position over the time left in the jump, so the horizontal
			// movement still finishes together with both phases.
			float fRemain = (_CurPhase == JUMP_PHASE.JP_UPWARD ? _UpwardTime + _DownTime : _DownTime) - _LastScecond;
			if(fRemain > 0.0f){
				_HoriVelocity = (_Destination - m_ECObj.transform.position) / fRemain;
			}
		}
	}

    public bool SetData(int idSkill, Vector3 dest, bool bDestYNeedFix, float up_height, float total_time, float upward_time, OnBehaviorFinsh on_finish)
    {
        // Rejected timings report Clear to the callback and mark the behaviour invalid.
        if (total_time <= 0.0f || upward_time < 0.0f || upward_time > total_time)
        {
            if (on_finish != null)
            {
                on_finish(BehaviorFinishState.Clear);
            }
            IsValid = false;
            return false;
        }

        Skill = idSkill;
        // 如果Y值超限,则转换为最大值
        if (dest.y > ECGameInst.MaxFlyHei)
        {
            dest.y = ECGameInst.MaxFlyHei;
        }
        if (bDestYNeedFix)
        {
            // The support-plane height is queried from 50 units above the destination, and the
            // result replaces the destination's y.
            dest.y = dest.y + 50.0f;
            _Destination = dest;
            _Destination.y = ECUtility.GetSupportPlaneHeight(dest, 0.0f, false);
        }
        else
        {
            _Destination = dest;
        }
        _StartPos = m_ECObj.transform.position;
        _StopHeight = _Destination.y;
        _MaxHeight = up_height + _StartPos.y;
        if (_MaxHeight > ECGameInst.MaxFlyHei)
        {
            _MaxHeight = ECGameInst.MaxFlyHei;
        }

        _CurPhase = JUMP_PHASE.JP_UPWARD;

        _UpwardTime = upward_time;
        if (_UpwardTime > 0.0f)
        {
            // A constant deceleration from v0 = 2h/T reaches zero at time T and height h. With h 4
            // and T 1, v0 and the deceleration are both 8, and at 0.5 s the object is 3 above its
            // start.
            _UpAcceleration = (2f * up_height) / (_UpwardTime * _UpwardTime);
            _StartYVelocity = (2f * up_height) / _UpwardTime;
        }
        else
        {
            _UpAcceleration = 0.0f;
            _StartYVelocity = 0.0f;
            // A zero rise time skips straight to the fall.
            _CurPhase = JUMP_PHASE.JP_DOWNWARD;
        }

        _DownTime = total_time - _UpwardTime;
        if (_DownTime > 0.0f)
        {
            // Falling from rest at _MaxHeight reaches _StopHeight at exactly _DownTime. For
            // example, a drop of 8 over 2 s needs acceleration 4.
            _DownAcceleration = (2f * (_MaxHeight - _StopHeight)) / (_DownTime * _DownTime);
        }
        else
        {
            _DownAcceleration = 0.0f;
        }

        // This rate spans the whole jump, so the object reaches the destination's horizontal
        // position as both phases end.
        _HoriVelocity = (_Destination - m_ECObj.transform.position) / total_time;

        ChangeOnFinish(on_finish);

        _LastScecond = 0.0f;

        return true;
    }

    public override bool Tick(float dt)
    {
        Vector3 vOffset = _HoriVelocity * dt;
        Vector3 vDestination = m_ECObj.transform.position + vOffset;
        _LastScecond += dt;

        if (_CurPhase == JUMP_PHASE.JP_UPWARD)
        {
            float dist = _StartYVelocity * _LastScecond - 0.5f * _UpAcceleration * _LastScecond * _LastScecond + _StartPos.y;

            bool bFlyEnd = _StartYVelocity <= _UpAcceleration * _LastScecond;
            if (bFlyEnd == false && dist <= ECGameInst.MaxFlyHei)
            {
                vDestination.y = dist;
            }

            // The phase switch snaps y to _MaxHeight and restarts the phase timer for the fall.
            if (bFlyEnd || _LastScecond >= _UpwardTime)
            {
                vDestination.y = _MaxHeight;
                _CurPhase = JUMP_PHASE.JP_DOWNWARD;
                _LastScecond = 0.0f;
            }

            m_ECObj.transform.position = vDestination;
        }
        else if (_CurPhase == JUMP_PHASE.JP_DOWNWARD)
        {
            float dist = _MaxHeight - 0.5f * _DownAcceleration * _LastScecond * _LastScecond;

            // Once the fall would pass below _StopHeight, the object is not moved by the fall
            // formula this tick. It is snapped to _Destination instead.
            bool bFlyEnd = dist <= _StopHeight;
            if (bFlyEnd == false)
            {
                vDestination.y = dist;
                m_ECObj.transform.position = vDestination;
            }

            if (bFlyEnd || _LastScecond >= _DownTime)
            {
                m_ECObj.transform.position = _Destination;
                _CurPhase = JUMP_PHASE.JP_END;
            }
        }

        return _CurPhase == JUMP_PHASE.JP_END;
    }

    

    private Vector3 _Destination = new Vector3(0, 0, 0);

    private Vector3 _HoriVelocity = new Vector3(0, 0, 0);

    private float _MaxHeight;

    private Vector3 _StartPos = new Vector3(0, 0, 0);

    private float _UpAcceleration;

    private float _DownAcceleration;

    private float _StartYVelocity;
    
    private float _StopHeight;

    /// <summary>
    /// Counts seconds elapsed in the current phase, not in the whole jump.
    /// </summary>
    private float _LastScecond;

    private float _UpwardTime;

    private float _DownTime;

    private JUMP_PHASE _CurPhase;

    protected int _idSkill;

    private ECSpecJumpBehavior()
    {
        m_Type = BehaviorType.SpecJump;
    }
}
