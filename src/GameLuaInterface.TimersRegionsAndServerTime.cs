/*
 * Lua-callable static functions that bridge the Lua scripts to the game's C# and Unity side. Each
 * one reads its arguments from the Lua stack and turns userdata back into managed objects through
 * LuaStatic.GetObj. It then acts on timers, statistical regions, object placement, lightmaps,
 * light probes, server time, sleep-timeout controllers or proto streams. Its return value is the
 * number of results it pushed for Lua to receive. On a failed lookup, most raise a Lua error after
 * pushing a traceback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public partial class GameLuaInterface
{
	// Print all the timers assigned to a particular local object.
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int PrintAllTimers(IntPtr L)
	{
		// With exactly one argument, this prints the timers of that object's component. Any other
		// argument count, including zero or two, falls through to printing every timer list.
		if(LuaDLL.lua_gettop(L) == 1)
		{
			IntPtr unityObj = LuaDLL.lua_touserdata(L, 1);
			GameObject objUnity;
			object o = null;
			// GetObj maps the userdata back to its managed object. If that fails, a traceback is
			// pushed and lua_error raises it to Lua, so the return after it is only there for the
			// C# compiler.
			if (LuaStatic.GetObj(unityObj, out o))
			{
				// The direct cast throws if the userdata resolves to something other than a
				// GameObject.
				objUnity = (GameObject)o;
			}
			else
			{
				LuaStatic.traceback(L, "Lua traceback:");
				LuaDLL.lua_error(L);
				return 1;
			}

			// Get the ECObject component of the object.
			ECObjectComponent obj = objUnity.GetComponent<ECObjectComponent>();
			if(null == obj)
			{
				LuaStatic.traceback(L, "Lua traceback:");
				LuaDLL.lua_error(L);
				return 1;
			}

			// Print all the clients timers.
			LuaDLL.lua_pushstring(L, obj.PrintAllTimers());
		}
		else
		{
			// Print all the system timers.
			string strInfo = string.Empty;

			foreach(var objPair in ECTimerList.s_instanceMap)
			{
				// The output of each timer list in the map is concatenated into one string. With
				// an empty map, an empty string is pushed.
				strInfo += objPair.Key.PrintAllTimers();
			}

			LuaDLL.lua_pushstring(L, strInfo);
		}

		return 1;
	}

	// Reset a global timer.
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ResetGlobalTimer(IntPtr L)
	{
		// A non-numeric argument reads as 0 through lua_tointeger.
		int id = LuaDLL.lua_tointeger(L, 1);
		EntryPoint.Instance.ResetTimer(id);

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetGlobalTimer(IntPtr L)
	{
		int id = LuaDLL.lua_tointeger(L, 1);
		// Lua numbers are doubles, so the delay is narrowed to float here.
		float fTime = (float)LuaDLL.lua_tonumber(L, 2);
		EntryPoint.Instance.SetTimer(id, fTime);

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GetAllTimerDebugInfo(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, ECTimerList.GetAllDebugInfo());
		
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetResouceVersions(IntPtr L)
    {
        // Resource ids become string keys, so Lua receives a hash-style table. For example, id 3
        // with version 12 becomes t["3"] = 12. Index -3 in settable is the new table, sitting
        // below the pushed key and value.
        LuaDLL.lua_newtable(L);
        foreach(KeyValuePair<int, int> kvp in GameSession.resource_versions)
        {
            LuaDLL.lua_pushstring(L, kvp.Key.ToString());
            LuaDLL.lua_pushnumber(L, kvp.Value);
            LuaDLL.lua_settable(L, -3);
        }
        return 1;
    }

	// Add a statistical region to the object.
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddRegion(IntPtr L)
	{
		// Get the object itself.
		IntPtr unityObj = LuaDLL.lua_touserdata(L, 1);
		GameObject objUnity;
		object o = null;
		if (LuaStatic.GetObj(unityObj, out o))
		{
			objUnity = (GameObject)o;
		}
		else
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		// Get the object component of the object.
		ECObjectComponent obj = objUnity.GetComponent<ECObjectComponent>();
		if(null == obj)
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		// Read the data from lua.
		int nRegionId = LuaDLL.lua_tointeger(L, 2);
		// Stack slots 3 to 6 hold the two corners of the region as bottom-left x, y and top-right
		// x, y.
		float fBottomLeftX = LuaDLL.lua_tofloat(L, 3);
		float fBottomLeftY = LuaDLL.lua_tofloat(L, 4);
		float fTopRightX = LuaDLL.lua_tofloat(L, 5);
		float fTopRightY = LuaDLL.lua_tofloat(L, 6);

		// Add the region to the object component.
		obj.AddRegion(nRegionId, fBottomLeftX, fBottomLeftY, fTopRightX, fTopRightY);
		return 0;
	}

	// Clear the regions in this object.
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ClearRegions(IntPtr L)
	{
		// Get the object itself.
		IntPtr unityObj = LuaDLL.lua_touserdata(L, 1);
		GameObject objUnity;
		object o = null;
		if (LuaStatic.GetObj(unityObj, out o))
		{
			objUnity = (GameObject)o;
		}
		else
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		// Get the object component of the object.
		ECObjectComponent obj = objUnity.GetComponent<ECObjectComponent>();
		if(null == obj)
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		// Clear the regions.
		obj.ClearRegions();
		// Both region functions resolve the object exactly like PrintAllTimers and report failures
		// the same way.
		return 0;
	}

	// Move the unity object to the new position, placed on the support plane.
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int NotifyObjectPos(IntPtr L)
	{
		// Check param 1
		if(!LuaDLL.lua_isuserdata(L, 1))
		{
			// Argument types are checked before the lookup, so a wrong type gets a plain message
			// instead of the traceback path.
			LuaDLL.lua_pushstring(L, "NotifyObjectPos: param 1 must be gameobject");
			LuaDLL.lua_error(L);
			return 1;
		}

		// Check param 2
		if(!LuaDLL.lua_istable(L, 2))
		{
			LuaDLL.lua_pushstring(L, "NotifyObjectPos: param 2 must be vector3");
			LuaDLL.lua_error(L);
			return 1;
		}

		// Get the unity object.
		IntPtr unityObj = LuaDLL.lua_touserdata(L, 1);
		GameObject objUnity;
		object o = null;
		if (LuaStatic.GetObj(unityObj, out o))
		{
			objUnity = (GameObject)o;
		}
		else
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}

		// Get the position.
		Vector3 pos = LuaStatic.ReadVector3FromLua(L, 2);
		Debug.Log(pos.y);
		// The height query starts 50 units above the position given by Lua, and y is then replaced
		// by whatever GetSupportPlaneHeight returns. For example, y = 10 is queried at 60.
		pos.y += 50;
		pos.y = ECUtility.GetSupportPlaneHeight(pos, 0.0f, false);
		Debug.Log(pos.y);

		// Only the transform moves; x and z are kept exactly as Lua passed them.
		objUnity.transform.position = pos;

		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddECObjectComponent(IntPtr L)
	{
		//param1:lua self
		LuaDLL.lua_pushvalue(L, 1);
		// Argument 1 is copied to the top first, so lua_ref consumes the copy and leaves the
		// original in place. InitObjRef hands the resulting registry reference to the component.
		int refSelft = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, LuaValueType.UserData);
		
		//param2:unity object
		IntPtr unityObj = LuaDLL.lua_touserdata(L, 2);
		GameObject objUnity;
		object o = null;
		if (LuaStatic.GetObj(unityObj, out o))
		{
			objUnity = (GameObject)o;
		}
		else
		{
			LuaStatic.traceback(L, "Lua traceback:");
			LuaDLL.lua_error(L);
			return 1;
		}
		
		// Param 3: IsLocal.
		bool isLocal = LuaDLL.lua_toboolean(L, 3);
		
		//add ECObjectComponent
		ECObjectComponent objectComponent = objUnity.AddComponent<ECObjectComponent>();
		// AddComponent attaches a new component on every call, so calling this twice on one object
		// gives it two ECObjectComponents.
		objectComponent.InitObjRef(refSelft, isLocal);

		return 0;
	}

	/// <summary>
	/// Set lightmaps for the scene.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetLightmaps(IntPtr L)
	{
		//param1: lightmaps
		if (LuaDLL.lua_isnil(L, 1))
		{
			// Passing nil clears every lightmap in the scene.
			LightmapSettings.lightmaps = new LightmapData[0];
			return 0;
		}

		if (!LuaDLL.lua_istable(L, 1))
		{
			LuaDLL.lua_pushstring(L, "SetLightmaps: param 1 must be table");
			LuaDLL.lua_error(L);
			return 1;
		}

		bool dirOnly = false;
		// The second flag is honoured only when exactly two arguments are passed and the second is
		// a boolean; otherwise pair mode is used.
		if (LuaDLL.lua_gettop(L) == 2 && LuaDLL.lua_isboolean(L, 2))
		{
			dirOnly = LuaDLL.lua_toboolean(L, 2);
		}

		ArrayList lightmaps = new ArrayList();

		if (!dirOnly)
		{
			// lightmaps_dir_light=false
			// lightmaps[1] is dir, lightmaps[2] is near, lightmaps[3] is dir, lightmaps[4] is near....

			// pushnil
			LuaDLL.lua_pushnil(L);
			int index = 0;
			// In pair mode, entries are consumed two per pass in lua_next order: the first fills
			// lightmapFar and the second fills lightmapNear.
			while (LuaDLL.lua_next(L, 1) != 0) // param1 is table
			{
				// [-1 value] [-2 key] [1 param1]
				LightmapData lm = new LightmapData();

				// One
				index++;
				IntPtr dir = LuaDLL.lua_touserdata(L, -1);
				Texture2D objTex2D;
				object o = null;
				if (LuaStatic.GetObj(dir, out o))
				{
					// A value that is not a Texture2D is only logged. Its slot stays null, so the
					// pair is dropped by the check below.
					if (o.GetType().Name != "Texture2D")
					{
						string warning = string.Format("SetLightmaps #{0} must be a Texture2D", index);
						Debug.Log(warning);
					}
					else
					{
						objTex2D = o as Texture2D;
						lm.lightmapFar = objTex2D;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				// Popping the value leaves the key on the stack, which lua_next needs to continue.
				LuaDLL.lua_pop(L, 1);

				// Two
				if (LuaDLL.lua_next(L, 1) == 0) break;
				index++;
				IntPtr near = LuaDLL.lua_touserdata(L, -1);
				Texture2D objTex2DNear;
				object objNear = null;
				if (LuaStatic.GetObj(near, out objNear))
				{
					if (objNear.GetType().Name != "Texture2D")
					{
						string warning = string.Format("SetLightmaps #{0} must be a Texture2D", index);
						Debug.Log(warning);
					}
					else
					{
						objTex2DNear = objNear as Texture2D;
						lm.lightmapNear = objTex2DNear;
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				LuaDLL.lua_pop(L, 1);

				// Only complete pairs are kept. For example, three valid textures produce one
				// LightmapData, and the third texture is dropped.
				if (lm.lightmapFar != null && lm.lightmapNear != null)
				{
					lightmaps.Add(lm);
				}
			}
		}
		else
		{
			// lightmaps_dir_light=true
			// lightmaps[1] is dir, lightmaps[2] is dir....

			// pushnil
			LuaDLL.lua_pushnil(L);
			int index = 0;
			// In direction-only mode, each valid Texture2D entry becomes its own LightmapData with
			// no near map.
			while (LuaDLL.lua_next(L, 1) != 0) // param1 is table
			{
				// [-1 value] [-2 key] [1 param1]
				index++;
				IntPtr dir = LuaDLL.lua_touserdata(L, -1);
				Texture2D objTex2D;
				object o = null;
				if (LuaStatic.GetObj(dir, out o))
				{
					if (o.GetType().Name != "Texture2D")
					{
						string warning = string.Format("SetLightmaps #{0} must be a Texture2D", index);
						Debug.Log(warning);
					}
					else
					{
						LightmapData lm = new LightmapData();

						objTex2D = o as Texture2D;
						lm.lightmapFar = objTex2D;
						lm.lightmapNear = null;

						if (objTex2D != null)
						{
							lightmaps.Add(lm);
						}
					}
				}
				else
				{
					LuaStatic.traceback(L, "Lua traceback:");
					LuaDLL.lua_error(L);
					return 1;
				}

				LuaDLL.lua_pop(L, 1);
			}
		}

		// The whole lightmap array is replaced, not appended to.
		LightmapSettings.lightmaps = (LightmapData[])lightmaps.ToArray(typeof(LightmapData));

		return 0;
	}

	/// <summary>
	/// Set light probes for the scene.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetLightprobes(IntPtr L)
	{
		//param1: lightprobes
		if (LuaDLL.lua_isnil(L, 1))
		{
			// Passing nil installs an empty LightProbes object.
			LightmapSettings.lightProbes = new LightProbes();
			return 0;
		}

		if (!LuaDLL.lua_istable(L, 1))
		{
			LuaDLL.lua_pushstring(L, "SetLightprobes: param 1 must be table");
			LuaDLL.lua_error(L);
			return 1;
		}

		int table = LuaDLL.lua_gettop(L);
		LuaDLL.lua_pushnil(L);
		int index = 0;
		while (LuaDLL.lua_next(L, table) != 0) // param1 is table
		{
			index++;
			// [-1 value] [-2 key] [1 param1]
			IntPtr ptr = LuaDLL.lua_touserdata(L, -1);
			object o = null;
			if (LuaStatic.GetObj(ptr, out o))
			{
				if (o.GetType().Name != "LightProbes")
				{
					string warning = string.Format("SetLightprobes #{0} must be a LightProbes", index);
					Debug.Log(warning);
				}
				else
				{
					// Each valid entry overwrites the previous one, so the last LightProbes found
					// in iteration order wins.
					LightmapSettings.lightProbes = o as LightProbes;
				}
			}
			else
			{
				LuaStatic.traceback(L, "Lua traceback:");
				LuaDLL.lua_error(L);
				return 1;
			}

			LuaDLL.lua_pop(L, 1);
		}

		return 0;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetServerSendTime(IntPtr L)
    {
        double abstime = LuaDLL.lua_tonumber(L, 1);
        // Only the low 16 bits are kept, so both values wrap every 65536 ms. For example, a sum of
        // 70000 gives 70000 & 0xFFFF = 4464.
        UInt16 t = (UInt16)((long)(ECTimeManager.GetMillisecondsFromEpoch() + abstime) & 0xFFFF);
        // The second result is the time since start, truncated to 16 bits in the same way.
        UInt16 msec = (UInt16)((long)ECTimeManager.GetMillisecondsFromStart() & 0xFFFF);
        LuaDLL.lua_pushnumber(L, t);
        LuaDLL.lua_pushnumber(L, msec);

        return 2;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetServerDeltaTime(IntPtr L)
    {
        double t = LuaDLL.lua_tonumber(L, 1);
        // The offset is server time minus local epoch milliseconds. For example, 1000500 − 1000000
        // gives 500. It is stored globally in ECTimeManager and also returned to Lua.
        double deltatime = t - ECTimeManager.GetMillisecondsFromEpoch();

        ECTimeManager.ServerDeltaTime = deltatime;
        LuaDLL.lua_pushnumber(L, deltatime);

        return 1;
    }
    
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetTimeZoneBias(IntPtr L)
    {
        int tzbias = LuaDLL.lua_tointeger(L, 1);
        // The integer bias is passed through unchanged; its unit is defined by the time manager.
        ECGameInst.Instance.TimeMgr.SetTimeZoneBias(tzbias);
        
        return 0;
    }

    //get SystemLocalTimespan
    //input: timespam(sec)
    //return:
    //  DateTime.Year
    //  DateTime.Month
    //  DateTime.Day
    //  DateTime.DayOfWeek //0:Sunday, 1:Monday, 2:Tuesday, 3:Wednesday, 4:Thursday, 5:Friday, 6:Saturday
    //  DateTime.Hour
    //  DateTime.Minute
    //  DateTime.Second
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SystemLocalTime(IntPtr L)
    {
        DateTime dt;

        // A numeric argument is treated as seconds since the Unix epoch in UTC and converted to
        // local time; AddSeconds keeps any fraction. For example, 0 yields the local time of the
        // epoch itself. Without a number, the current local time is used.
        if (LuaDLL.lua_isnumber(L, 1))
        {
            double timespan = LuaDLL.lua_tonumber(L, 1);
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dt = TimeZone.CurrentTimeZone.ToLocalTime(epoch.AddSeconds(timespan));
        }
        else
        {
            dt = System.DateTime.Now;
        }

        LuaDLL.lua_pushinteger(L, dt.Year);
        LuaDLL.lua_pushinteger(L, dt.Month);
        LuaDLL.lua_pushinteger(L, dt.Day);
        LuaDLL.lua_pushinteger(L, (int)dt.DayOfWeek);
        LuaDLL.lua_pushinteger(L, dt.Hour);
        LuaDLL.lua_pushinteger(L, dt.Minute);
        LuaDLL.lua_pushinteger(L, dt.Second);

        // Seven results are pushed, in the order year, month, day, weekday, hour, minute, second.
        return 7;
    }

	/// <summary>
	/// Adds the sleep timeout controller, lua call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddSleepTimeoutController(IntPtr L)
	{
		// The integer returned by addController is the idx that Lua later passes to the set and
		// remove functions.
		LuaDLL.lua_pushinteger(L, SleepTimeoutManager.Instance.addController());
		return 1;
	}
	
	/// <summary>
	/// Set the sleep timeout.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetSleepTimeoutController(IntPtr L)
	{
		int idx = LuaDLL.lua_tointeger(L, 1);
		int state = LuaDLL.lua_tointeger(L, 2);
		int sec = LuaDLL.lua_tointeger(L, 3);
		// The state and seconds values are passed straight to the manager without any checks here.
		SleepTimeoutManager.Instance.setController(idx, state, sec);
		return 0;
	}
	
	/// <summary>
	/// Remove the sleep timeout.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RemoveSleepTimeoutController(IntPtr L)
	{
		int idx = LuaDLL.lua_tointeger(L, 1);
		SleepTimeoutManager.Instance.removeController(idx);
		return 0;
	}

    /// <summary>
    /// Gets the proto stream(OctectsStream).
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetProtoStream(IntPtr L)
    {
        IntPtr tmpUnityObj = LuaDLL.lua_touserdata(L, 1);
        LANRAREL.CommonData objCommdata;
        object o = null;
        if (LuaStatic.GetObj(tmpUnityObj, out o))
        {
            objCommdata = (LANRAREL.CommonData)o;
        }
        else
        {
            LuaStatic.traceback(L, "Lua traceback:");
            LuaDLL.lua_error(L);
            return 1;
        }

        LANRAREL.Common.OctetsStream stream = objCommdata.GetData();
        // The stream is pushed back to Lua as userdata registered under the type name
        // "OctetsStream".
        LuaStatic.addGameObject2Lua(L, stream, "OctetsStream");

        return 1;
    }

    /// <summary>
    /// Leaves exactly one table on top of the stack: either the registry entry already stored under
    /// tablename or a new one stored there now. The caller must pop it.
    /// </summary>
    private static void CreateCacheTable(IntPtr L, string tablename)
    {
        LuaDLL.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, tablename);
        if (LuaDLL.lua_isnil(L, -1))
        {
            LuaDLL.lua_pop(L, 1);
            LuaDLL.lua_newtable(L);
            // The new table is duplicated because setfield consumes one copy; the other copy stays
            // on the stack as the result.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setfield(L, LuaIndexes.LUA_REGISTRYINDEX, tablename);
        }
    }

}
