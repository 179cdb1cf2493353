/*
 * Moves straight toward the destination at speed units per second while facing it. Arrival is
 * reported when the remaining distance minus this frame's step drops below tolerance. OnParamReady
 * makes a zero-length move so the object faces the target immediately.
 */
using UnityEngine;

public class LinearMotor : Motor
{
    protected override void OnParamReady()
    {
		OnMove(0);
    }

    protected override bool OnMove(float dt)
    {
		Vector3 to = GetDestPos();
		
		Vector3 dif = to - transform.position;
		float dist = dif.magnitude;
		float spd = dt*speed;
		bool result = false;
		if( dist - spd < tolerance ){
			result = true;
		}
		transform.position += dif.normalized * speed*dt;
    
        Vector3 from = Vector3.up;
        if (from != dif)
        {
            Vector3 cross;
            cross = Vector3.Cross(from, dif);
            from = Vector3.Cross(dif, cross);
        }
		transform.LookAt(to, from);
		return !result;
    }
}
