/*
 * Exposes MaterialFlash components to Lua. Each callback takes its target from argument 1 and
 * raises a Lua error with a traceback when that target is missing. It then reads or writes
 * duringTime, color or power, dumps the object, or reports whether it is gone. Register must run
 * first: it builds the method table mtMaterialFlash and an __index proxy, mtpMaterialFlash.
 * SetMtLink then links that table to mtpMonoBehaviour and publishes the global MaterialFlash.
 */
namespace LuaInterface {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using System.Runtime.CompilerServices;

	public class LuaMaterialFlash
	{
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_duringTime(IntPtr L)
		{
			// A value that is not a MaterialFlash becomes null through the as cast and takes the
			// error path.
			MaterialFlash obj = Funcs.GetObj(L, 1) as MaterialFlash;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, obj.duringTime);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_duringTime(IntPtr L)
		{
			MaterialFlash obj = Funcs.GetObj(L, 1) as MaterialFlash;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// lua_tonumber yields 0 for a non-number, so passing nil sets duringTime to 0.
			obj.duringTime = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_color(IntPtr L)
		{
			MaterialFlash obj = Funcs.GetObj(L, 1) as MaterialFlash;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaStatic.addGameObject2Lua(L, obj.color, "Color");
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_color(IntPtr L)
		{
			MaterialFlash obj = Funcs.GetObj(L, 1) as MaterialFlash;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Nil or a missing second argument resets color to a default Color, with all four
			// channels 0. Any other value is unboxed as Color, and a value of another type makes
			// the cast throw.
			if ( !LuaDLL.lua_isnoneornil(L, 2) )
				obj.color = (Color)Funcs.GetObj(L, 2);
			else
				obj.color = new Color();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_power(IntPtr L)
		{
			MaterialFlash obj = Funcs.GetObj(L, 1) as MaterialFlash;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushnumber(L, obj.power);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_power(IntPtr L)
		{
			MaterialFlash obj = Funcs.GetObj(L, 1) as MaterialFlash;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.power = (float)LuaDLL.lua_tonumber(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			MaterialFlash obj = Funcs.GetObj(L, 1) as MaterialFlash;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh visitor map is made on each call, so nothing marked in an earlier dump
			// carries over. The table pushed next is the single value returned.
			Dictionary<object, bool> visitor = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "MaterialFlash", 0, visitor);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{ 
			IntPtr userData = LuaDLL.lua_touserdata(L, 1);
			MaterialFlash obj = null;
			object tmp = null;
			// Keys are userdata addresses as 64-bit integers. Both a missing entry and a stored
			// null report true.
			if (objs.TryGetValue(userData.ToInt64(), out tmp))
			{
				obj = (MaterialFlash)tmp;
				LuaDLL.lua_pushboolean(L, obj == null);
			}
			else
				LuaDLL.lua_pushboolean(L, true);
			return 1;
		}
		/// <summary>
		/// This is the same dictionary instance as LuaStatic.objs, so changes made there are seen
		/// here.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;
		public static void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, get_duringTime);
			LuaDLL.lua_setfield(L, -2, "get_duringTime");
			LuaDLL.lua_pushstdcallcfunction(L, set_duringTime);
			LuaDLL.lua_setfield(L, -2, "set_duringTime");
			LuaDLL.lua_pushstdcallcfunction(L, get_color);
			LuaDLL.lua_setfield(L, -2, "get_color");
			LuaDLL.lua_pushstdcallcfunction(L, set_color);
			LuaDLL.lua_setfield(L, -2, "set_color");
			LuaDLL.lua_pushstdcallcfunction(L, get_power);
			LuaDLL.lua_setfield(L, -2, "get_power");
			LuaDLL.lua_pushstdcallcfunction(L, set_power);
			LuaDLL.lua_setfield(L, -2, "set_power");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			// The method table is copied into global mtMaterialFlash, then a new proxy with
			// __index pointing to it becomes mtpMaterialFlash. The final pop leaves the stack as
			// it began.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtMaterialFlash");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpMaterialFlash");
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtMaterialFlash");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			// Names not found in the MaterialFlash method table are looked up through
			// mtpMonoBehaviour.
			LuaDLL.lua_setmetatable(L,-2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "MaterialFlash");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// The three pushes at -4 copy, in order, the method table, the metatable holding name,
			// __gc and __towatch, and the empty table. These become createcstable's three
			// arguments, and it returns no results.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// This pops the empty table and makes it the metatable of the name/__gc/__towatch
			// table, which is then stored as global MaterialFlash. The last pop drops the method
			// table.
			LuaDLL.lua_setmetatable(L,-2);
			LuaDLL.lua_setglobal(L,"MaterialFlash");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
