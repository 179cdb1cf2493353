/*
 * Exposes UIProgress6D objects to Lua through static callbacks that take the target object from
 * stack slot 1, act on it and push any result. Register builds a method table, publishes it as the
 * global mtUIProgress6D, and wraps it as the __index of the global mtpUIProgress6D. SetMtLink
 * needs Register to have run first, and needs mtpUIWidgetContainer to exist, so that lookups fall
 * through to that table. It then builds the global UIProgress6D through the Lua function
 * createcstable. Each instance callback raises a Lua error with a traceback when slot 1 does not
 * resolve to a UIProgress6D.
 */
namespace LuaInterface
{
	using System;
	using Object = UnityEngine.Object;

	public class LuaUIProgress6D
	{
		public LuaUIProgress6D() {}
		/// <summary>
		/// The same dictionary as LuaStatic.objs, keyed by userdata address; get_isnil looks
		/// handles up here.
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaStatic.objs;
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_Is5D(IntPtr L)
		{
			UIProgress6D obj = Funcs.GetObj(L, 1) as UIProgress6D;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, obj.Is5D);
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_Is5D(IntPtr L)
		{
			UIProgress6D obj = Funcs.GetObj(L, 1) as UIProgress6D;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.Is5D = LuaDLL.lua_toboolean(L, 2);
			return 0;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetValue(IntPtr L)
		{
			UIProgress6D obj = Funcs.GetObj(L, 1) as UIProgress6D;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			int index = 0;
			// lua_tointeger yields 0 for a non-numeric argument, so a missing index reads slot 0.
			index = LuaDLL.lua_tointeger(L, 2);
			float value = obj.GetValue(index);
			LuaDLL.lua_pushnumber(L, value);
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetValue(IntPtr L)
		{
			UIProgress6D obj = Funcs.GetObj(L, 1) as UIProgress6D;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			int index = 0;
			index = LuaDLL.lua_tointeger(L, 2);
			float inValue = 0f;
			// The Lua number is a double and is narrowed to float, so precision beyond float is
			// lost.
			inValue = (float)LuaDLL.lua_tonumber(L, 3);
			obj.SetValue(index, (float)inValue);
			return 0;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int ForceUpdate(IntPtr L)
		{
			UIProgress6D obj = Funcs.GetObj(L, 1) as UIProgress6D;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.ForceUpdate();
			return 0;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			UIProgress6D obj = Funcs.GetObj(L, 1) as UIProgress6D;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			System.Collections.Generic.Dictionary<object, bool> vis = new System.Collections.Generic.Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "UIProgress6D", 0, vis);
			return 1;
		}
		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			// The userdata address is the lookup key; a handle with no entry reports true, as does
			// an entry whose object compares equal to null.
			long parm = LuaDLL.lua_touserdata(L, 1).ToInt64();
			UIProgress6D obj = null;
			object o = null;
			if (objs.TryGetValue(parm, out o))
			{
				obj = (UIProgress6D)o;
				LuaDLL.lua_pushboolean(L, obj == null ? true : false);
			}
			else
				LuaDLL.lua_pushboolean(L, true);
			return 1;
		}
		
		public static void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, get_Is5D);
			LuaDLL.lua_setfield(L, -2, "get_Is5D");
			LuaDLL.lua_pushstdcallcfunction(L, set_Is5D);
			LuaDLL.lua_setfield(L, -2, "set_Is5D");
			LuaDLL.lua_pushstdcallcfunction(L, GetValue);
			LuaDLL.lua_setfield(L, -2, "GetValue");
			LuaDLL.lua_pushstdcallcfunction(L, SetValue);
			LuaDLL.lua_setfield(L, -2, "SetValue");
			LuaDLL.lua_pushstdcallcfunction(L, ForceUpdate);
			LuaDLL.lua_setfield(L, -2, "ForceUpdate");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtUIProgress6D");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpUIProgress6D");
			// Pops the method table so Register leaves the stack as it found it.
			LuaDLL.lua_pop(L, 1);
		}
		
		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtUIProgress6D");
			LuaDLL.lua_getglobal(L, "mtpUIWidgetContainer");
			// Sets mtpUIWidgetContainer as the metatable of mtUIProgress6D, so names it lacks
			// resolve there.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "UIProgress6D");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// With the stack holding method table, class table, new table and function, each -4
			// copies the next of the first three, so createcstable receives them in that order.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// pcall left the class table and new table; the new table becomes the class table's
			// metatable before the class table is stored as global UIProgress6D.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "UIProgress6D");
			LuaDLL.lua_pop(L, 1);
		}
	}
	
}
