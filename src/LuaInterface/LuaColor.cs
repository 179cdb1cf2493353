/*
 * Exposes UnityEngine.Color to Lua as static callbacks that take the Lua state and read their
 * arguments from the stack. Instance callbacks resolve the userdata at index 1 through
 * Funcs.GetObj. When that value is not a Color, they build a traceback and raise a Lua error.
 * Setters change a copy of the struct and write it back into the shared objs dictionary under the
 * userdata's address. Register builds the method table and publishes the globals mtColor and
 * mtpColor. SetMtLink reads those globals and mtpValueType, so it must run after Register to
 * create the global Color table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Color: method table mtColor (accessors get_/set_, methods, get_isnil, unbind) and the global "Color".
    /// </summary>
    public class LuaColor
    {
        /// <summary>
        /// This is the same dictionary instance as LuaStatic.objs, keyed by the Int64 address of a
        /// Lua userdata. Every binding that assigns from LuaStatic.objs sees the same entries,
        /// including the writes made by the setters below.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Pushes the red component as a Lua number and returns one value. Index 1 must resolve to
        /// a Color; anything else, including nil, ends in a traceback and lua_error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_r(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            LuaDLL.lua_pushnumber(L, obj.r);
            return 1;
        }
        /// <summary>
        /// Sets red from index 2. lua_tonumber yields 0 for a value that is not a number, so
        /// assigning nil or a non-numeric string sets red to 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_r(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            // Color is a struct, so obj is an unboxed copy, and this assignment by itself changes
            // nothing Lua can see.
            obj.r = (float)LuaDLL.lua_tonumber(L, 2);
            // Storing the modified copy under the userdata's address is what persists the change.
            // Without this line, every setter would silently leave the bound value as it was.
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        /// <summary>
        /// Green getter, same pattern as get_r.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_g(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            LuaDLL.lua_pushnumber(L, obj.g);
            return 1;
        }
        /// <summary>
        /// Green setter with the same copy-and-write-back step as set_r.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_g(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            obj.g = (float)LuaDLL.lua_tonumber(L, 2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        /// <summary>
        /// Blue getter, same pattern as get_r.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_b(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            LuaDLL.lua_pushnumber(L, obj.b);
            return 1;
        }
        /// <summary>
        /// Blue setter with the same write-back into objs.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_b(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            obj.b = (float)LuaDLL.lua_tonumber(L, 2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        /// <summary>
        /// Alpha getter, same pattern as get_r.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_a(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            LuaDLL.lua_pushnumber(L, obj.a);
            return 1;
        }
        /// <summary>
        /// Alpha setter with the same write-back. A non-number at index 2 makes the color fully
        /// transparent, because alpha becomes 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_a(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            obj.a = (float)LuaDLL.lua_tonumber(L, 2);
            objs[LuaDLL.lua_touserdata(L, 1).ToInt64()] = obj;
            return 0;
        }
        /// <summary>
        /// The static color getters ignore their arguments and push a new Color value through
        /// addGameObject2Lua, tagged with the type name "Color".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_red(IntPtr L)
        {
            LuaStatic.addGameObject2Lua(L, Color.red, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_green(IntPtr L)
        {
            LuaStatic.addGameObject2Lua(L, Color.green, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_blue(IntPtr L)
        {
            LuaStatic.addGameObject2Lua(L, Color.blue, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_white(IntPtr L)
        {
            LuaStatic.addGameObject2Lua(L, Color.white, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_black(IntPtr L)
        {
            LuaStatic.addGameObject2Lua(L, Color.black, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_yellow(IntPtr L)
        {
            LuaStatic.addGameObject2Lua(L, Color.yellow, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cyan(IntPtr L)
        {
            LuaStatic.addGameObject2Lua(L, Color.cyan, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_magenta(IntPtr L)
        {
            LuaStatic.addGameObject2Lua(L, Color.magenta, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_gray(IntPtr L)
        {
            LuaStatic.addGameObject2Lua(L, Color.gray, "Color");
            return 1;
        }
        /// <summary>
        /// Both spellings, gray and grey, are exposed, each reading its own Unity property.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_grey(IntPtr L)
        {
            LuaStatic.addGameObject2Lua(L, Color.grey, "Color");
            return 1;
        }
        /// <summary>
        /// Pushes the color with all four components 0, the same value default(Color) gives in
        /// Lerp.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clear(IntPtr L)
        {
            LuaStatic.addGameObject2Lua(L, Color.clear, "Color");
            return 1;
        }
        /// <summary>
        /// Pushes the Color's grayscale value as a single number. It is read-only, since no
        /// set_grayscale is registered.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_grayscale(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            LuaDLL.lua_pushnumber(L, obj.grayscale);
            return 1;
        }
        /// <summary>
        /// Pushes the largest color channel; for example, (0.2, 0.9, 0.5, 0.3) gives 0.9. It is
        /// read-only like grayscale.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_maxColorComponent(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            LuaDLL.lua_pushnumber(L, obj.maxColorComponent);
            return 1;
        }
        /// <summary>
        /// Pushes a new Color converted from gamma to linear space; the userdata at index 1 is not
        /// modified.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_linear(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            LuaStatic.addGameObject2Lua(L, obj.linear, "Color");
            return 1;
        }
        /// <summary>
        /// Inverse of get_linear: pushes a new Color converted to gamma space, leaving the source
        /// untouched.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_gamma(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            LuaStatic.addGameObject2Lua(L, obj.gamma, "Color");
            return 1;
        }
        /// <summary>
        /// Takes the start color, end color and t from indices 1 to 3. A nil or missing color
        /// becomes default(Color), all zeros, and a non-Color value makes the cast throw.
        /// Color.Lerp clamps t to 0..1: Lerp(black, white, 0.25) gives (0.25, 0.25, 0.25, 1), and t
        /// = 2 gives white.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Lerp(IntPtr L)
        {
            Color a1 = (LuaDLL.lua_isnoneornil(L, 1) ? default(Color) : (Color)Funcs.GetObj(L, 1));
            Color a2 = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            Color r = Color.Lerp(a1, a2, a3);
            LuaStatic.addGameObject2Lua(L, r, "Color");
            return 1;
        }
        /// <summary>
        /// Registered under the key "Color". It builds a Color from the numbers at indices 1 to 4,
        /// each 0 when absent, so Color(1, 0.5) yields (1, 0.5, 0, 0) with alpha 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New(IntPtr L)
        {
            float a1 = (float)LuaDLL.lua_tonumber(L, 1);
            float a2 = (float)LuaDLL.lua_tonumber(L, 2);
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            float a4 = (float)LuaDLL.lua_tonumber(L, 4);
            Color r = new Color(a1, a2, a3, a4);
            LuaStatic.addGameObject2Lua(L, r, "Color");
            return 1;
        }
        /// <summary>
        /// Registered as "Color_2", this uses the three-argument constructor, which sets alpha to
        /// 1. So Color_2(1, 0.5) yields (1, 0.5, 0, 1).
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New_2(IntPtr L)
        {
            float a1 = (float)LuaDLL.lua_tonumber(L, 1);
            float a2 = (float)LuaDLL.lua_tonumber(L, 2);
            float a3 = (float)LuaDLL.lua_tonumber(L, 3);
            Color r = new Color(a1, a2, a3);
            LuaStatic.addGameObject2Lua(L, r, "Color");
            return 1;
        }
        /// <summary>
        /// Debug view: pushes a fresh table and hands the Color to LuaDump.DumpValue with a new,
        /// empty dumped dictionary. It returns whatever DumpValue leaves on top of the stack.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            object o = Funcs.GetObj(L, 1);
            if (!(o is Color)) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color obj = (Color)o;
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Color", 0, dumped);
            return 1;
        }
        /// <summary>
        /// Pushes true only when objs has no entry for the userdata's address. The stored value
        /// itself is not inspected, since a Color struct has no destroyed state.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, !objs.ContainsKey(LuaDLL.lua_touserdata(L, 1).ToInt64()));
            return 1;
        }
        /// <summary>
        /// Fills a new method table with every callback above plus
        /// LuaStatic.removeGameObjectFrameCache as unbind, and publishes it as mtColor. It then
        /// wraps it in a table whose __index is the method table, published as mtpColor. Any table
        /// given mtpColor as its metatable falls back to mtColor for missing keys. The stack ends
        /// as it started.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_r); LuaDLL.lua_setfield(L, -2, "get_r");
            LuaDLL.lua_pushstdcallcfunction(L, set_r); LuaDLL.lua_setfield(L, -2, "set_r");
            LuaDLL.lua_pushstdcallcfunction(L, get_g); LuaDLL.lua_setfield(L, -2, "get_g");
            LuaDLL.lua_pushstdcallcfunction(L, set_g); LuaDLL.lua_setfield(L, -2, "set_g");
            LuaDLL.lua_pushstdcallcfunction(L, get_b); LuaDLL.lua_setfield(L, -2, "get_b");
            LuaDLL.lua_pushstdcallcfunction(L, set_b); LuaDLL.lua_setfield(L, -2, "set_b");
            LuaDLL.lua_pushstdcallcfunction(L, get_a); LuaDLL.lua_setfield(L, -2, "get_a");
            LuaDLL.lua_pushstdcallcfunction(L, set_a); LuaDLL.lua_setfield(L, -2, "set_a");
            LuaDLL.lua_pushstdcallcfunction(L, get_red); LuaDLL.lua_setfield(L, -2, "get_red");
            LuaDLL.lua_pushstdcallcfunction(L, get_green); LuaDLL.lua_setfield(L, -2, "get_green");
            LuaDLL.lua_pushstdcallcfunction(L, get_blue); LuaDLL.lua_setfield(L, -2, "get_blue");
            LuaDLL.lua_pushstdcallcfunction(L, get_white); LuaDLL.lua_setfield(L, -2, "get_white");
            LuaDLL.lua_pushstdcallcfunction(L, get_black); LuaDLL.lua_setfield(L, -2, "get_black");
            LuaDLL.lua_pushstdcallcfunction(L, get_yellow); LuaDLL.lua_setfield(L, -2, "get_yellow");
            LuaDLL.lua_pushstdcallcfunction(L, get_cyan); LuaDLL.lua_setfield(L, -2, "get_cyan");
            LuaDLL.lua_pushstdcallcfunction(L, get_magenta); LuaDLL.lua_setfield(L, -2, "get_magenta");
            LuaDLL.lua_pushstdcallcfunction(L, get_gray); LuaDLL.lua_setfield(L, -2, "get_gray");
            LuaDLL.lua_pushstdcallcfunction(L, get_grey); LuaDLL.lua_setfield(L, -2, "get_grey");
            LuaDLL.lua_pushstdcallcfunction(L, get_clear); LuaDLL.lua_setfield(L, -2, "get_clear");
            LuaDLL.lua_pushstdcallcfunction(L, get_grayscale); LuaDLL.lua_setfield(L, -2, "get_grayscale");
            LuaDLL.lua_pushstdcallcfunction(L, get_maxColorComponent); LuaDLL.lua_setfield(L, -2, "get_maxColorComponent");
            LuaDLL.lua_pushstdcallcfunction(L, get_linear); LuaDLL.lua_setfield(L, -2, "get_linear");
            LuaDLL.lua_pushstdcallcfunction(L, get_gamma); LuaDLL.lua_setfield(L, -2, "get_gamma");
            LuaDLL.lua_pushstdcallcfunction(L, Lerp); LuaDLL.lua_setfield(L, -2, "Lerp");
            LuaDLL.lua_pushstdcallcfunction(L, _New); LuaDLL.lua_setfield(L, -2, "Color");
            LuaDLL.lua_pushstdcallcfunction(L, _New_2); LuaDLL.lua_setfield(L, -2, "Color_2");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicates the method table so that setglobal consumes the copy and the original
            // stays below for the __index step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtColor");
            LuaDLL.lua_newtable(L);
            // Stack is now method table, new table; this copy of the method table becomes the new
            // table's __index.
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpColor");
            // Pops the original method table, balancing the newtable at the start.
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Makes mtpValueType the metatable of mtColor. It then creates the Color table holding
        /// name, __gc and __towatch, plus an empty table that becomes its metatable. createcstable
        /// receives mtColor, the Color table and that empty table before the last two are linked.
        /// Requires Register to have run.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtColor");
            LuaDLL.lua_getglobal(L, "mtpValueType");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Color");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // With the stack as mtColor, Color table, empty table, createcstable, each
            // pushvalue(-4) copies the next of the three tables. The call therefore receives them
            // in that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Three arguments and no results kept; on success the function and its arguments are
            // popped, leaving mtColor, Color table and empty table.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the empty table and sets it as the metatable of the Color table just below it.
            LuaDLL.lua_setmetatable(L, -2);
            // Pops the Color table into the global Color; the pop after it removes mtColor.
            LuaDLL.lua_setglobal(L, "Color");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
