/*
 * Exposes NGUIMath.CalculateRelativeWidgetBounds to Lua as the static function
 * CalculateRelativeWidgetBounds2t1b. Register publishes a one-function table as mtNGUIMath along
 * with the wrapper mtpNGUIMath. SetMtLink then builds the global NGUIMath from those globals, so
 * it must follow Register.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaInterface
{
    public class LuaNGUIMath
    {

        public LuaNGUIMath()
        {

        }

        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CalculateRelativeWidgetBounds2t1b(IntPtr L)
        {
            Transform arg0 = null;
            Transform arg1 = null;

            // Either Transform may be nil, which passes null on to NGUIMath; any other value uses
            // a direct cast, which throws for a non-Transform.
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                arg0 = (Transform)Funcs.GetObj(L, 1);
            }
            else
            {
                arg0 = null;
            }
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                arg1 = (Transform)Funcs.GetObj(L, 2);
            }
            else
            {
                arg1 = null;
            }
            bool arg2 = false;
            // Lua truthiness applies to the flag: only nil and false give false.
            arg2 = LuaDLL.lua_toboolean(L, 3);
            UnityEngine.Bounds o = NGUIMath.CalculateRelativeWidgetBounds(arg0, arg1, arg2);

            // The pushed Bounds is tagged Bounds by default, and an optional string in slot 4
            // overrides that. lua_isstring also accepts numbers, so a 4 in slot 4 becomes the type
            // name "4".
            string tn = typeof(Bounds).Name;
            if (LuaDLL.lua_isstring(L, 4))
            {
                tn = LuaDLL.lua_tostring(L, 4);
            }

            LuaStatic.addGameObject2Lua(L, o, tn);
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, CalculateRelativeWidgetBounds2t1b);
            LuaDLL.lua_setfield(L, -2, "CalculateRelativeWidgetBounds2t1b");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The method table is duplicated so setglobal takes the copy and the original remains
            // for building mtpNGUIMath; the final pop leaves the stack as it was.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtNGUIMath");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpNGUIMath");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Unlike the NGUIHTML binding, no parent table is set as the metatable of mtNGUIMath
            // here.
            LuaDLL.lua_getglobal(L, "mtNGUIMath");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "NGUIMath");
            LuaDLL.lua_setfield(L, -2, "name");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

            LuaDLL.lua_newtable(L);

            // set mt to its metatable
            LuaDLL.lua_getglobal(L, "createcstable");
            // The stack is [mt, T, U, createcstable]. Each pushvalue(-4) lands one slot deeper as
            // the stack grows, so createcstable receives mt, T and U in order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);

            // Attaches the table that createcstable filled as the metatable of the name/__gc table,
            // which then becomes the global NGUIMath.
            LuaDLL.lua_setmetatable(L, -2);

            // setglobal pops T as NGUIMath, then the pop removes mtNGUIMath.
            LuaDLL.lua_setglobal(L, "NGUIMath");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
