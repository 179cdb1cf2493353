/*
 * Binds CGLuaEventScale to Lua, exposing GetEventType and Scale alongside get_isnil, unbind and a
 * __towatch dump. Register has to run before SetMtLink, because SetMtLink reads the
 * mtCGLuaEventScale global that Register creates and links it under mtpCGLuaEvent. Each bound
 * method takes its receiver as argument 1 and checks it before doing anything else.
 */
using System;
using System.Collections.Generic;
namespace LuaInterface
{
    public class LuaCGLuaEventScale
    {
        /// <summary>
        /// Refers to the dictionary LuaStatic.objs held when this class was initialized; get_isnil
        /// looks handles up in it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int GetEventType(IntPtr L)
        {
            // Anything at index 1 that is not a CGLuaEventScale becomes null through as, and then
            // fails the next check.
            CGLuaEventScale cGLuaEventScale = Funcs.GetObj(L, 1) as CGLuaEventScale;

            if ((UnityEngine.Object)cGLuaEventScale == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            string eventType = cGLuaEventScale.GetEventType();
            // The single pushed string is the one result, hence the return of 1.
            LuaDLL.lua_pushstring(L, eventType);
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int Scale(IntPtr L)
        {
            CGLuaEventScale cGLuaEventScale = Funcs.GetObj(L, 1) as CGLuaEventScale;

            if ((UnityEngine.Object)cGLuaEventScale == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            UnityEngine.GameObject target;

            // nil or an absent argument gives a null target; a non-nil argument must be a
            // GameObject or the cast throws.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                target = (UnityEngine.GameObject)Funcs.GetObj(L, 2);
            }
            else
            {
                target = null;
            }

            float firstValue = 0f;
            // lua_tonumber yields 0 for a missing or non-numeric argument, so Scale(obj, go) with
            // no numbers passes 0 and 0. Lua numbers are doubles, narrowed to float here.
            firstValue = (float)LuaDLL.lua_tonumber(L, 3);
            float secondValue = 0f;
            secondValue = (float)LuaDLL.lua_tonumber(L, 4);
            cGLuaEventScale.Scale(target, (float)firstValue, (float)secondValue);
            // Returns 0 because nothing is pushed back to Lua.
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CGLuaEventScale cGLuaEventScale = Funcs.GetObj(L, 1) as
            CGLuaEventScale;

            if ((UnityEngine.Object)cGLuaEventScale == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // A fresh visited map per call keeps one dump from skipping objects recorded by an
            // earlier one.
            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, cGLuaEventScale, "CGLuaEventScale", 0, visited);
            // The one result is the value left on top of the stack after DumpValue.
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr userData = LuaDLL.lua_touserdata(L, 1);
            CGLuaEventScale target = null;
            object value = null;

            if (objs.TryGetValue(userData.ToInt64(), out value))
            {
                target = (CGLuaEventScale)value;
                // True when the stored Unity object was destroyed. A handle with no entry in objs
                // also reads as nil.
                LuaDLL.lua_pushboolean(L, (UnityEngine.Object)target == null);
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
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetEventType));
            LuaDLL.lua_setfield(L, -2, "GetEventType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Scale));
            LuaDLL.lua_setfield(L, -2, "Scale");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, new
            LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            // setglobal pops the copy made just above, so the method table is still on the stack
            // for the __index step.
            LuaDLL.lua_setglobal(L, "mtCGLuaEventScale");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpCGLuaEventScale");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCGLuaEventScale");
            LuaDLL.lua_getglobal(L, "mtpCGLuaEvent");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "CGLuaEventScale");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // pcall keeps no results, so afterwards the stack again holds the method table, the
            // named table and the fresh table.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "CGLuaEventScale");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
