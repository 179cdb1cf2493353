/*
 * A drama event that jitters a GameObject by random offsets whose size fades linearly to zero over
 * time seconds, then finishes. Shaking happens only after Shake supplies a target, but the
 * countdown runs and the event finishes either way. Its Lua data carries either the id or a target
 * object, plus amount and time.
 */
using UnityEngine;
using LuaInterface;

public class CGLuaEventShake : CGLuaEvent
{
	public Vector3 amount;
	public float time;
	public string id;
	GameObject target;
	
	float tempTime;
	GameObject shakeGo;
	Vector3 delta = new Vector3(0, 0, 0);
	
	// Use this for initialization
	protected override void OnStart ()
	{
        base.OnStart();
        // tempTime holds the remaining time and restarts from time.
        tempTime = time;
	}
	
	// Update is called once per frame
	protected override void OnUpdate ()
	{
        base.OnUpdate();
        if (tempTime >= 0)
        {
            tempTime -= Time.deltaTime;
        }
        // A time of 0 or less finishes on the first update, before the division below is reached.
        if (tempTime < 0)
        {
			shakeGo = null;
			OnFinish();
			return;
		}
		if( shakeGo == null )
			return;
		
		// For example, time 2 with 0.5 s left gives lerp 0.75, so offsets are scaled by 0.25;
		// amount.x 0.4 then gives x in [-0.1, 0.1].
		float lerp = (time-tempTime)/time;
		float amountLerp = 1-lerp;
		delta.x = Random.Range(-amount.x, amount.x)*amountLerp;
		delta.y = Random.Range(-amount.y, amount.y)*amountLerp;
		delta.z = Random.Range(-amount.z, amount.z)*amountLerp;
		// Translate is relative, so each frame's offset adds to the previous ones.
		shakeGo.transform.Translate(delta);
	}

    protected override void PushDataToLua(System.IntPtr L)
    {
        // Without an id, the target object is sent instead, or this component's own GameObject if
        // no target is set.
        if (string.IsNullOrEmpty(id))
        {
            if (target != null)
            {
                LuaStatic.addGameObject2Lua(L, target, "GameObject");
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, gameObject, "GameObject");
            }
            LuaDLL.lua_setfield(L, -2, "target");
        }
        else
        {
            LuaDLL.lua_pushstring(L, id);
            LuaDLL.lua_setfield(L, -2, "id");
        }
        LuaStatic.WriteVector3ToLua(L, amount);
        LuaDLL.lua_setfield(L, -2, "amount");
        LuaDLL.lua_pushnumber(L, time);
        LuaDLL.lua_setfield(L, -2, "time");
    }

    public override string GetEventType()
    {
        return "CGLuaEventShake";
    }

    protected override void AddEventToLua(System.IntPtr L)
    {
        LuaStatic.addGameObject2Lua(L, this, GetEventType());
    }

    /// <summary>
    /// Restarts the countdown with the new values, so the fade begins again from the full amount.
    /// </summary>
    public void Shake(GameObject go, Vector3 amount_, float time_)
    {
        time = time_;
        tempTime = time_;
        shakeGo = go;
        amount = amount_;
    }
}
