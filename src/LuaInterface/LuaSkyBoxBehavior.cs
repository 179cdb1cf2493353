/*
 * Lets Lua call SkyBoxBehavior through static C callbacks. Each callback reads its target
 * component from stack slot 1, calls into it and pushes any result back. Register builds a method
 * table, publishes it as the global mtSkyBoxBehavior, and makes it the __index of a second global,
 * mtpSkyBoxBehavior. SetMtLink reads mtSkyBoxBehavior back, so Register has to run first.
 * SetMtLink then chains missing keys to mtpMonoBehaviour and publishes a global SkyBoxBehavior
 * table that carries the name, __gc and __towatch entries.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

namespace LuaInterface
{
    public class LuaSkyBoxBehavior
    {
        public LuaSkyBoxBehavior()
        {
        }

        /// <summary>
        /// This is the same dictionary instance as LuaStatic.objs, keyed by a userdata address
        /// stored as a long; get_isnil reads it to map a Lua handle back to its component.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<long,object> objs = LuaStatic.objs; 
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int get_IsTransitting(System.IntPtr L)
        {
            // The cast to UnityEngine.Object makes the comparison use Unity's equality, so a
            // destroyed component that is still referenced counts as null and raises a Lua error
            // instead of being used.
            SkyBoxBehavior obj = Funcs.GetObj(L, 1) as SkyBoxBehavior;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushboolean(L, obj.IsTransitting);
            return 1;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int TransSky(System.IntPtr L)
        {
            SkyBoxBehavior obj = Funcs.GetObj(L, 1) as SkyBoxBehavior;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Texture arg0 = null;
            // A missing or nil second argument passes a null texture on to TransSky.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                arg0 = (Texture)Funcs.GetObj(L, 2);
            }
            else
            {
                arg0 = null;
            }
        
            float arg1 = default(float);
            // Under Lua's tonumber rules a non-numeric third argument converts to 0, so 0 is
            // passed as the float.
            arg1 = (float)LuaDLL.lua_tonumber(L, 3);
            obj.TransSky(arg0, (float)arg1);
            return 0;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int __towatch(System.IntPtr L)
        {
            SkyBoxBehavior obj = Funcs.GetObj(L, 1) as SkyBoxBehavior;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A new visited map is made on each call, so nothing from an earlier dump carries
            // over; the single returned value is whatever is on top of the stack after DumpValue.
            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "SkyBoxBehavior", 0, visited);
            return 1;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int get_isnil(System.IntPtr L)
        {
            System.IntPtr userData = LuaDLL.lua_touserdata(L, 1);
            SkyBoxBehavior obj = null;
            object objCached = null;
            // The handle is looked up by its raw userdata address. An unknown handle reports true,
            // and so does a cached component that Unity has since destroyed.
            if (objs.TryGetValue(userData.ToInt64(), out objCached))
            {
                obj = (SkyBoxBehavior)objCached;
                LuaDLL.lua_pushboolean(L, (UnityEngine.Object)obj == (UnityEngine.Object)null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
    
        public static void Register(System.IntPtr L)
        {
        
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_IsTransitting));
            LuaDLL.lua_setfield(L, -2, "get_IsTransitting");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(TransSky));
            LuaDLL.lua_setfield(L, -2, "TransSky");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // setglobal consumes this copy, so the method table stays on the stack to become
            // __index of mtpSkyBoxBehavior; the final pop removes it and leaves the stack as it
            // was.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtSkyBoxBehavior");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpSkyBoxBehavior");
            LuaDLL.lua_pop(L, 1);
        }
    
    
        public static void SetMtLink(System.IntPtr L)
        {
        LuaDLL.lua_getglobal(L, "mtSkyBoxBehavior");
        // Making mtpMonoBehaviour the metatable of the method table sends keys not found here on
        // to the MonoBehaviour bindings; if that global is unset at this point, no chain is made.
        LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
        LuaDLL.lua_setmetatable(L, -2);
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushstring(L, "SkyBoxBehavior");
        LuaDLL.lua_setfield(L, -2, "name");
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
        LuaDLL.lua_setfield(L, -2, "__gc");
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
        LuaDLL.lua_setfield(L, -2, "__towatch");
        LuaDLL.lua_newtable(L);
        // The stack now holds the method table, the name/__gc/__towatch table, an empty table and
        // createcstable. Each pushvalue(-4) copies the next of those three, so createcstable
        // receives them in that order, and pcall expects no results.
        LuaDLL.lua_getglobal(L, "createcstable");
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pcall(L, 3, 0, 0);
        // This pops the third table and installs it as the metatable of the name/__gc/__towatch
        // table; setglobal then publishes that table as SkyBoxBehavior, and the pop drops the
        // method table.
        LuaDLL.lua_setmetatable(L, -2);
        LuaDLL.lua_setglobal(L, "SkyBoxBehavior");
        LuaDLL.lua_pop(L, 1);
        }
    }
}
