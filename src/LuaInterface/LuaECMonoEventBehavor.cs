/*
 * Binds ECMonoEventBehavor to Lua through the Lua C API. Register builds a method table with
 * SetCallBack, get_isnil and unbind, stores it as global mtECMonoEventBehavor, and makes it the
 * __index of global mtpECMonoEventBehavor. SetMtLink must run after Register and after the
 * MonoBehaviour binding has set mtpMonoBehaviour. It chains this table to MonoBehaviour and
 * publishes global ECMonoEventBehavor, which carries name, __gc and __towatch.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

namespace LuaInterface
{
	public class LuaECMonoEventBehavor
	{
		public LuaECMonoEventBehavor()
		{
		}

		/// <summary>
		/// The same dictionary instance as LuaStatic.objs, keyed by userdata address; get_isnil
		/// reads it directly.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int SetCallBack(IntPtr L)
		{
			ECMonoEventBehavor obj = Funcs.GetObj(L, 1) as ECMonoEventBehavor;
			
			if (obj == null) {
				LuaStatic.traceback(L, "nullobj call");
				// lua_error raises the Lua error and does not return normally, so the return 1
				// below only satisfies the signature.
				LuaDLL.lua_error(L);
				return 1;
			}

			
			LUACALLBACKFUNC luacallback0 = null;
			bool bretb0 = LuaDLL.lua_isfunction(L, 2);
			if (bretb0) {
				// A copy of argument 2 is pushed so the reference is taken from the top of the
				// stack. If argument 2 is not a function, luacallback0 stays null and
				// obj.SetCallBack receives that null.
				LuaDLL.lua_pushvalue(L, 2);
				luacallback0 = new LUACALLBACKFUNC(LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3));
			}
	

			obj.SetCallBack ( luacallback0 );

			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch( IntPtr L )
		{
			ECMonoEventBehavor obj = Funcs.GetObj(L, 1) as ECMonoEventBehavor;
			
			if (obj == null) {
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			
			Dictionary<object,bool> log = new Dictionary<object, bool>();
			LuaDLL.lua_newtable( L );
			LuaDump.DumpValue( L, obj, "ECMonoEventBehavor", 0, log );
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			IntPtr A = LuaDLL.lua_touserdata(L, 1);

			System.Object obj = null;
			ECMonoEventBehavor res = null;

			if (objs.TryGetValue(A.ToInt64(), out obj))
			{
				res = (ECMonoEventBehavor)obj;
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
			LuaDLL.lua_pushstdcallcfunction(L, SetCallBack);
			LuaDLL.lua_setfield(L, -2, "SetCallBack");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtECMonoEventBehavor");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpECMonoEventBehavor");
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtECMonoEventBehavor");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "ECMonoEventBehavor");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// Each pushvalue(-4) reaches the next of mt, the name table and the fresh table as the
			// stack grows, so createcstable is called with those three in that order.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "ECMonoEventBehavor");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
