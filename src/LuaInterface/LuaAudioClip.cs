/*
 * Binds UnityEngine.AudioClip instances to Lua. Instance getters and methods resolve argument 1 to
 * an AudioClip through Funcs.GetObj and raise a Lua error when that fails, while Create, Create_2
 * and the constructor hand new clips to LuaStatic.addGameObject2Lua. Register builds mtAudioClip
 * and mtpAudioClip the same way LuaApplication does. SetMtLink also gives mtAudioClip the
 * metatable mtpObject, so keys missing here are looked up through mtpObject's __index; that global
 * must be registered before SetMtLink runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for AudioClip: method table mtAudioClip (accessors get_/set_, methods, get_isnil, unbind) and the global "AudioClip".
    /// </summary>
    public class LuaAudioClip
    {
        /// <summary>
        /// Same shared dictionary as LuaStatic.objs; get_isnil looks userdata addresses up in it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_samples(IntPtr L)
        {
            AudioClip obj = Funcs.GetObj(L, 1) as AudioClip;
            // The variable is typed as a UnityEngine.Object subclass, so this == null test also
            // treats a destroyed clip as null, and a getter called on a destroyed clip raises
            // "nullobj call" just as for a missing one.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.samples);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_channels(IntPtr L)
        {
            AudioClip obj = Funcs.GetObj(L, 1) as AudioClip;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.channels);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_frequency(IntPtr L)
        {
            AudioClip obj = Funcs.GetObj(L, 1) as AudioClip;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.frequency);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_length(IntPtr L)
        {
            AudioClip obj = Funcs.GetObj(L, 1) as AudioClip;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // length is a float, so it goes out through lua_pushnumber, unlike the integer counts
            // above.
            LuaDLL.lua_pushnumber(L, obj.length);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isReadyToPlay(IntPtr L)
        {
            AudioClip obj = Funcs.GetObj(L, 1) as AudioClip;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isReadyToPlay);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Create(IntPtr L)
        {
            string a1 = LuaDLL.lua_tostring(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            int a3 = LuaDLL.lua_tointeger(L, 3);
            int a4 = LuaDLL.lua_tointeger(L, 4);
            bool a5 = LuaDLL.lua_toboolean(L, 5);
            bool a6 = LuaDLL.lua_toboolean(L, 6);
            // Lua has no overloading, so the six-argument AudioClip.Create overload is exposed as
            // Create and the five-argument one as Create_2; arguments 1 to 6 map to its parameters
            // in order.
            AudioClip r = AudioClip.Create(a1, a2, a3, a4, a5, a6);
            // A null result is pushed as nil. Otherwise an optional string at slot 7, just past
            // the Create arguments, replaces "AudioClip" as the name argument to
            // addGameObject2Lua.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 7) ? LuaDLL.lua_tostring(L, 7) : "AudioClip");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Create_2(IntPtr L)
        {
            string a1 = LuaDLL.lua_tostring(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            int a3 = LuaDLL.lua_tointeger(L, 3);
            int a4 = LuaDLL.lua_tointeger(L, 4);
            bool a5 = LuaDLL.lua_toboolean(L, 5);
            AudioClip r = AudioClip.Create(a1, a2, a3, a4, a5);
            // Same as Create, but the optional name sits at slot 6 because this overload takes one
            // argument fewer.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 6) ? LuaDLL.lua_tostring(L, 6) : "AudioClip");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetData(IntPtr L)
        {
            AudioClip obj = Funcs.GetObj(L, 1) as AudioClip;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            float[] a1 = null;
            // A table at slot 2 is copied into a float array of length lua_objlen, reading keys 1
            // to n; for example, {0.5, -0.25} becomes float[2] {0.5f, -0.25f}. Each rawgeti result
            // is popped so the stack stays level. Any argument other than a table leaves the array
            // null.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); a1 = new float[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); a1[k] = (float)LuaDLL.lua_tonumber(L, -1); LuaDLL.lua_pop(L, 1); } }
            int a2 = LuaDLL.lua_tointeger(L, 3);
            // Argument 3 is passed as the offset, and Lua receives only the boolean result of
            // GetData.
            bool r = obj.GetData(a1, a2);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetData(IntPtr L)
        {
            AudioClip obj = Funcs.GetObj(L, 1) as AudioClip;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            float[] a1 = null;
            // Built the same way as in GetData; the copied samples and the offset from slot 3 go
            // to SetData, and only its boolean result returns to Lua.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); a1 = new float[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); a1[k] = (float)LuaDLL.lua_tonumber(L, -1); LuaDLL.lua_pop(L, 1); } }
            int a2 = LuaDLL.lua_tointeger(L, 3);
            bool r = obj.SetData(a1, a2);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New(IntPtr L)
        {
            AudioClip r = new AudioClip();
            // Registered under the key "AudioClip" in the method table, not "_New"; an optional
            // string at slot 1 overrides the default name passed to addGameObject2Lua.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 1) ? LuaDLL.lua_tostring(L, 1) : "AudioClip");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            AudioClip obj = Funcs.GetObj(L, 1) as AudioClip;
            // Same guard as the getters; on success a fresh table and visited map are set up and
            // LuaDump.DumpValue is called with the clip.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "AudioClip", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The cast target derives from UnityEngine.Object, so a destroyed clip still held in
            // objs reports true, as does an address missing from objs.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (AudioClip)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_samples); LuaDLL.lua_setfield(L, -2, "get_samples");
            LuaDLL.lua_pushstdcallcfunction(L, get_channels); LuaDLL.lua_setfield(L, -2, "get_channels");
            LuaDLL.lua_pushstdcallcfunction(L, get_frequency); LuaDLL.lua_setfield(L, -2, "get_frequency");
            LuaDLL.lua_pushstdcallcfunction(L, get_length); LuaDLL.lua_setfield(L, -2, "get_length");
            LuaDLL.lua_pushstdcallcfunction(L, get_isReadyToPlay); LuaDLL.lua_setfield(L, -2, "get_isReadyToPlay");
            LuaDLL.lua_pushstdcallcfunction(L, Create); LuaDLL.lua_setfield(L, -2, "Create");
            LuaDLL.lua_pushstdcallcfunction(L, Create_2); LuaDLL.lua_setfield(L, -2, "Create_2");
            LuaDLL.lua_pushstdcallcfunction(L, GetData); LuaDLL.lua_setfield(L, -2, "GetData");
            LuaDLL.lua_pushstdcallcfunction(L, SetData); LuaDLL.lua_setfield(L, -2, "SetData");
            LuaDLL.lua_pushstdcallcfunction(L, _New); LuaDLL.lua_setfield(L, -2, "AudioClip");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtAudioClip");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpAudioClip");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtAudioClip");
            LuaDLL.lua_getglobal(L, "mtpObject");
            // Gives the method table the metatable mtpObject, so lookups it cannot answer fall
            // through to mtpObject's __index; mtpObject must already exist for this link to take
            // effect.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "AudioClip");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Same stack arithmetic as in LuaApplication.SetMtLink: the three copies pass the
            // method table, the class table and its future metatable to createcstable.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);
            // Publishes the class table as the global AudioClip; the last pop drops mtAudioClip,
            // leaving the stack as it was.
            LuaDLL.lua_setglobal(L, "AudioClip");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
