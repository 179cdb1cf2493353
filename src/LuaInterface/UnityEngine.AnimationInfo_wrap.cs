/*
 * Exposes UnityEngine.AnimationInfo to Lua as two read-only accessors, clip and weight, with no
 * setters and no constructor. Register builds the global callback table mtAnimationInfo and its
 * __index proxy mtpAnimationInfo. SetMtLink, which must follow Register, makes mtpValueType the
 * metatable of mtAnimationInfo, so keys it lacks are looked up through that table's __index. It
 * then publishes the AnimationInfo class table.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaAnimationInfo
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /*基本方法和料属消息处理*/
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clip(IntPtr L)
        {
            // Nil or a different type raises "nullobj call" as the other wrappers do.
            var o = Funcs.GetObj(L, 1);
            if (!(o is UnityEngine.AnimationInfo))
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            var dt = (UnityEngine.AnimationInfo)o;
            if (dt.clip == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                // The clip is pushed under the type name "AnimationClip"; a null clip takes the
                // empty-name path, so one value is always returned.
                LuaStatic.addGameObject2Lua(L, dt.clip, "AnimationClip");
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_weight(IntPtr L)
        {
            var o = Funcs.GetObj(L, 1);
            if (!(o is UnityEngine.AnimationInfo))
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            var dt = (UnityEngine.AnimationInfo)o;
            // weight is pushed as a Lua number; no setter is registered, so Lua can only read it.
            LuaDLL.lua_pushnumber(L, dt.weight);
            return 1;
        }
        /*基本方法和料属消息处理*/

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            var ndt = Funcs.GetObj(L, 1);
            var dt = (UnityEngine.AnimationInfo)ndt;
            Dictionary<object, bool> set = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, dt, "AnimationInfo", 0, set);
            return 1;
        }

        public static void Register(IntPtr L)
        {
            // Same stack pattern as the other wrappers: callback table T becomes global
            // mtAnimationInfo, and a proxy with __index = T becomes mtpAnimationInfo, with the
            // stack left unchanged.
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_clip));
            LuaDLL.lua_setfield(L, -2, "get_clip");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_weight));
            LuaDLL.lua_setfield(L, -2, "get_weight");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");

            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtAnimationInfo");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpAnimationInfo");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // mtpValueType must already be a global here; otherwise lua_getglobal pushes nil and
            // no parent link is made.
            LuaDLL.lua_getglobal(L, "mtAnimationInfo");
            LuaDLL.lua_getglobal(L, "mtpValueType");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "AnimationInfo");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // As in the other wrappers, createcstable(T, M, C) runs under pcall, C becomes M's
            // metatable, M becomes global AnimationInfo, and the pop removes T.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "AnimationInfo");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
