/*
 * Exposes static ECGameInst settings and its time-scale call to Lua. Register builds a method
 * table with getter and setter pairs for MaxFlyHei and CurShadowType, plus ChangeTimeScale and
 * unbind. It stores that table as mtECGameInst and wraps it in mtpECGameInst, whose __index points
 * back to it. SetMtLink needs Register to have run first. It adds name, __gc and __towatch to a
 * new table, passes the three tables to the Lua function createcstable and publishes the named
 * table as the global ECGameInst. Unlike DynamicObj, no parent method table is linked.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class LuaECGameInst
    {
        /// <summary>
        /// Refers to the same dictionary object as LuaStatic.objs.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ChangeTimeScale(IntPtr L)
        {
            // All four arguments are read from index 1 onward with no instance argument, so Lua
            // calls this with dot syntax. lua_tonumber yields 0 for a missing or non-numeric
            // argument.
            float timeScale = 0f;
            timeScale = (float) LuaDLL.lua_tonumber(L, 1);
            float second = 0f;
            second = (float) LuaDLL.lua_tonumber(L, 2);
            float third = 0f;
            third = (float) LuaDLL.lua_tonumber(L, 3);
            float fourth = 0f;
            fourth = (float) LuaDLL.lua_tonumber(L, 4);
            ECGameInst.ChangeTimeScale(timeScale, second, third, fourth);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_CurShadowType(IntPtr L)
        {
            // The enum goes out as its integer value, and set_CurShadowType reads it back the same
            // way, so Lua code handles shadow types as numbers.
            LuaDLL.lua_pushinteger(L, (int) ECGameInst.CurShadowType);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_MaxFlyHei(IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, (double) ECGameInst.MaxFlyHei);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_CurShadowType(IntPtr L)
        {
            LightShadows curShadowType = LightShadows.None;
            // The integer is cast without a range check, so a number outside LightShadows' defined
            // values is stored as it is.
            curShadowType = (LightShadows) LuaDLL.lua_tointeger(L, 1);
            ECGameInst.CurShadowType = curShadowType;
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_MaxFlyHei(IntPtr L)
        {
            float maxFlyHei = 0f;
            // The value comes from argument 1, so this setter expects no self argument. A
            // non-number stores 0.
            maxFlyHei = (float) LuaDLL.lua_tonumber(L, 1);
            ECGameInst.MaxFlyHei = maxFlyHei;
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            ECGameInst item = Funcs.GetObj(L, 1) as ECGameInst;
            if (item == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
            }
            else
            {
                Dictionary<object, bool> visited = new Dictionary<object, bool>();
                LuaDLL.lua_newtable(L);
                LuaDump.DumpValue(L, item, "ECGameInst", 0, visited);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_MaxFlyHei));
            LuaDLL.lua_setfield(L, -2, "get_MaxFlyHei");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_MaxFlyHei));
            LuaDLL.lua_setfield(L, -2, "set_MaxFlyHei");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_CurShadowType));
            LuaDLL.lua_setfield(L, -2, "get_CurShadowType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_CurShadowType));
            LuaDLL.lua_setfield(L, -2, "set_CurShadowType");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ChangeTimeScale));
            LuaDLL.lua_setfield(L, -2, "ChangeTimeScale");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtECGameInst");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpECGameInst");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtECGameInst");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "ECGameInst");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The stack holds mtECGameInst, the named table, the new metatable and createcstable.
            // Each pushvalue -4 reaches back past the copies already pushed, so the call receives
            // those three tables in that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // setmetatable pops the metatable and attaches it to the named table, which setglobal
            // then stores as ECGameInst. The final pop drops mtECGameInst, which leaves the stack
            // as it was before the call.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "ECGameInst");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
