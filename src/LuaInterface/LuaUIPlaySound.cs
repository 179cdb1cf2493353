/*
 * Exposes UIPlaySound's audioClip, trigger, volume and pitch fields to Lua as static C callbacks,
 * each of which resolves the component from stack slot 1. Register builds the method table of
 * get_/set_ callbacks plus get_isnil and unbind, and publishes it as the global mtUIPlaySound. It
 * also publishes a proxy, mtpUIPlaySound, whose __index points back at that table. SetMtLink must
 * run after Register, because it reads mtUIPlaySound back from the globals. It parents that table
 * under mtpMonoBehaviour and builds the global UIPlaySound table that carries the name, __gc and
 * __towatch hooks. Getters push one result and return 1, while setters read slot 2 and return 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIPlaySound: method table mtUIPlaySound (accessors get_/set_, methods, get_isnil, unbind) and the global "UIPlaySound".
    /// </summary>
    public class LuaUIPlaySound
    {
        /// <summary>
        /// Holds the same dictionary instance as LuaStatic.objs, so every binding shares one map.
        /// get_isnil looks up a Lua handle's userdata address in it, converted to a long.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// The attribute lets native Lua call this static method as a C function. The callback gets
        /// only the state pointer and exchanges all values through the Lua stack.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_audioClip(IntPtr L)
        {
            UIPlaySound obj = Funcs.GetObj(L, 1) as UIPlaySound;
            // Any slot-1 value that Funcs.GetObj does not resolve to a UIPlaySound, including one
            // of another type, raises a Lua error with a traceback before the component is
            // touched.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A missing clip reaches Lua as nil. Otherwise the clip is handed to addGameObject2Lua
            // under the type name "AudioClip".
            if (obj.audioClip == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.audioClip, "AudioClip");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_audioClip(IntPtr L)
        {
            UIPlaySound obj = Funcs.GetObj(L, 1) as UIPlaySound;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The explicit cast lets a null result through, which clears the clip, but it throws
            // InvalidCastException for an object of any other type.
            obj.audioClip = (AudioClip)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_trigger(IntPtr L)
        {
            UIPlaySound obj = Funcs.GetObj(L, 1) as UIPlaySound;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The enum crosses to Lua as its underlying int.
            LuaDLL.lua_pushinteger(L, (int)obj.trigger);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_trigger(IntPtr L)
        {
            UIPlaySound obj = Funcs.GetObj(L, 1) as UIPlaySound;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // There is no range check: the integer is cast straight to the enum, so 7 becomes
            // (UIPlaySound.Trigger)7 even if no member has that value. Under the standard Lua API,
            // a non-number arrives as 0.
            obj.trigger = (UIPlaySound.Trigger)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_volume(IntPtr L)
        {
            UIPlaySound obj = Funcs.GetObj(L, 1) as UIPlaySound;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.volume);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_volume(IntPtr L)
        {
            UIPlaySound obj = Funcs.GetObj(L, 1) as UIPlaySound;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tonumber yields a double that is narrowed to float, so a Lua 0.1 is stored as
            // roughly 0.100000001.
            obj.volume = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pitch(IntPtr L)
        {
            UIPlaySound obj = Funcs.GetObj(L, 1) as UIPlaySound;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.pitch);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pitch(IntPtr L)
        {
            UIPlaySound obj = Funcs.GetObj(L, 1) as UIPlaySound;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.pitch = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIPlaySound obj = Funcs.GetObj(L, 1) as UIPlaySound;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary is created on each call, so one dump remembers nothing from the
            // last. DumpValue starts at depth 0, with the new table on top of the stack.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIPlaySound", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The userdata address in slot 1 is the lookup key, and an unknown key reports true. A
            // found entry is compared with UIPlaySound's == operator, which for UnityEngine.Object
            // types is also true once the component is destroyed.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIPlaySound)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Each lua_setfield pops the function just pushed into this table, so the table stays
            // at index -2 for every following push.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_audioClip); LuaDLL.lua_setfield(L, -2, "get_audioClip");
            LuaDLL.lua_pushstdcallcfunction(L, set_audioClip); LuaDLL.lua_setfield(L, -2, "set_audioClip");
            LuaDLL.lua_pushstdcallcfunction(L, get_trigger); LuaDLL.lua_setfield(L, -2, "get_trigger");
            LuaDLL.lua_pushstdcallcfunction(L, set_trigger); LuaDLL.lua_setfield(L, -2, "set_trigger");
            LuaDLL.lua_pushstdcallcfunction(L, get_volume); LuaDLL.lua_setfield(L, -2, "get_volume");
            LuaDLL.lua_pushstdcallcfunction(L, set_volume); LuaDLL.lua_setfield(L, -2, "set_volume");
            LuaDLL.lua_pushstdcallcfunction(L, get_pitch); LuaDLL.lua_setfield(L, -2, "get_pitch");
            LuaDLL.lua_pushstdcallcfunction(L, set_pitch); LuaDLL.lua_setfield(L, -2, "set_pitch");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The table is copied so that setglobal consumes only the copy. A new proxy then gets
            // __index set to the method table and becomes mtpUIPlaySound. The final pop removes
            // the method table, so the stack ends as it began.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIPlaySound");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIPlaySound");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // lua_setmetatable pops mtpMonoBehaviour and makes it the metatable of mtUIPlaySound,
            // so keys missing here fall through to that proxy's __index. If MonoBehaviour is not
            // registered yet, getglobal pushes nil and no parent link is made.
            LuaDLL.lua_getglobal(L, "mtUIPlaySound");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // This hook table receives the name, __gc and __towatch entries and is finally stored
            // as the global UIPlaySound.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIPlaySound");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // The stack now holds the method table, the hook table, this new table and
            // createcstable. Each pushvalue(-4) copies the next of the first three, so
            // createcstable receives (mtUIPlaySound, hook table, new table) and returns no
            // results.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // This pops the new table and installs it as the hook table's metatable. setglobal
            // then pops the hook table as UIPlaySound, and the last pop drops mtUIPlaySound.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIPlaySound");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
