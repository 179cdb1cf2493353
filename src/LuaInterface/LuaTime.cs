/*
 * Exposes Unity's Time properties to Lua as native callbacks that read arguments from, and push
 * results onto, the Lua stack they are given. Register builds a table of get_/set_ functions plus
 * an unbind entry, publishes it as the global mtTime, and publishes a second table whose __index
 * is that table as mtpTime. SetMtLink must run after Register because it reads mtTime back. It
 * then builds a table holding name, __gc and __towatch, passes mtTime, that table and a fresh
 * table to the Lua function createcstable, and publishes the named table as the global Time.
 */
namespace LuaInterface
{
	using System;
    using System.Collections.Generic;

	public class LuaTime
	{
		public LuaTime()
		{
		}
        /// <summary>
        /// Holds the same dictionary instance as LuaStatic.objs, so entries added through either
        /// name are seen through both.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		/// <summary>
		/// Each getter pushes one value and returns 1, the number of results Lua takes from the
		/// stack; the attribute lets the static method be handed to native Lua as a function
		/// pointer.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_time(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.time);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_timeSinceLevelLoad(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.timeSinceLevelLoad);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_deltaTime(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.deltaTime);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_fixedTime(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.fixedTime);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_unscaledTime(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.unscaledTime);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_unscaledDeltaTime(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.unscaledDeltaTime);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_fixedDeltaTime(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.fixedDeltaTime);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_fixedDeltaTime(IntPtr L)
		{
			// The new value comes from stack slot 1 as a Lua double and is narrowed to float; 0 is
			// returned because nothing is pushed.
			UnityEngine.Time.fixedDeltaTime = (float)LuaDLL.lua_tonumber(L, 1);
			
			return 0;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_maximumDeltaTime(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.maximumDeltaTime);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_maximumDeltaTime(IntPtr L)
		{
			UnityEngine.Time.maximumDeltaTime = (float)LuaDLL.lua_tonumber(L, 1);
			
			return 0;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_smoothDeltaTime(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.smoothDeltaTime);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_timeScale(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.timeScale);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_timeScale(IntPtr L)
		{
			// Same pattern as set_fixedDeltaTime: slot 1 is read as a double and cast to float.
			UnityEngine.Time.timeScale = (float)LuaDLL.lua_tonumber(L, 1);
			
			return 0;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_frameCount(IntPtr L)
		{
			// frameCount is an int, so it goes out through lua_pushinteger rather than
			// lua_pushnumber.
			LuaDLL.lua_pushinteger(L, UnityEngine.Time.frameCount);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_renderedFrameCount(IntPtr L)
		{
			LuaDLL.lua_pushinteger(L, UnityEngine.Time.renderedFrameCount);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_realtimeSinceStartup(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, UnityEngine.Time.realtimeSinceStartup);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_captureFramerate(IntPtr L)
		{
			LuaDLL.lua_pushinteger(L, UnityEngine.Time.captureFramerate);
			
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_captureFramerate(IntPtr L)
		{
			// captureFramerate is integral, so slot 1 is read with lua_tointeger and needs no
			// cast.
			UnityEngine.Time.captureFramerate = LuaDLL.lua_tointeger(L, 1);
			
			return 0;
		}	
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			// Slot 1 holds the watched value; the as-cast gives null for anything that is not a
			// UnityEngine.Time.
			UnityEngine.Time obj = Funcs.GetObj(L, 1) as UnityEngine.Time;
			
			if (obj == null) {
				// On null a traceback carrying the message is produced and lua_error raises; the
				// return after it is reached only if lua_error returns.
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			// A fresh dictionary is made per call and handed, with the new table on top of the
			// stack, to DumpValue under the label "Time" and the value 0.
			Dictionary<object,bool> track = new Dictionary<object, bool>();
			
			LuaDLL.lua_newtable(L);
			
			LuaDump.DumpValue(L, obj, "Time", 0, track);
			
			// The single result is whatever sits on top of the stack after DumpValue.
			return 1;
		}
		
		public static void Register(IntPtr L)
		{
			// Each function below is pushed and then stored into the table at -2, so the table is
			// back at -1 after every pair.
			LuaDLL.lua_newtable(L);

			LuaDLL.lua_pushstdcallcfunction(L, get_time);
			LuaDLL.lua_setfield(L, -2, "get_time");
			LuaDLL.lua_pushstdcallcfunction(L, get_timeSinceLevelLoad);
			LuaDLL.lua_setfield(L, -2, "get_timeSinceLevelLoad");
			LuaDLL.lua_pushstdcallcfunction(L, get_deltaTime);
			LuaDLL.lua_setfield(L, -2, "get_deltaTime");
			LuaDLL.lua_pushstdcallcfunction(L, get_fixedTime);
			LuaDLL.lua_setfield(L, -2, "get_fixedTime");
			LuaDLL.lua_pushstdcallcfunction(L, get_unscaledTime);
			LuaDLL.lua_setfield(L, -2, "get_unscaledTime");
			LuaDLL.lua_pushstdcallcfunction(L, get_unscaledDeltaTime);
			LuaDLL.lua_setfield(L, -2, "get_unscaledDeltaTime");
			LuaDLL.lua_pushstdcallcfunction(L, get_fixedDeltaTime);
			LuaDLL.lua_setfield(L, -2, "get_fixedDeltaTime");
			LuaDLL.lua_pushstdcallcfunction(L, set_fixedDeltaTime);
			LuaDLL.lua_setfield(L, -2, "set_fixedDeltaTime");
			LuaDLL.lua_pushstdcallcfunction(L, get_maximumDeltaTime);
			LuaDLL.lua_setfield(L, -2, "get_maximumDeltaTime");
			LuaDLL.lua_pushstdcallcfunction(L, set_maximumDeltaTime);
			LuaDLL.lua_setfield(L, -2, "set_maximumDeltaTime");
			LuaDLL.lua_pushstdcallcfunction(L, get_smoothDeltaTime);
			LuaDLL.lua_setfield(L, -2, "get_smoothDeltaTime");
			LuaDLL.lua_pushstdcallcfunction(L, get_timeScale);
			LuaDLL.lua_setfield(L, -2, "get_timeScale");
			LuaDLL.lua_pushstdcallcfunction(L, set_timeScale);
			LuaDLL.lua_setfield(L, -2, "set_timeScale");
			LuaDLL.lua_pushstdcallcfunction(L, get_frameCount);
			LuaDLL.lua_setfield(L, -2, "get_frameCount");
			LuaDLL.lua_pushstdcallcfunction(L, get_renderedFrameCount);
			LuaDLL.lua_setfield(L, -2, "get_renderedFrameCount");
			LuaDLL.lua_pushstdcallcfunction(L, get_realtimeSinceStartup);
			LuaDLL.lua_setfield(L, -2, "get_realtimeSinceStartup");
			LuaDLL.lua_pushstdcallcfunction(L, get_captureFramerate);
			LuaDLL.lua_setfield(L, -2, "get_captureFramerate");
			LuaDLL.lua_pushstdcallcfunction(L, set_captureFramerate);
			LuaDLL.lua_setfield(L, -2, "set_captureFramerate");
			
			// unbind is served by the shared LuaStatic.removeGameObjectFrameCache rather than a
			// Time-specific callback.
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");

			// The table is copied first because lua_setglobal pops what it stores, and the
			// original is still needed below.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtTime");
			
			LuaDLL.lua_newtable(L);
			
			// Stack is now mtTime table, new table, copy of mtTime; setfield pops the copy into
			// __index, and setglobal then pops the new table as mtpTime.
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpTime");
			
			// Removes the remaining mtTime table so the stack ends as it began.
			LuaDLL.lua_pop(L, 1);
		}
		
		public static void SetMtLink(IntPtr L)
		{
			// Relies on Register having set mtTime; without it this pushes nil.
			LuaDLL.lua_getglobal(L, "mtTime");
			
			LuaDLL.lua_newtable(L);
			
			LuaDLL.lua_pushstring(L, "Time");
			LuaDLL.lua_setfield(L, -2, "name");
			
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");

			// Stack becomes mtTime, named table, fresh table, createcstable; each pushvalue of -4
			// then copies those three tables in that order as arguments.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			
			// Three arguments and zero results, so the call consumes the function and copies,
			// leaving mtTime, named table and fresh table.
			LuaDLL.lua_pcall(L, 3, 0, 0);
			
			// Pops the fresh table and sets it as the metatable of the named table.
			LuaDLL.lua_setmetatable(L, -2);
			
			// Pops the named table into the global Time; the final pop removes mtTime.
			LuaDLL.lua_setglobal(L, "Time");
			
			LuaDLL.lua_pop(L, 1);
		}
	}
}
