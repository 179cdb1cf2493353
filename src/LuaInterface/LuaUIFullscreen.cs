/*
 * Exposes the static UIFullscreen camera controls to Lua as a method table and a class object.
 * Register must run first: it builds the method table, publishes it as the global mtUIFullscreen,
 * and publishes mtpUIFullscreen, whose __index points at that table. SetMtLink then reads these
 * globals, chains the method table to mtpMonoBehaviour and builds the global UIFullscreen through
 * createcstable. The two callback setters each keep one Lua registry reference in a static field
 * and hand UIFullscreen a C# delegate that calls back into Lua.
 */
using UnityEngine;
using System;
using LuaInterface;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaUIFullscreen
    {
        /// <summary>
        /// Refers to the same dictionary instance as LuaStatic.objs, so entries added elsewhere are
        /// visible here; get_isnil looks objects up in it by userdata address.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Registry references to the Lua functions behind the clear and restore callbacks, or
        /// LUA_NOREF when none is held; each setter releases the old reference before taking a new
        /// one, so at most one of each is pinned.
        /// </summary>
        protected static int clearCallbackRef = LUAREF.LUA_NOREF;
        protected static int restoreCallbackRef = LUAREF.LUA_NOREF;
        /// <summary>
        /// Ignores its arguments and returns one boolean, UIFullscreen.IsActive.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsActive(System.IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, UIFullscreen.IsActive);
            return 1;
        }

        /// <summary>
        /// Thin forwarder: reads nothing from the Lua stack and returns no results, like
        /// ClearCamera below.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RestoreCamera(System.IntPtr L)
        {

            UIFullscreen.RestoreCamera();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ClearCamera(System.IntPtr L)
        {

            UIFullscreen.ClearCamera();
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(System.IntPtr L)
        {

            // Argument 1 is the receiver; anything that is not a UIFullscreen becomes null and
            // raises a Lua error with a traceback.
            UIFullscreen obj = Funcs.GetObj(L, 1) as UIFullscreen;

            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }


            // A fresh dictionary is made on each call and passed to DumpValue with the new table
            // and depth 0, so nothing from an earlier dump carries over.
            Dictionary<object, bool> tempdict = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);

            LuaDump.DumpValue(L, obj, "UIFullscreen", 0, tempdict);

            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(System.IntPtr L)
        {
            IntPtr ptr = LuaDLL.lua_touserdata(L, 1);

            object o = null;
            UIFullscreen obj = null;
            // If found, the stored object is compared with null through UIFullscreen's own
            // equality; if not found, the object counts as nil and true is pushed.
            if (objs.TryGetValue(ptr.ToInt64(), out o))
            {
                obj = (UIFullscreen)o;
                LuaDLL.lua_pushboolean(L, obj == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }

            return 1;
        }

        public static void Register(System.IntPtr L)
        {

            // Method table: each entry below maps the name Lua code calls to a C# function.
            LuaDLL.lua_newtable(L);


            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_IsActive));
            LuaDLL.lua_setfield(L, -2, "get_IsActive");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(RestoreCamera));
            LuaDLL.lua_setfield(L, -2, "RestoreCamera");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(ClearCamera));
            LuaDLL.lua_setfield(L, -2, "ClearCamera");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            // unbind reuses LuaStatic's shared frame-cache remover.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetClearCallback));
            LuaDLL.lua_setfield(L, -2, "SetClearCallback");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetRestoreCallback));
            LuaDLL.lua_setfield(L, -2, "SetRestoreCallback");

            // setglobal consumes only this copy, so the method table stays on the stack for the
            // __index step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIFullscreen");

            // mtpUIFullscreen is a separate table whose __index is the method table, so any object
            // given it as a metatable finds these functions by name.
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIFullscreen");

            // Pops the method table and leaves the stack as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }

        /// <summary>
        /// Needs Register to have run and mtpMonoBehaviour to exist; names not found in the method
        /// table then continue through mtpMonoBehaviour.
        /// </summary>
        public static void SetMtLink(System.IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIFullscreen");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);


            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstring(L, "UIFullscreen");
            LuaDLL.lua_setfield(L, -2, "name");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");

            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");

            // The stack now holds the method table, the class table and a new table; each
            // pushvalue -4 copies one of them in that order, giving createcstable three arguments,
            // and it is called for no results.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The new table becomes the class table's metatable, the class table is published as
            // global UIFullscreen, and the method table is popped.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIFullscreen");

            LuaDLL.lua_pop(L, 1);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetClearCallback(System.IntPtr L)
        {
            // Releases any earlier callback first, so calling with a non-function argument just
            // clears it.
            if (clearCallbackRef != LUAREF.LUA_NOREF)
            {
                LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, clearCallbackRef);
                clearCallbackRef = LUAREF.LUA_NOREF;
            }

            if (LuaDLL.lua_isfunction(L, 1))
            {
                LuaDLL.lua_pushvalue(L, 1);
                clearCallbackRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
                string debug = string.Empty;
                // The delegate captures this call's L and reads clearCallbackRef when it runs, not
                // when it is built; it does nothing while wLua.L is null and pops and ignores a
                // nil registry slot.
                System.Action cb = () =>
                {
                    if (wLua.L != null)
                    {
                        LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, clearCallbackRef);
                        if (LuaDLL.lua_isnil(L, -1))
                        {
                            LuaDLL.lua_pop(L, 1);
                            return;
                        }

                        // Calls a copy, so the original stays on the stack and is popped after
                        // success.
                        LuaDLL.lua_pushvalue(L, -1);
                        if (UnityDebugHelper.DebugBuildFlag)
                        {
                        }
                        bool success = wLua.L.PCallWithFunctionInfo(0, 0);
                        if (UnityDebugHelper.DebugBuildFlag)
                        {
                        }
                        // A failing Lua callback is logged with an @LoadCallBack: prefix and
                        // function info instead of being rethrown into the C# caller.
                        if (success)
                        {
                            LuaDLL.lua_pop(L, 1);
                        }
                        else
                        {
                            LuaDLL.lua_pushvalue(L, -2);
                            string funcinfo = wLua.L.GetFunctionInfo();
                            string error = "@LoadCallBack:" + funcinfo + "@@@" + LuaDLL.lua_tostring(L, -1);
                            LuaDLL.lua_pop(L, 2);
                            Debug.LogError(error);
                        }
                    }
                };
                UIFullscreen.SetClearCallback(cb);
            }
            else
            {
                // Passing null detaches any delegate UIFullscreen held.
                UIFullscreen.SetClearCallback(null);
            }

            return 0;
        }

        /// <summary>
        /// Mirrors SetClearCallback, using restoreCallbackRef and UIFullscreen.SetRestoreCallback.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetRestoreCallback(System.IntPtr L)
        {
            if (restoreCallbackRef != LUAREF.LUA_NOREF)
            {
                LuaStatic.lua_unref(L, LuaIndexes.LUA_REGISTRYINDEX, restoreCallbackRef);
                restoreCallbackRef = LUAREF.LUA_NOREF;
            }

            if (LuaDLL.lua_isfunction(L, 1))
            {
                LuaDLL.lua_pushvalue(L, 1);
                restoreCallbackRef = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
                string debug = string.Empty;
                System.Action cb = () =>
                {
                    if (wLua.L != null)
                    {
                        LuaDLL.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, restoreCallbackRef);
                        if (LuaDLL.lua_isnil(L, -1))
                        {
                            LuaDLL.lua_pop(L, 1);
                            return;
                        }

                        LuaDLL.lua_pushvalue(L, -1);
                        if (UnityDebugHelper.DebugBuildFlag)
                        {
                        }
                        bool success = wLua.L.PCallWithFunctionInfo(0, 0);
                        if (UnityDebugHelper.DebugBuildFlag)
                        {
                        }
                        if (success)
                        {
                            LuaDLL.lua_pop(L, 1);
                        }
                        else
                        {
                            LuaDLL.lua_pushvalue(L, -2);
                            string funcinfo = wLua.L.GetFunctionInfo();
                            string error = "@LoadCallBack:" + funcinfo + "@@@" + LuaDLL.lua_tostring(L, -1);
                            LuaDLL.lua_pop(L, 2);
                            Debug.LogError(error);
                        }
                    }
                };
                UIFullscreen.SetRestoreCallback(cb);
            }
            else
            {
                UIFullscreen.SetRestoreCallback(null);
            }

            return 0;
        }
    }
}
