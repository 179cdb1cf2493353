/*
 * Exposes FxOne objects to Lua through static callbacks. Each callback takes the target from stack
 * slot 1, forwards the call or the property access to the C# object, and pushes any result back.
 * Register must run first: it builds the method table mtFxOne and a proxy, mtpFxOne, whose __index
 * points at it. SetMtLink then chains mtFxOne to mtpMonoBehaviour, so that global must already
 * exist. It also publishes a global FxOne table holding the type name and the __gc and __towatch
 * handlers, after handing it to the Lua function createcstable.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
	public class LuaFxOne
	{
		/// <summary>
		/// This is the same dictionary instance as LuaStatic.objs, keyed by the userdata address
		/// from lua_touserdata taken as a long, so the wrapper classes that alias it share one map.
		/// </summary>
		static public readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_Stable(IntPtr L)
		{
            // Funcs.GetObj with an as cast gives null both for a missing object and for an object
            // of another type. Either case raises a Lua error with a traceback. Getters push one
            // value and return 1, and setters return 0.
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            LuaDLL.lua_pushboolean(L, ud.Stable);
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_Stable(IntPtr L)
		{
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            // lua_toboolean follows Lua truthiness: nil or a missing argument stores false, and
            // any value other than nil and false stores true.
            ud.Stable = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_id(IntPtr L)
		{
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            LuaDLL.lua_pushinteger(L, ud.id);
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_id(IntPtr L)
		{
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            // The Lua integer is narrowed with an (int) cast, so unless the build enables checked
            // arithmetic, values outside the int range wrap instead of failing.
            ud.id = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_shaderParam(IntPtr L)
		{
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            LuaDLL.lua_pushnumber(L, ud.shaderParam);
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_shaderParam(IntPtr L)
		{
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            // lua_tonumber converts numeric strings and gives 0 otherwise: passing "0.5" stores
            // 0.5f, while passing nil stores 0f.
            ud.shaderParam = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_ResName(IntPtr L)
		{
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            LuaDLL.lua_pushstring(L, ud.ResName);
            return 1;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_ResName(IntPtr L)
		{
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            ud.ResName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int Play(IntPtr L)
		{
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            float fDeltaTime = 0;
            // A missing or non-numeric delta time becomes 0, so fx:Play() calls Play(0).
            fDeltaTime = (float)LuaDLL.lua_tonumber(L, 2);
            ud.Play(fDeltaTime);
            return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int Play2(IntPtr L)
		{
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            float fDeltaTime = 0;
            fDeltaTime = (float)LuaDLL.lua_tonumber(L, 2);
            bool bAutoPlay = false;
            // Argument 3 is optional, and absent or nil means false, so Play2(dt) reaches C# as
            // Play2(dt, false).
            bAutoPlay = LuaDLL.lua_toboolean(L, 3);
            ud.Play2(fDeltaTime, bAutoPlay);
            return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int Stop(IntPtr L)
		{
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            ud.Stop();
            return 0;
        }

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int IsPlaying(IntPtr L)
		{
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            bool b = ud.IsPlaying();
            LuaDLL.lua_pushboolean(L, b);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static public int __towatch(IntPtr L)
        {
            FxOne ud = Funcs.GetObj(L, 1) as FxOne; if (null == ud) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; };
            // A new memo is made on each call, so objects recorded during one dump never affect
            // the next one.
            Dictionary<object, bool> memo = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, ud, "FxOne", 0, memo);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        static public int get_isnil(IntPtr L)
        {
            // Unlike the other callbacks, this one never raises on a missing object. It pushes
            // true when the userdata address has no entry in objs, and otherwise pushes whether
            // the stored entry is null.
            IntPtr ud = LuaDLL.lua_touserdata(L, 1);
            FxOne target = null;
            object v;
            if (objs.TryGetValue(ud.ToInt64(), out v))
            {
                target = (FxOne)v;
                LuaDLL.lua_pushboolean(L, target == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
            // Each lua_setfield(-2) pops the function just pushed into the new table, so the table
            // stays on top throughout.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_Stable));
            LuaDLL.lua_setfield(L, -2, "get_Stable");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_Stable));
            LuaDLL.lua_setfield(L, -2, "set_Stable");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_id));
            LuaDLL.lua_setfield(L, -2, "get_id");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_id));
            LuaDLL.lua_setfield(L, -2, "set_id");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_shaderParam));
            LuaDLL.lua_setfield(L, -2, "get_shaderParam");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_shaderParam));
            LuaDLL.lua_setfield(L, -2, "set_shaderParam");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_ResName));
            LuaDLL.lua_setfield(L, -2, "get_ResName");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_ResName));
            LuaDLL.lua_setfield(L, -2, "set_ResName");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Play));
            LuaDLL.lua_setfield(L, -2, "Play");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Play2));
            LuaDLL.lua_setfield(L, -2, "Play2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Stop));
            LuaDLL.lua_setfield(L, -2, "Stop");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(IsPlaying));
            LuaDLL.lua_setfield(L, -2, "IsPlaying");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to LuaStatic.removeGameObjectFrameCache, the same handler the other
            // wrappers here register.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The table is duplicated so that one copy becomes global mtFxOne while the other
            // stays on the stack for the proxy.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtFxOne");

            // The proxy gets __index set to the method table and is popped into mtpFxOne; the
            // final pop removes the method table, leaving the stack as it was on entry.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpFxOne");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // mtFxOne's metatable becomes mtpMonoBehaviour, so keys missing from mtFxOne are
            // resolved through that table's __index.
            LuaDLL.lua_getglobal(L, "mtFxOne");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "FxOne");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);

            // The stack is now mtFxOne, the class table, an empty table and createcstable. Each
            // pushvalue(-4) reaches the next of the three tables because every push shifts the
            // indices by one, giving createcstable(mtFxOne, class table, empty table). Its results
            // are discarded.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);

            // The empty table becomes the class table's metatable, the class table is published as
            // FxOne, and the last pop drops mtFxOne.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "FxOne");
            LuaDLL.lua_pop(L, 1);
        }
    }

}
