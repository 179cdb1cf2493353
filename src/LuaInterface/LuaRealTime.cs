/*
 * Publishes RealTime.time and RealTime.deltaTime to Lua as read-only getters, with the same
 * get_isnil and __towatch helpers as the other bindings. Register builds the mtRealTime method
 * table and its mtpRealTime proxy. SetMtLink, called after Register, chains mtRealTime to
 * mtpMonoBehaviour and exposes a global RealTime table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;



namespace LuaInterface
{
	public class LuaRealTime
	{
		public LuaRealTime() { }
		
		public static readonly Dictionary<Int64, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_time(IntPtr L)
		{
			// The property is static, so the getter ignores its arguments; the float widens to a
			// Lua number without loss.
			LuaDLL.lua_pushnumber(L, RealTime.time);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_deltaTime(IntPtr L)
		{
			LuaDLL.lua_pushnumber(L, RealTime.deltaTime);
			return 1;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			RealTime obj = Funcs.GetObj(L, 1) as RealTime;

			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			Dictionary<object, bool> temp = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			
			LuaDump.DumpValue(L, obj, "RealTime", 0, temp);
			
			return 1;
		}
		
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			IntPtr parameter0 = LuaDLL.lua_touserdata(L, 1);
			RealTime obj = null;
			object reference = null;

			// A userdata absent from the shared objs map reports true, the same answer as a stored
			// null reference; a stored value of another type would throw on the cast.
			if (objs.TryGetValue(parameter0.ToInt64(), out reference))
			{
				obj = (RealTime)reference;
				LuaDLL.lua_pushboolean(L, obj == null);
			}
			else
			{
				LuaDLL.lua_pushboolean(L, true);
			}
			
			return 1;
		}
		
		public static void Register(IntPtr L)
		{

			LuaDLL.lua_newtable(L);
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_time));
			LuaDLL.lua_setfield(L, -2, "get_time");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_deltaTime));
			LuaDLL.lua_setfield(L, -2, "get_deltaTime");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
			// Duplicates the method table so one copy becomes global mtRealTime while the other
			// stays for the __index entry of mtpRealTime; the pop leaves the stack balanced.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtRealTime");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpRealTime");
			LuaDLL.lua_pop(L, 1);
		}
		
		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtRealTime");
			// If mtpMonoBehaviour is not yet a global, nil is pushed and setmetatable removes
			// mtRealTime's metatable, so that binding must be registered first.
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "RealTime");
			LuaDLL.lua_setfield(L, -2, "name");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
	        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
	        LuaDLL.lua_pushvalue(L, -4);
	        LuaDLL.lua_pushvalue(L, -4);
	        LuaDLL.lua_pcall(L, 3, 0, 0);
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "RealTime");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
