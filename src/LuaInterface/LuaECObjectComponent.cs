/*
 * Binds ECObjectComponent to Lua through the Lua C API: its integer OrientationType is exposed as
 * a get/set pair, alongside get_isnil, unbind and a __towatch dump. Setup takes the same two steps
 * as the other component bindings. Register first creates the method table and its mtp wrapper as
 * globals, then SetMtLink links them under MonoBehaviour and publishes global ECObjectComponent.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

namespace LuaInterface
{
	public class LuaECObjectComponent
	{
		public LuaECObjectComponent()
		{
		}

		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_OrientationType(IntPtr L)
		{
			ECObjectComponent obj = Funcs.GetObj(L, 1) as ECObjectComponent;
			
			if (obj == null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
						

			LuaDLL.lua_pushinteger(L, obj.OrientationType);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_OrientationType(IntPtr L)
		{
			ECObjectComponent obj = Funcs.GetObj(L, 1) as ECObjectComponent;
			
			if (obj == null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			// Argument 2 is converted with lua_tointeger, so a value that is neither a number nor
			// a numeric string arrives as 0.
			obj.OrientationType = (int)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch( IntPtr L )
		{
			ECObjectComponent obj = Funcs.GetObj(L, 1) as ECObjectComponent;
			
			if (obj == null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			Dictionary<object,bool> log = new Dictionary<object, bool>();
			// The new table stays on the stack while DumpValue runs and is the single value
			// returned; log is fresh on each call, so no state carries between dumps.
			LuaDLL.lua_newtable( L );
			LuaDump.DumpValue( L, obj, "ECObjectComponent", 0, log );
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			IntPtr A = LuaDLL.lua_touserdata(L, 1);

			System.Object obj = null;
			ECObjectComponent res = null;

			// A userdata address with no entry in objs, or with an entry holding null, pushes
			// true; a live entry pushes false.
			if (objs.TryGetValue(A.ToInt64(), out obj))
			{
				res = (ECObjectComponent)obj;
				LuaDLL.lua_pushboolean(L, res == null);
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
			LuaDLL.lua_pushstdcallcfunction(L, get_OrientationType);
			LuaDLL.lua_setfield(L, -2, "get_OrientationType");
			LuaDLL.lua_pushstdcallcfunction(L, set_OrientationType);
			LuaDLL.lua_setfield(L, -2, "set_OrientationType");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			// The stack starts as [M]: a copy of M is stored as mtECObjectComponent, then a new
			// table P gets P.__index = M and is stored as mtpECObjectComponent, and the final pop
			// drops M so the stack is as it was on entry.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtECObjectComponent");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpECObjectComponent");
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtECObjectComponent");
			// mtpMonoBehaviour becomes the metatable of this method table, so lookups that miss
			// here continue through it to MonoBehaviour's methods.
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "ECObjectComponent");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "ECObjectComponent");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
