/*
 * Turns an object in the horizontal plane from its current facing to a given direction at a fixed
 * angular speed. SetData fixes the start and end directions and the duration. Tick then
 * interpolates between them until time runs out.
 */
using UnityEngine;

public class ECTurnBehavior : ECBehavior
{
	public static ECTurnBehavior Create()
	{
		ECTurnBehavior behavior = (ECTurnBehavior)ECBehaviorCache.Instance.GetBehavior(BehaviorType.Turn);
		if(behavior == null)
		{
			behavior = new ECTurnBehavior();
		}
		
		return behavior;
	}

	public void SetData(Vector3 vDest, float speed, OnBehaviorFinsh onFinish)
	{
		// The callback is set before the zero-direction check, so it is registered even when
		// SetData returns early.
		ChangeOnFinish(onFinish);
		
		vDest.y = 0f;
		if(vDest.x * vDest.x + vDest.z * vDest.z < 0.00001f)
			return;
		
		_destdir = Vector3.Normalize(vDest);
		GameObject character = m_ECObj.gameObject;
		Vector3 v = character.transform.forward;
		v.y = 0f;
		_startdir = Vector3.Normalize(v);
		// Vector3.Angle is in degrees, so a 90-degree turn at speed 180 takes 0.5 s.
		_totaltime = Vector3.Angle(_startdir, _destdir) / speed;
		_timepassed = 0f;

        if (m_ECObj != null)
        {
            Vector3 vNormal;
            Vector3 vPos = m_ECObj.gameObject.transform.position;
            vPos.y += 1.5f;
            ECUtility.GetSupportPlaneNormal(vPos, 0.0f, out vNormal);
            m_vCurGroundNormal = vNormal;
        }
	}
	
	public override bool Tick(float dt)
	{
		if(m_ECObj == null)
		{
			return true;
		}
		GameObject character = m_ECObj.gameObject;
		
		_timepassed += dt;
		
		if(_timepassed >= _totaltime)
		{
			// A zero _destdir leaves the facing unchanged and simply finishes.
			if(_destdir == Vector3.zero)
			{
				return true;
			}
			character.transform.forward = _destdir;
            AdjustOrientation(true);
			return true;
		}
		Vector3 vNewDir =  Vector3.Slerp(_startdir, _destdir, _timepassed / _totaltime);
		character.transform.forward = vNewDir;
        AdjustOrientation(false);
		return false;
	}
	
	private Vector3 _startdir;
	private Vector3 _destdir;
	
	private float _totaltime;
	private float _timepassed;
	
	private ECTurnBehavior()
	{
		m_Type = BehaviorType.Turn;
	}
}
