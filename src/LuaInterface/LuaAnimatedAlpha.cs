/*
 * Gives Lua read and write access to an AnimatedAlpha component's alpha, along with nil checking,
 * unbinding and a watch dump. Accessors take the wrapped object as argument 1 and raise a "nullobj
 * call" Lua error when it does not resolve to an AnimatedAlpha. Register builds the method table
 * and the globals mtAnimatedAlpha and mtpAnimatedAlpha. SetMtLink runs after it to chain that
 * table under mtpMonoBehaviour and publish the global AnimatedAlpha.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class LuaAnimatedAlpha
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_alpha(IntPtr L)
        {
            AnimatedAlpha obj = Funcs.GetObj(L, 1) as AnimatedAlpha;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The float is widened to a Lua number: 0.5 reads back exactly, but 0.1 comes back as
            // the nearest float, about 0.100000001.
            LuaDLL.lua_pushnumber(L, obj.alpha);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_alpha(IntPtr L)
        {
            AnimatedAlpha obj = Funcs.GetObj(L, 1) as AnimatedAlpha;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_tonumber gives 0 for an absent or non-numeric value, so a call with "x" sets
            // alpha to 0 while "0.5" sets 0.5. The double is narrowed to float without clamping.
            obj.alpha = (float) LuaDLL.lua_tonumber(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            AnimatedAlpha obj = Funcs.GetObj(L, 1) as AnimatedAlpha;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A new memo is used for each dump, so repeated watches start clean.
            Dictionary<object, bool> memo = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "AnimatedAlpha", 0, memo);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // An address not in objs reports true. A found entry is cast directly and null-tested
            // at the static type AnimatedAlpha.
            IntPtr intPtr = LuaDLL.lua_touserdata(L, 1);
            AnimatedAlpha returnValue = null;
            object obj2 = null;
            if (objs.TryGetValue(intPtr.ToInt64(), out obj2))
            {
                returnValue = (AnimatedAlpha) obj2;
                LuaDLL.lua_pushboolean(L, returnValue == null);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, true);
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_alpha);
            LuaDLL.lua_setfield(L, -2, "get_alpha");

            LuaDLL.lua_pushstdcallcfunction(L, set_alpha);
            LuaDLL.lua_setfield(L, -2, "set_alpha");

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The copy is stored as mtAnimatedAlpha, and the original stays on the stack for
            // building the mtpAnimatedAlpha proxy.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtAnimatedAlpha");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpAnimatedAlpha");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Depends on mtAnimatedAlpha from Register and on mtpMonoBehaviour. The createcstable
            // call receives the method table, the named table and the empty table.
            LuaDLL.lua_getglobal(L, "mtAnimatedAlpha");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "AnimatedAlpha");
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
            LuaDLL.lua_setglobal(L, "AnimatedAlpha");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
