/*
 * Exposes a BMSymbol's fields and two of its methods to Lua through static C callbacks that each
 * read the instance from stack slot 1. Register builds one table holding these callbacks,
 * publishes it as the global mtBMSymbol and wraps it as the __index of the global mtpBMSymbol.
 * SetMtLink then reads mtBMSymbol back to build the global BMSymbol, so Register must run first.
 * When slot 1 does not hold a BMSymbol, each instance callback raises a Lua error with a
 * traceback.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace LuaInterface
{
    public class LuaBMSymbol
    {
            /// <summary>
            /// Same dictionary instance as LuaStatic.objs, not a copy, because the readonly field
            /// stores the reference; nothing in this class reads it.
            /// </summary>
            public static readonly Dictionary<long,object> objs = LuaStatic.objs;
            
            [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_sequence(IntPtr L)
        {
            // Funcs.GetObj resolves the first Lua argument, and the as-cast turns both a missing
            // object and one of another type into null, so both take the error branch.
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L,ret.sequence);
            return 1;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_sequence(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The second Lua argument becomes the new sequence; returning 0 tells Lua that a
            // setter yields no values.
            ret.sequence= (System.String)LuaDLL.lua_tostring(L,2);
            return 0;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_spriteName(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushstring(L,ret.spriteName);
            return 1;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_spriteName(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            ret.spriteName= (System.String)LuaDLL.lua_tostring(L,2);
            return 0;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_length(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // length, offsetX, offsetY, width, height and advance are pushed as Lua integers and
            // have no setters here, so Lua can only read them; sequence and spriteName are the
            // only writable fields.
            LuaDLL.lua_pushinteger(L,ret.length);
            return 1;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_offsetX(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,ret.offsetX);
            return 1;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_offsetY(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,ret.offsetY);
            return 1;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_width(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,ret.width);
            return 1;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_height(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,ret.height);
            return 1;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_advance(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L,ret.advance);
            return 1;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_uvRect(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // WriteRectToLua leaves the value for the Rect on the stack, and the return of 1 hands
            // that single value back to Lua.
            LuaStatic.WriteRectToLua(L,ret.uvRect);
            return 1;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int MarkAsChanged(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as BMSymbol;
            if(ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Calls straight through to the instance and pushes nothing, hence the return of 0.
            ret.MarkAsChanged();
            return 0;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int Validate(IntPtr L)
        {
            var self = Funcs.GetObj(L, 1) as BMSymbol;
            if(self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            UIAtlas atlas=null;
            // The atlas argument is optional: none or nil passes null to Validate, while any other
            // value goes through a hard cast, which throws InvalidCastException if the object is
            // not a UIAtlas.
            if(!LuaDLL.lua_isnoneornil(L,2)){
                atlas= (UIAtlas)Funcs.GetObj(L,2);
            }else{
                atlas=null;
            }
            bool val = self.Validate(atlas);
            LuaDLL.lua_pushboolean(L, val);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            var self = Funcs.GetObj(L, 1) as BMSymbol;
            if (self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A fresh visited dictionary per call means each dump starts with no objects recorded;
            // it is passed to LuaDump.DumpValue with the type name and depth 0.
            Dictionary<object, bool> cloned = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);  // gen table for dump back to lua
            LuaDump.DumpValue(L, self, "BMSymbol", 0, cloned);
            return 1;
        }
        public static void Register(IntPtr L)
        {
           
            // Register leaves the stack as it found it: the method table is pushed, filled, stored
            // through globals and popped at the end.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_sequence);
            LuaDLL.lua_setfield(L, -2, "get_sequence");

            LuaDLL.lua_pushstdcallcfunction(L, set_sequence);
            LuaDLL.lua_setfield(L, -2, "set_sequence");

            LuaDLL.lua_pushstdcallcfunction(L, get_spriteName);
            LuaDLL.lua_setfield(L, -2, "get_spriteName");

            LuaDLL.lua_pushstdcallcfunction(L, set_spriteName);
            LuaDLL.lua_setfield(L, -2, "set_spriteName");

            LuaDLL.lua_pushstdcallcfunction(L, get_length);
            LuaDLL.lua_setfield(L, -2, "get_length");

            LuaDLL.lua_pushstdcallcfunction(L, get_offsetX);
            LuaDLL.lua_setfield(L, -2, "get_offsetX");

            LuaDLL.lua_pushstdcallcfunction(L, get_offsetY);
            LuaDLL.lua_setfield(L, -2, "get_offsetY");

            LuaDLL.lua_pushstdcallcfunction(L, get_width);
            LuaDLL.lua_setfield(L, -2, "get_width");

            LuaDLL.lua_pushstdcallcfunction(L, get_height);
            LuaDLL.lua_setfield(L, -2, "get_height");

            LuaDLL.lua_pushstdcallcfunction(L, get_advance);
            LuaDLL.lua_setfield(L, -2, "get_advance");

            LuaDLL.lua_pushstdcallcfunction(L, get_uvRect);
            LuaDLL.lua_setfield(L, -2, "get_uvRect");

            LuaDLL.lua_pushstdcallcfunction(L, MarkAsChanged);
            LuaDLL.lua_setfield(L, -2, "MarkAsChanged");

            LuaDLL.lua_pushstdcallcfunction(L, Validate);
            LuaDLL.lua_setfield(L, -2, "Validate");

            // unbind maps to the shared LuaStatic.removeGameObjectFrameCache rather than to a
            // BMSymbol callback.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The method table is duplicated before setglobal so that a copy stays on the stack
            // for the __index link below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtBMSymbol");

            // mtpBMSymbol is a separate table whose __index is the method table, so any table
            // given mtpBMSymbol as its metatable finds these callbacks by key.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpBMSymbol");

            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // No parent table is set as the metatable of mtBMSymbol here, so lookups end at the
            // BMSymbol callbacks.
            LuaDLL.lua_getglobal(L, "mtBMSymbol");

            // This new table becomes the global BMSymbol; it carries the type name, the __gc hook
            // LuaStatic.GameObjectGC and __towatch.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L,"BMSymbol");
            LuaDLL.lua_setfield(L, -2, "name");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            LuaDLL.lua_newtable(L);
            // The stack here is mtBMSymbol, the type table, an empty table and createcstable. Each
            // push shifts those items down one slot, so every pushvalue -4 copies the next of the
            // first three, and createcstable is called with (mtBMSymbol, type table, empty table).
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // pcall consumes the function and its three arguments and keeps no results, leaving
            // mtBMSymbol, the type table and the empty table.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The empty table, now passed through createcstable, becomes the metatable of the type
            // table, which setglobal then pops into the global BMSymbol.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "BMSymbol");


            // Removes mtBMSymbol, left from the getglobal at the start.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
