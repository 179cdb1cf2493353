/*
 * Exposes MaterialFxPlayer components to Lua. Each callback takes its target from argument 1 and
 * raises a Lua error with a traceback when it is missing. It then forwards to SetMaterialToOris,
 * Play, Stop or OnModelChanged, with no return values. Register builds the method table, global
 * mtMaterialFxPlayer, and its __index proxy mtpMaterialFxPlayer. SetMtLink, run afterwards, links
 * that table to mtpMonoBehaviour and publishes the global MaterialFxPlayer through createcstable.
 */
namespace LuaInterface {
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using System.Runtime.CompilerServices;

	public class LuaMaterialFxPlayer
	{
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetMaterialToOris(IntPtr L)
		{
			MaterialFxPlayer obj = Funcs.GetObj(L, 1) as MaterialFxPlayer;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			Boolean arg0 = false;
			// lua_toboolean gives false only for nil and false, so a missing argument passes false
			// while 0 passes true.
			arg0 = LuaDLL.lua_toboolean(L, 2);
			obj.SetMaterialToOris(arg0);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Play(IntPtr L)
		{
			MaterialFxPlayer obj = Funcs.GetObj(L, 1) as MaterialFxPlayer;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			MaterialFxV2 arg0 = null;
			// Nil or no second argument forwards null to Play. Any other value must be a
			// MaterialFxV2, or the explicit cast throws.
			if (!LuaDLL.lua_isnoneornil(L, 2))
				arg0 = (MaterialFxV2)Funcs.GetObj(L, 2);
			else
				arg0 = null;
			obj.Play(arg0);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Stop(IntPtr L)
		{
			MaterialFxPlayer obj = Funcs.GetObj(L, 1) as MaterialFxPlayer;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			MaterialFxV2 arg0 = null;
			// Stop follows the same rule as Play: nil or absence gives null, and a value of
			// another type makes the cast throw.
			if (!LuaDLL.lua_isnoneornil(L, 2))
				arg0 = (MaterialFxV2)Funcs.GetObj(L, 2);
			else
				arg0 = null;
			obj.Stop(arg0);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int OnModelChanged(IntPtr L)
		{
			MaterialFxPlayer obj = Funcs.GetObj(L, 1) as MaterialFxPlayer;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.OnModelChanged();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			MaterialFxPlayer obj = Funcs.GetObj(L, 1) as MaterialFxPlayer;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh visitor map is made per dump, and the table pushed next is the one value
			// returned.
			Dictionary<object, bool> visitor = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "MaterialFxPlayer", 0, visitor);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{ 
			IntPtr userData = LuaDLL.lua_touserdata(L, 1);
			MaterialFxPlayer obj = null;
			object tmp = null;
			// An address missing from the shared LuaStatic.objs map counts as nil, and so does an
			// entry whose stored object is null.
			if (objs.TryGetValue(userData.ToInt64(), out tmp))
			{
				obj = (MaterialFxPlayer)tmp;
				LuaDLL.lua_pushboolean(L, obj == null);
			}
			else
				LuaDLL.lua_pushboolean(L, true);
			return 1;
		}
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;
		public static void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, SetMaterialToOris);
			LuaDLL.lua_setfield(L, -2, "SetMaterialToOris");
			LuaDLL.lua_pushstdcallcfunction(L, Play);
			LuaDLL.lua_setfield(L, -2, "Play");
			LuaDLL.lua_pushstdcallcfunction(L, Stop);
			LuaDLL.lua_setfield(L, -2, "Stop");
			LuaDLL.lua_pushstdcallcfunction(L, OnModelChanged);
			LuaDLL.lua_setfield(L, -2, "OnModelChanged");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			// Afterwards the method table is global mtMaterialFxPlayer, and the new proxy's
			// __index refers to it as mtpMaterialFxPlayer. The pop restores the stack.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtMaterialFxPlayer");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpMaterialFxPlayer");
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtMaterialFxPlayer");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			// Lookups that miss the MaterialFxPlayer methods fall through to mtpMonoBehaviour.
			LuaDLL.lua_setmetatable(L,-2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "MaterialFxPlayer");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// createcstable receives the method table, the name/__gc/__towatch table and the empty
			// table. The empty table then becomes the metatable of the second, which is stored as
			// global MaterialFxPlayer.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			LuaDLL.lua_setmetatable(L,-2);
			LuaDLL.lua_setglobal(L,"MaterialFxPlayer");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
