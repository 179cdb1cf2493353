/*
 * Binds UnityEngine.Behaviour to Lua with a getter and setter for enabled plus get_isnil and
 * __towatch. Register stores these callbacks in the global mtBehaviour, and SetMtLink builds the
 * global Behaviour from it. The null checks cast to UnityEngine.Object first, so Unity's
 * overloaded equality also treats a destroyed Behaviour as null, and a call on it raises a nullobj
 * call error instead of touching it. SetMtLink links mtBehaviour to mtpComponent, so Component
 * must be registered before this link is made.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace LuaInterface
{
    public class LuaBehaviour
    {
            public static readonly Dictionary<long,object> objs = LuaStatic.objs;
            
            [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_enabled(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as UnityEngine.Behaviour;
            if((UnityEngine.Object)ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L,ret.enabled);
            return 1;
        }

                [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_enabled(IntPtr L)
        {
            var ret = Funcs.GetObj(L, 1) as UnityEngine.Behaviour;
            if((UnityEngine.Object)ret == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // lua_toboolean follows Lua truthiness: nil and false disable the Behaviour, and any
            // other value, including 0, enables it.
            ret.enabled= LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            var self = Funcs.GetObj(L, 1) as UnityEngine.Behaviour;
            if ((UnityEngine.Object)self == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, bool> cloned = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);  // gen table for dump back to lua
            LuaDump.DumpValue(L, self, "Behaviour", 0, cloned);
            return 1;
        }

        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            
            IntPtr t1 = LuaDLL.lua_touserdata(L, 1); 
            UnityEngine.Behaviour self=null;
            object t;
            // The userdata address is looked up in the shared objs; an entry whose Behaviour was
            // destroyed still reports nil through the UnityEngine.Object comparison.
            if (objs.TryGetValue(t1.ToInt64(), out t))
            {
                self = (UnityEngine.Behaviour)t;
                LuaDLL.lua_pushboolean(L, (UnityEngine.Object)self==null);
            }
            else
            {
                // When there is no entry for this address, the object also counts as nil.
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
         
        public static void Register(IntPtr L)
        {
           
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_enabled);
            LuaDLL.lua_setfield(L, -2, "get_enabled");

            LuaDLL.lua_pushstdcallcfunction(L, set_enabled);
            LuaDLL.lua_setfield(L, -2, "set_enabled");

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtBehaviour");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpBehaviour");

            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtBehaviour");
            // With mtpComponent as its metatable, any key not found in mtBehaviour is looked up
            // through the __index of mtpComponent.
            LuaDLL.lua_getglobal(L, "mtpComponent");
            LuaDLL.lua_setmetatable(L, -2);

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L,"Behaviour");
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
            // createcstable receives mtBehaviour, the type table and a fresh table; that fresh
            // table then becomes the metatable of the type table, which is published as the global
            // Behaviour.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Behaviour");

            // Pops mtBehaviour, so SetMtLink leaves the stack unchanged.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
