/*
 * Exposes the keyCode, modifier and action fields of UIKeyBinding to Lua as integer getters and
 * setters, plus an isnil test and a debug dump. Register builds the method table, publishes it as
 * the global mtUIKeyBinding, and publishes a second table, mtpUIKeyBinding, whose __index points
 * at it. SetMtLink runs later and reads those globals back, so it needs Register to have run
 * first, and it also needs the global mtpMonoBehaviour from elsewhere. Each accessor takes the
 * bound object from Lua stack slot 1.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

namespace LuaInterface
{
	public class LuaUIKeyBinding
	{
		/// <summary>
		/// Shares LuaStatic's map from a userdata's address to its managed object, so lookups here
		/// see every object bound anywhere.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_keyCode(IntPtr L)
		{
			UIKeyBinding obj = Funcs.GetObj(L, 1) as UIKeyBinding;

			// A failed lookup or a non-UIKeyBinding object both reach this branch, which raises a
			// Lua error with a traceback.
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			// Enums cross into Lua as plain integers; set_keyCode reverses this cast.
			LuaDLL.lua_pushinteger(L, ((int)(obj.keyCode)));

			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_keyCode(IntPtr L)
		{
			UIKeyBinding obj = Funcs.GetObj(L, 1) as UIKeyBinding;

			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			// Stack slot 2 holds the new value, and any integer is cast without a range check.
			obj.keyCode = (UnityEngine.KeyCode)(LuaDLL.lua_tointeger(L, 2));

			return 0;
		}


		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_modifier(IntPtr L)
		{
			UIKeyBinding obj = Funcs.GetObj(L, 1) as UIKeyBinding;

			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			LuaDLL.lua_pushinteger(L, ((int)(obj.modifier)));

			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_modifier(IntPtr L)
		{
			UIKeyBinding obj = Funcs.GetObj(L, 1) as UIKeyBinding;

			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			obj.modifier = (UIKeyBinding.Modifier)(LuaDLL.lua_tointeger(L, 2));

			return 0;
		}


		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_action(IntPtr L)
		{
			UIKeyBinding obj = Funcs.GetObj(L, 1) as UIKeyBinding;

			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			LuaDLL.lua_pushinteger(L, ((int)(obj.action)));

			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_action(IntPtr L)
		{
			UIKeyBinding obj = Funcs.GetObj(L, 1) as UIKeyBinding;

			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			obj.action = (UIKeyBinding.Action)(LuaDLL.lua_tointeger(L, 2));

			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			UIKeyBinding obj = Funcs.GetObj(L, 1) as UIKeyBinding;

			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			// Each call makes a fresh, empty dictionary for the dump.
			Dictionary<object, bool> d = new Dictionary<object, bool>();

			// The new table stays on the stack as the single result.
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "UIKeyBinding", 0, d);

			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			System.IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
			UIKeyBinding obj = null;
			object oo = null;

			// Returns true when the userdata's address has no entry in objs, or when the stored
			// entry is null.
			if (objs.TryGetValue(ptr.ToInt64(), out oo))
			{
				obj = (UIKeyBinding)oo;
				LuaDLL.lua_pushboolean(L, null == obj);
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
			LuaDLL.lua_pushstdcallcfunction(L, get_keyCode);
			LuaDLL.lua_setfield(L, -2, "get_keyCode");
			LuaDLL.lua_pushstdcallcfunction(L, set_keyCode);
			LuaDLL.lua_setfield(L, -2, "set_keyCode");
			LuaDLL.lua_pushstdcallcfunction(L, get_modifier);
			LuaDLL.lua_setfield(L, -2, "get_modifier");
			LuaDLL.lua_pushstdcallcfunction(L, set_modifier);
			LuaDLL.lua_setfield(L, -2, "set_modifier");
			LuaDLL.lua_pushstdcallcfunction(L, get_action);
			LuaDLL.lua_setfield(L, -2, "get_action");
			LuaDLL.lua_pushstdcallcfunction(L, set_action);
			LuaDLL.lua_setfield(L, -2, "set_action");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			// The name "unbind" is mapped to LuaStatic's frame-cache removal function.
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtUIKeyBinding");

			// The second table's __index is the method table, so the second table can serve as a
			// metatable that forwards lookups to these methods.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpUIKeyBinding");
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtUIKeyBinding");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			// Makes lookups that miss the method table fall through to the MonoBehaviour methods.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "UIKeyBinding");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// Each push at -4 copies a value that sits three slots below the top, giving the
			// method table, the name/__gc table and the empty table as createcstable's three
			// arguments.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// Makes the empty table the metatable of the name/__gc table, which is then stored as
			// the global UIKeyBinding.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "UIKeyBinding");
			// Pops the method table, leaving the stack as it was before the call.
			LuaDLL.lua_pop(L, 1);
		}
	}
}
