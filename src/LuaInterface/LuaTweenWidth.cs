/*
 * Exposes TweenWidth to Lua through accessors for cachedWidget, width, value, from, to and
 * updateTable, the Begin factory, the two SetXToCurrentValue calls, a dump hook and a nil test.
 * Each instance method reads the tween from argument 1 and raises a Lua error if it is missing or
 * of another type. Getters push one value and return 1; setters read argument 2 and return 0.
 * Register builds the method table and a proxy whose __index points at it. SetMtLink must follow,
 * to link that table to mtpUITweener and publish the global TweenWidth.
 */
using System;
using System.Collections.Generic;
 using UnityEngine;

namespace LuaInterface
{
    public class LuaTweenWidth
    {
        /// <summary>
        /// The same dictionary instance as LuaStatic.objs, shared with the other wrappers.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_cachedWidget(IntPtr L)
        {
            // The tween comes from argument 1. Lua code calling through the method table passes
            // the object as its first argument.
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A null widget is pushed with an empty name, so Lua still receives one value.
            if (obj.cachedWidget == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                // Uses the fixed name "UIWidget" rather than the widget's runtime type name.
                LuaStatic.addGameObject2Lua(L, obj.cachedWidget, "UIWidget");
            }
            return 1;

        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_width(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // width is an int, so it goes out through lua_pushinteger rather than as a float.
            LuaDLL.lua_pushinteger(L, obj.width);
            return 1;

        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_width(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_tointeger gives 0 when argument 2 is not numeric, so the width becomes 0.
            obj.width = LuaDLL.lua_tointeger(L, 2);
            return 0;

        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_value(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // value is read separately from width and is also pushed as an integer.
            LuaDLL.lua_pushinteger(L, obj.value);
            return 1;

        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_value(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Same conversion as set_width: a non-numeric argument sets value to 0.
            obj.value = LuaDLL.lua_tointeger(L, 2);
            return 0;

        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_from(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // from is the integer start point and is pushed the same way as width.
            LuaDLL.lua_pushinteger(L, obj.from);
            return 1;

        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_from(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Overwrites from with no range check; a negative number is stored as given.
            obj.from = LuaDLL.lua_tointeger(L, 2);
            return 0;

        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_to(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // to is the integer end point, paired with from.
            LuaDLL.lua_pushinteger(L, obj.to);
            return 1;

        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_to(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A non-numeric argument 2 sets to to 0.
            obj.to = LuaDLL.lua_tointeger(L, 2);
            return 0;

        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_updateTable(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Pushed as a Lua boolean, not as a number.
            LuaDLL.lua_pushboolean(L, obj.updateTable);
            return 1;


        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int set_updateTable(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_toboolean treats only nil and false as false, so 0 or an empty string sets
            // updateTable to true.
            obj.updateTable = LuaDLL.lua_toboolean(L, 2);
            return 0;

        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Begin(IntPtr L)
        {
            // Argument 1 must be a UIWidget or nil; another type makes the direct cast throw.
            UIWidget widget = null;
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                widget = (UIWidget)Funcs.GetObj(L, 1);
            }
            else
            {
                widget = null;
            }
            float duration = 0;
            duration = (float)LuaDLL.lua_tonumber(L, 2);
            int width = 0;
            // The target width reads as 0 when argument 3 is absent or not numeric.
            width = LuaDLL.lua_tointeger(L, 3);

            TweenWidth tween = TweenWidth.Begin(widget, duration, width);

            var sTypeName = (tween != null) ? tween.GetType().Name : string.Empty;
            // A string or number in argument 4 replaces the runtime type name given to
            // addGameObject2Lua.
            if (LuaDLL.lua_isstring(L, 4))
            {
                sTypeName = LuaDLL.lua_tostring(L, 4);
            }

            if (tween == null)
            {
                // A failed Begin still pushes a value, with an empty name, so the caller gets one
                // result.
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, tween, sTypeName);
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetStartToCurrentValue(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Pushes nothing, so Lua receives no return values.
            obj.SetStartToCurrentValue();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetEndToCurrentValue(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Mirrors SetStartToCurrentValue for the end point, also with no results.
            obj.SetEndToCurrentValue();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int __towatch(IntPtr L)
        {
            TweenWidth obj = Funcs.GetObj(L, 1) as TweenWidth;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh map per call is handed to LuaDump.DumpValue together with the new empty
            // table.
            Dictionary<object, bool> nloop = new Dictionary<object, bool>();

            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "TweenWidth", 0, nloop);

            return 1;

        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static public int get_isnil(IntPtr L)
        {

            IntPtr ptr = LuaDLL.lua_touserdata(L, 1);
            TweenWidth obj = null;
            object tmpObj = null;
            // Looks up the address of the userdata in argument 1. Both a missing entry and a null
            // entry push true. The cast requires the entry to be a TweenWidth or null.
            if (objs.TryGetValue(ptr.ToInt64(), out tmpObj))
            {
                obj = (TweenWidth)tmpObj;
                LuaDLL.lua_pushboolean(L, obj == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
            // Creates the method table; each setfield(-2) pops the function just pushed into it.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_cachedWidget);
            LuaDLL.lua_setfield(L, -2, "get_cachedWidget");
            LuaDLL.lua_pushstdcallcfunction(L, get_width);
            LuaDLL.lua_setfield(L, -2, "get_width");
            LuaDLL.lua_pushstdcallcfunction(L, set_width);
            LuaDLL.lua_setfield(L, -2, "set_width");
            LuaDLL.lua_pushstdcallcfunction(L, get_value);
            LuaDLL.lua_setfield(L, -2, "get_value");
            LuaDLL.lua_pushstdcallcfunction(L, set_value);
            LuaDLL.lua_setfield(L, -2, "set_value");
            LuaDLL.lua_pushstdcallcfunction(L, get_from);
            LuaDLL.lua_setfield(L, -2, "get_from");
            LuaDLL.lua_pushstdcallcfunction(L, set_from);
            LuaDLL.lua_setfield(L, -2, "set_from");
            LuaDLL.lua_pushstdcallcfunction(L, get_to);
            LuaDLL.lua_setfield(L, -2, "get_to");
            LuaDLL.lua_pushstdcallcfunction(L, set_to);
            LuaDLL.lua_setfield(L, -2, "set_to");
            LuaDLL.lua_pushstdcallcfunction(L, get_updateTable);
            LuaDLL.lua_setfield(L, -2, "get_updateTable");
            LuaDLL.lua_pushstdcallcfunction(L, set_updateTable);
            LuaDLL.lua_setfield(L, -2, "set_updateTable");
            LuaDLL.lua_pushstdcallcfunction(L, Begin);
            LuaDLL.lua_setfield(L, -2, "Begin");
            LuaDLL.lua_pushstdcallcfunction(L, SetStartToCurrentValue);
            LuaDLL.lua_setfield(L, -2, "SetStartToCurrentValue");
            LuaDLL.lua_pushstdcallcfunction(L, SetEndToCurrentValue);
            LuaDLL.lua_setfield(L, -2, "SetEndToCurrentValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");


            // The copy is consumed by setglobal, leaving the method table on the stack for the
            // proxy step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtTweenWidth");


            // The proxy's __index is the method table; after the proxy is published as
            // mtpTweenWidth, the pop removes the method table.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpTweenWidth");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Sets mtpUITweener as the metatable of mtTweenWidth, so names not found there are
            // looked up through mtpUITweener. If mtpUITweener is unset, nil is popped instead and
            // no link exists.
            LuaDLL.lua_getglobal(L, "mtTweenWidth");
            LuaDLL.lua_getglobal(L, "mtpUITweener");
            LuaDLL.lua_setmetatable(L, -2);


            // M holds the name string plus the __gc and __towatch handlers.
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstring(L, "TweenWidth");
            LuaDLL.lua_setfield(L, -2, "name");


            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");


            LuaDLL.lua_newtable(L);
            // With the stack at method table, M, C, createcstable, the three pushvalue(-4) calls
            // push the method table, M and C. createcstable is called with those three and its
            // results are dropped.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // C becomes M's metatable, M becomes the global TweenWidth, and the method table is
            // popped, balancing the stack.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "TweenWidth");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
