/*
 * Binds ECUIInput for Lua: a getter and setter for its string value, a get_isnil probe and a debug
 * dump, registered like the other bindings. SetMtLink first gives mtECUIInput the metatable
 * mtpMonoBehaviour, so keys missing here are looked up through it. That global must already be
 * set; if it is nil, mtECUIInput simply gets no metatable.
 */
namespace LuaInterface
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	
	public class LuaECUIInput
	{
		
		/// <summary>
		/// Same dictionary instance as LuaStatic.objs; get_isnil looks objects up in it by userdata
		/// address.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_value(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECUIInput;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushstring(L, obj.value);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int set_value(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECUIInput;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.value = LuaDLL.lua_tostring(L, 2);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECUIInput;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			var cache = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "ECUIInput", 0, cache);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			// Unlike the accessors, this never raises "nullobj call". It looks up objs by the
			// address of the userdata in slot 1 and pushes true when there is no entry or the
			// entry is null, false otherwise. A non-userdata argument gives address 0 from
			// lua_touserdata.
			IntPtr p = LuaDLL.lua_touserdata(L, 1);

			ECUIInput ret = null;
            object o;
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                // The cast is unchecked, so an entry of another type throws InvalidCastException
                // instead of yielding a boolean.
                ret = (ECUIInput)o;
                LuaDLL.lua_pushboolean(L, ret == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
			return 1;
		}

        
		public static void Register(IntPtr L) {
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, get_value);
			LuaDLL.lua_setfield(L, -2, "get_value");
			LuaDLL.lua_pushstdcallcfunction(L, set_value);
			LuaDLL.lua_setfield(L, -2, "set_value");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtECUIInput");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpECUIInput");
            LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L) {
			LuaDLL.lua_getglobal(L, "mtECUIInput");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "ECUIInput");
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
			LuaDLL.lua_setglobal(L, "ECUIInput");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
