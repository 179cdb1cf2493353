/*
 * Top-down camera: LateUpdate sets it look_dist above look_pos and aims it at that point. Update
 * ticks r_inputtouch and reads one-finger input. A drag pans look_pos; a tap without movement
 * traces a ray against the heightmap and passes the hit point to the Lua global OnClickGround. The
 * scroll wheel scales look_dist.
 */
using UnityEngine;

public class r_maincamera : MonoBehaviour {

	private Camera main_camera;
	private Transform cache_transform;
	private r_inputtouch inputtouch = new r_inputtouch();
	private Vector3 look_pos = new Vector3(0.0f,0.0f, 0.0f);


	private float look_dist = 200.0f;



	// Use this for initialization
	void Start () {
        cache_transform = transform;
        main_camera     = GetComponent<Camera>();
		inputtouch.Init();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		Vector3 vNewPos = new Vector3(look_pos.x,look_dist,look_pos.z );
        cache_transform.position = vNewPos;
        cache_transform.up       = Vector3.forward;
        cache_transform.LookAt(look_pos);
        
    }

	void Update()
	{
		inputtouch.Tick(Time.deltaTime);
		UpdateToHandleInput();
	}

	void UpdateToHandleInput()
	{
		if (inputtouch.TouchCount == 0)
		{
		}
		else if (inputtouch.TouchCount == 1)
		{
			TouchState state = inputtouch.TouchStates[0];
			
			Vector2 pos = state.ThisTouch.position;
			Vector3 screenPos = new Vector3(pos.x, pos.y );
			
			if (state.ThisTouch.phase != TouchPhase.Began
			    && state.HasMoved
			    && state.BeginTouch.phase == TouchPhase.Began) //1 move scene
			{
				float deltaMovedX = state.ThisTouch.position.x - state.LastTouch.position.x;
				float deltaMovedY = state.ThisTouch.position.y - state.LastTouch.position.y;
				if (deltaMovedX != 0.0f || deltaMovedY != 0.0f)
				{
					// Panning scales with height. At look_dist 200 the factor is 0.4 world units
					// per pixel, so a 10-pixel drag to the right moves look_pos.x by -4.
					look_pos.x -= deltaMovedX * look_dist * 0.002f ;
					look_pos.z += -deltaMovedY * look_dist * 0.002f;
				}
			} 
			else if (main_camera) 
			{
				Vector3 hit;
				Ray ray = main_camera.ScreenPointToRay (screenPos);
				
				
				// A tap needs a touch that never moved, ended this frame and began while tracked;
				// the ray is traced up to 400 units.
				if (!state.HasMoved 
				    && state.ThisTouch.phase == TouchPhase.Ended
				    && state.BeginTouch.phase == TouchPhase.Began
				    && heightmap.RayTraceHeightMap (ray, 400.0f, out hit))
				{
					LuaInterface.LuaDLL.lua_getglobal(wLua.L.L, "OnClickGround");
					LuaInterface.LuaStatic.WriteVector3ToLua(wLua.L.L, hit);
					wLua.L.Call(1);
				}
			}
		}

		float wheel = Input.GetAxis("Mouse ScrollWheel");

		if (wheel != 0) {
			// The zoom is proportional and has no limits. Example: wheel 0.1 at 200 gives 200 -
			// 0.1*200*0.05 = 199.
			look_dist += -wheel * look_dist * 0.05f;
		}

	}

}
