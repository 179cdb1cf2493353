/*
 * Binds CGCameraMove to Lua with callbacks for SetGameObject and MoveOnPath, a nil check and a
 * debug dump. MoveOnPath turns an optional Lua function into a registry-backed LUACALLBACKFUNC
 * before handing it to the C# object. Register stores the method table as mtCGCameraMove.
 * SetMtLink must follow it: it chains that table to mtpMonoBehaviour and then publishes the
 * metatable as the global CGCameraMove.
 */
using System;
using System.Collections.Generic;

namespace LuaInterface
{
    public class LuaCGCameraMove
    {
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetGameObject(IntPtr L)
        {
            CGCameraMove obj = Funcs.GetObj(L, 1) as CGCameraMove;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            UnityEngine.GameObject o1 = null;
            // A missing or nil second argument passes null to SetGameObject; any other value is
            // cast to GameObject, and that cast throws InvalidCastException for other types.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                o1 = (UnityEngine.GameObject)Funcs.GetObj(L, 2);
            }
            else
            {
                o1 = null;
            }
            obj.SetGameObject(o1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MoveOnPath(IntPtr L)
        {
            CGCameraMove obj = Funcs.GetObj(L, 1) as CGCameraMove;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            string o1 = null;
            o1 = LuaDLL.lua_tostring(L, 2);
            LUACALLBACKFUNC o2 = null;
            // Only an actual function in slot 3 produces a callback. It is copied to the top of
            // the stack, and a registry reference to it, taken by LuaStatic.lua_ref, is wrapped in
            // LUACALLBACKFUNC; otherwise MoveOnPath gets null.
            if (LuaDLL.lua_isfunction(L, 3))
            {
                LuaDLL.lua_pushvalue(L, 3);
                o2 = new LUACALLBACKFUNC(LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3));
            }
            obj.MoveOnPath(o1, o2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CGCameraMove obj = Funcs.GetObj(L, 1) as CGCameraMove;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Each dump starts with an empty dictionary, so nothing recorded by a previous dump
            // affects this one.
            Dictionary<object, bool> t = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "CGCameraMove", 0, t);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            CGCameraMove obj = null;
            object o = null;
            // Pushes true when the address has no entry in objs or when the stored object compares
            // equal to null; this callback never raises a Lua error.
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                obj = (CGCameraMove)o;

                LuaDLL.lua_pushboolean(L, obj == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        /// <summary>
        /// Create the metatable of CGCameraMove
        /// </summary>
        /// <param name="L"></param>
        public static void Register(IntPtr L)
        {
            // The stack is unchanged overall. The method table is stored as mtCGCameraMove, a
            // proxy whose __index is that table becomes mtpCGCameraMove, and the final pop removes
            // the method table.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetGameObject));
            LuaDLL.lua_setfield(L, -2, "SetGameObject");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(MoveOnPath));
            LuaDLL.lua_setfield(L, -2, "MoveOnPath");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCGCameraMove");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpCGCameraMove");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Requires Register to have set mtCGCameraMove. Its metatable becomes the current
            // value of mtpMonoBehaviour, so names not found in the method table are looked up
            // through that table's __index.
            LuaDLL.lua_getglobal(L, "mtCGCameraMove");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour"); 
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "CGCameraMove");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // The pushvalue(-4) calls copy the method table, the metatable and the extra table as
            // createcstable's three arguments. After pcall, the extra table is set as the
            // metatable's metatable, the metatable is stored as the global CGCameraMove, and the
            // pop drops the method table.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "CGCameraMove");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
