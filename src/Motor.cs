/*
 * Drives a per-frame flight toward a Transform or a fixed point. Fly stores the parameters and an
 * optional Lua registry reference. Update counts duration down and calls the subclass's OnMove
 * until it returns false or time runs out. When the flight finishes, each child gets a Stop
 * message, and any held callback is called with the GameObject and the last move result.
 */
using UnityEngine;

public abstract class Motor : MonoBehaviour
{
	protected Vector3 from;
	protected Transform dest;
	protected abstract bool OnMove(float dt);
    public float speed = 3f;
    public float duration = 4f;
	public bool arrived = false;
    public float tolerance = 0.2f;
	/// <summary>
	/// Registry reference owned by this motor; it is released when the flight finishes, when Fly is
	/// called again and when the motor is destroyed.
	/// </summary>
	private int callbackRef = LuaInterface.LUAREF.LUA_NOREF;

    private Vector3 lastDestPos;
    void Start()
    {
        OnStart();
    }

    protected virtual void OnStart(){}

    protected virtual void OnParamReady(){}
    
    /// <summary>
    /// Keeps the last known position, so if the destination Transform is destroyed mid-flight, the
    /// motor heads to where it last was.
    /// </summary>
    protected Vector3 GetDestPos()
    {
        if( dest == null )
        {
            return lastDestPos;
        }
        else
        {
            lastDestPos = dest.position;
            return lastDestPos;
        }
    }
    void Update()
    {
        if (arrived)
        {
            return;
        }
        duration -= Time.deltaTime;
        bool result = OnMove(Time.deltaTime);
        // Example: with a duration of 4 at 60 frames per second, the flight ends after about 240
        // frames even if OnMove has not reported arrival.
        if (!result || duration <= 0)
        {
            arrived = true;
			if( transform.childCount > 0 ){
				// The children are collected first so the loop is unaffected if a Stop receiver
				// changes them.
				Transform[] children = new Transform[transform.childCount];
				for(int i=0; i<transform.childCount; i++ ){
					children[i] = transform.GetChild(i);
				}
				
				foreach(Transform child in children){
					child.gameObject.SendMessage( "Stop", SendMessageOptions.DontRequireReceiver );
				}
			}
			if( callbackRef != LuaInterface.LUAREF.LUA_NOREF ){
					var L = wLua.L.L;
					// Pushes the function, releases the reference and resets callbackRef before
					// the call, so a Fly made from inside the callback does not release it twice;
					// the GameObject and result are the call's two arguments.
					LuaInterface.LuaDLL.lua_rawgeti(L, LuaInterface.LuaIndexes.LUA_REGISTRYINDEX, callbackRef);
					LuaInterface.LuaStatic.lua_unref(L,LuaInterface.LuaIndexes.LUA_REGISTRYINDEX,callbackRef);
					callbackRef =  LuaInterface.LUAREF.LUA_NOREF;
					LuaInterface.LuaStatic.addGameObject2Lua(L,this.gameObject,"GameObject");
					LuaInterface.LuaDLL.lua_pushboolean(L,result);
					wLua.L.Call(2);
				
			}
        }
    }
	public void UnrefCallback(){
		if( wLua.L != null ){
			if( callbackRef != LuaInterface.LUAREF.LUA_NOREF ){
				var L = wLua.L.L;
				LuaInterface.LuaStatic.lua_unref(L,LuaInterface.LuaIndexes.LUA_REGISTRYINDEX,callbackRef);
				callbackRef =  LuaInterface.LUAREF.LUA_NOREF;
			}
		}
	}
	void OnDestroy(){
		UnrefCallback();
	}
    public void Fly(Vector3 _from, Transform _dest, float _speed, float _duration, float _tolerance, int cbref)
    {
		UnrefCallback();
		
        from = _from;
        speed = _speed;
        duration = _duration;
		arrived = false;
		callbackRef = cbref;
        tolerance = _tolerance;
        dest = _dest;
        // With a null Transform, the parameters and arrived = false are already stored, but
        // lastDestPos keeps its old value and OnParamReady is skipped.
        if (_dest == null)
        {
            Debug.LogError("Fly dest must be non-null or EC.Vector3");
            return;
        }
        lastDestPos = _dest.position;
        OnParamReady();
    }
    //transform=null , destPos 为目标点
    public void Fly(Vector3 _from, Vector3 destPos,  float _speed, float _duration, float _tolerance, int cbref)
    {
        UnrefCallback();
        from = _from;
        speed = _speed;
        duration = _duration;
        arrived = false;
        callbackRef = cbref;
        tolerance = _tolerance;
        dest = null;
        lastDestPos = destPos;
        OnParamReady();
    }
}
