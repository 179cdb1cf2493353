/*
 * Exposes the color of an AnimatedColor component to Lua, along with nil checking, unbinding and a
 * watch dump. Accessors resolve argument 1 through Funcs.GetObj and raise a "nullobj call" Lua
 * error when it is not an AnimatedColor. Register publishes the method table as mtAnimatedColor
 * and its __index proxy as mtpAnimatedColor. SetMtLink, run afterwards, chains the table under
 * mtpMonoBehaviour and creates the global AnimatedColor with __gc and __towatch metamethods.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class LuaAnimatedColor
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_color(IntPtr L)
        {
            AnimatedColor obj = Funcs.GetObj(L, 1) as AnimatedColor;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Color is a struct, so boxing it for addGameObject2Lua hands Lua a separate copy
            // tagged "Color". Changing that copy does not touch the component until it is written
            // back with set_color.
            LuaStatic.addGameObject2Lua(L, obj.color, "Color");
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_color(IntPtr L)
        {
            AnimatedColor obj = Funcs.GetObj(L, 1) as AnimatedColor;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A nil or absent argument 2 resets the color to default(Color), with all four
            // channels 0, which is transparent black. Any other value must unbox as Color, or the
            // cast throws InvalidCastException.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.color = (Color) Funcs.GetObj(L, 2);
            }
            else
            {
                obj.color = default(Color);
            }
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            AnimatedColor obj = Funcs.GetObj(L, 1) as AnimatedColor;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Each watch dump gets its own memo.
            Dictionary<object, bool> memo = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "AnimatedColor", 0, memo);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // An address not in objs reports true. A found entry is cast directly and null-tested
            // at the static type AnimatedColor.
            IntPtr intPtr = LuaDLL.lua_touserdata(L, 1);
            AnimatedColor returnValue = null;
            object obj2 = null;
            if (objs.TryGetValue(intPtr.ToInt64(), out obj2))
            {
                returnValue = (AnimatedColor) obj2;
                LuaDLL.lua_pushboolean(L, returnValue == null);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, true);
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_color);
            LuaDLL.lua_setfield(L, -2, "get_color");

            LuaDLL.lua_pushstdcallcfunction(L, set_color);
            LuaDLL.lua_setfield(L, -2, "set_color");

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The method table is duplicated because lua_setglobal pops its value, and the
            // original is still needed to build the mtpAnimatedColor proxy before the final pop.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtAnimatedColor");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpAnimatedColor");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Needs mtAnimatedColor from Register and mtpMonoBehaviour to exist. The stack is left
            // balanced once the global AnimatedColor is set.
            LuaDLL.lua_getglobal(L, "mtAnimatedColor");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "AnimatedColor");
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
            LuaDLL.lua_setglobal(L, "AnimatedColor");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
