/*
 * Lets Lua scripts drive SoundCacheMan through static C callbacks. The callbacks request, return
 * and remove sounds, manage mute state and volume counts, and read and write the instance field
 * maxUnusedSoundCount and the static fields Instance and staticPrefab. Instance methods take the
 * component from stack slot 1, and a destroyed or missing component raises a Lua error. Object
 * results are pushed through LuaStatic.addGameObject2Lua under a class name. Register must run
 * before SetMtLink, because SetMtLink reads back the global mtSoundCacheMan that Register creates
 * and then links it to mtpMonoBehaviour.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;

namespace LuaInterface
{
    public class LuaSoundCacheMan
    {
        public LuaSoundCacheMan()
        {
        }

        /// <summary>
        /// This is the same dictionary instance as LuaStatic.objs, keyed by userdata address;
        /// get_isnil uses it to resolve handles.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<long,object> objs = LuaStatic.objs; 
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int get_Instance(System.IntPtr L)
        {
            // A destroyed or unset singleton passes null with an empty class name to
            // addGameObject2Lua; a live one is pushed under the name "SoundCacheMan". Either way
            // exactly one value is returned.
            if ((UnityEngine.Object)SoundCacheMan.Instance == (UnityEngine.Object)null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, SoundCacheMan.Instance, "SoundCacheMan");
            }
            return 1;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int get_maxUnusedSoundCount(System.IntPtr L)
        {
            // The Unity-aware null check is repeated in every instance callback below: "nullobj
            // call" goes to the traceback and lua_error aborts the call before the component is
            // touched.
            SoundCacheMan obj = Funcs.GetObj(L, 1) as SoundCacheMan;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, obj.maxUnusedSoundCount);
            return 1;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int set_maxUnusedSoundCount(System.IntPtr L)
        {
            SoundCacheMan obj = Funcs.GetObj(L, 1) as SoundCacheMan;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The new count comes from stack slot 2 through lua_tointeger; under Lua's conversion
            // rules a non-number gives 0.
            obj.maxUnusedSoundCount = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int get_staticPrefab(System.IntPtr L)
        {
            if ((UnityEngine.Object)SoundCacheMan.staticPrefab == (UnityEngine.Object)null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, SoundCacheMan.staticPrefab, "GameObject");
            }
            return 1;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int set_staticPrefab(System.IntPtr L)
        {
            // Because staticPrefab is static, the value sits in slot 1 with no self argument
            // before it. Nil or a missing value clears the field, and anything else is cast to
            // GameObject.
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                SoundCacheMan.staticPrefab = (UnityEngine.GameObject)Funcs.GetObj(L, 1);
            }
            else
            {
                SoundCacheMan.staticPrefab = null;
            }
            return 0;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int RequestSound(System.IntPtr L)
        {
            SoundCacheMan obj = Funcs.GetObj(L, 1) as SoundCacheMan;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The arguments are two strings from slots 2 and 3 and an integer from slot 4, passed
            // to RequestSound in that order.
            string arg0 = default(string);
            arg0 = LuaDLL.lua_tostring(L, 2);
        
            string arg1 = default(string);
            arg1 = LuaDLL.lua_tostring(L, 3);
        
            int arg2 = default(int);
            arg2 = LuaDLL.lua_tointeger(L, 4);
        
            LUACALLBACKFUNC arg3 = null;
            // Only an actual Lua function in slot 5 becomes a callback. It is copied to the top
            // and handed to LuaStatic.lua_ref against the registry, and the resulting reference is
            // wrapped in a LUACALLBACKFUNC; any other value leaves the callback null.
            if (LuaDLL.lua_isfunction(L, 5))
            {
                LuaDLL.lua_pushvalue(L, 5);
                arg3 = new LUACALLBACKFUNC(LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3));
            }
            SoundOne b = obj.RequestSound(arg0, arg1, arg2, arg3);
            // The class name defaults to the runtime type name of the returned object. A string in
            // slot 6 overrides it, and by Lua's rules a number there also counts as a string. For
            // example, if a subclass instance comes back and slot 6 holds "SoundOne", the handle
            // is pushed under "SoundOne" instead of the subclass name.
            string className = ((UnityEngine.Object)b != (UnityEngine.Object)null) ? ((object)b).GetType().Name : string.Empty;
            if (LuaDLL.lua_isstring(L, 6))
            {
                className = LuaDLL.lua_tostring(L, 6);
            }
            // A null or destroyed result is still pushed, as a null object with an empty name, so
            // Lua always receives one return value.
            if ((UnityEngine.Object)b == (UnityEngine.Object)null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, b, className);
            }
            return 1;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int GiveBack(System.IntPtr L)
        {
            SoundCacheMan obj = Funcs.GetObj(L, 1) as SoundCacheMan;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            SoundOne arg0 = null;
            // Nil or a missing second argument hands null to GiveBack; any other value is cast to
            // SoundOne.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                arg0 = (SoundOne)Funcs.GetObj(L, 2);
            }
            else
            {
                arg0 = null;
            }
            obj.GiveBack(arg0);
            return 0;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int RemoveSound(System.IntPtr L)
        {
            SoundCacheMan obj = Funcs.GetObj(L, 1) as SoundCacheMan;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string arg0 = default(string);
            arg0 = LuaDLL.lua_tostring(L, 2);
            obj.RemoveSound(arg0);
            return 0;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int GetMute(System.IntPtr L)
        {
            SoundCacheMan obj = Funcs.GetObj(L, 1) as SoundCacheMan;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string arg0 = default(string);
            arg0 = LuaDLL.lua_tostring(L, 2);
            bool b = obj.GetMute(arg0);
            LuaDLL.lua_pushboolean(L, b);
            return 1;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int SetMute(System.IntPtr L)
        {
            SoundCacheMan obj = Funcs.GetObj(L, 1) as SoundCacheMan;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string arg0 = default(string);
            arg0 = LuaDLL.lua_tostring(L, 2);
        
            bool arg1 = default(bool);
            // By Lua truth rules, nil and false become false and every other value becomes true,
            // so an omitted third or fourth argument is passed as false.
            arg1 = LuaDLL.lua_toboolean(L, 3);
        
            bool arg2 = default(bool);
            arg2 = LuaDLL.lua_toboolean(L, 4);
            obj.SetMute(arg0, arg1, arg2);
            return 0;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int SetVolumeMaxCount(System.IntPtr L)
        {
            SoundCacheMan obj = Funcs.GetObj(L, 1) as SoundCacheMan;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string arg0 = default(string);
            arg0 = LuaDLL.lua_tostring(L, 2);
        
            int arg1 = default(int);
            // The integer in slot 3 is converted the same way as other integer arguments, with a
            // non-number giving 0.
            arg1 = LuaDLL.lua_tointeger(L, 3);
            obj.SetVolumeMaxCount(arg0, arg1);
            return 0;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int __towatch(System.IntPtr L)
        {
            SoundCacheMan obj = Funcs.GetObj(L, 1) as SoundCacheMan;
            if ((UnityEngine.Object)obj == (UnityEngine.Object)null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A new visited map is made per dump, so no state is shared between calls; one value
            // is returned.
            Dictionary<object, bool> visited = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "SoundCacheMan", 0, visited);
            return 1;
        }
    
        [MonoPInvokeCallback(typeof(LuaCSFunction))] 
        public static int get_isnil(System.IntPtr L)
        {
            System.IntPtr userData = LuaDLL.lua_touserdata(L, 1);
            SoundCacheMan obj = null;
            object objCached = null;
            // The lookup uses the raw userdata address, so a handle never registered in objs
            // reports true, as does a component Unity has destroyed.
            if (objs.TryGetValue(userData.ToInt64(), out objCached))
            {
                obj = (SoundCacheMan)objCached;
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
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_Instance));
            LuaDLL.lua_setfield(L, -2, "get_Instance");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_maxUnusedSoundCount));
            LuaDLL.lua_setfield(L, -2, "get_maxUnusedSoundCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_maxUnusedSoundCount));
            LuaDLL.lua_setfield(L, -2, "set_maxUnusedSoundCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_staticPrefab));
            LuaDLL.lua_setfield(L, -2, "get_staticPrefab");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_staticPrefab));
            LuaDLL.lua_setfield(L, -2, "set_staticPrefab");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(RequestSound));
            LuaDLL.lua_setfield(L, -2, "RequestSound");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GiveBack));
            LuaDLL.lua_setfield(L, -2, "GiveBack");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(RemoveSound));
            LuaDLL.lua_setfield(L, -2, "RemoveSound");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetMute));
            LuaDLL.lua_setfield(L, -2, "GetMute");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetMute));
            LuaDLL.lua_setfield(L, -2, "SetMute");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetVolumeMaxCount));
            LuaDLL.lua_setfield(L, -2, "SetVolumeMaxCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // The "unbind" key maps to the shared LuaStatic.removeGameObjectFrameCache rather than
            // to a callback from this class.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy goes to the global mtSoundCacheMan; the original stays and becomes __index
            // of the new mtpSoundCacheMan table, and the final pop restores the stack.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtSoundCacheMan");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpSoundCacheMan");
            LuaDLL.lua_pop(L, 1);
        }
    
    
        public static void SetMtLink(System.IntPtr L)
        {
        LuaDLL.lua_getglobal(L, "mtSoundCacheMan");
        // Setting mtpMonoBehaviour as the method table's metatable lets lookups that miss here
        // continue into the MonoBehaviour bindings.
        LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
        LuaDLL.lua_setmetatable(L, -2);
        LuaDLL.lua_newtable(L);
        LuaDLL.lua_pushstring(L, "SoundCacheMan");
        LuaDLL.lua_setfield(L, -2, "name");
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
        LuaDLL.lua_setfield(L, -2, "__gc");
        LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
        LuaDLL.lua_setfield(L, -2, "__towatch");
        LuaDLL.lua_newtable(L);
        // The three pushvalue(-4) calls copy, in order, the method table, the name/__gc/__towatch
        // table and the empty table as arguments to createcstable, whose result count is zero.
        LuaDLL.lua_getglobal(L, "createcstable");
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pushvalue(L, -4);
        LuaDLL.lua_pcall(L, 3, 0, 0);
        // The empty table becomes the metatable of the name/__gc/__towatch table, which is then
        // stored as the global SoundCacheMan; the pop removes the leftover method table.
        LuaDLL.lua_setmetatable(L, -2);
        LuaDLL.lua_setglobal(L, "SoundCacheMan");
        LuaDLL.lua_pop(L, 1);
        }
    }
}
