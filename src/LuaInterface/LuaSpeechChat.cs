/*
 * Exposes SpeechChat to Lua through static C functions that read their arguments from the Lua
 * stack by position, call the matching SpeechChat member and push the result back. Instance
 * functions take the wrapped object as argument 1 and raise a Lua error with a "nullobj call"
 * traceback when it does not resolve to a SpeechChat. ReadSoundData, WriteFile, ReadFile and
 * EmptyFolder are static, so their arguments start at 1. Register builds the method table;
 * SetMtLink then reads the globals mtSpeechChat and mtpMonoBehaviour, so it relies on both
 * Register calls having run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for SpeechChat: method table mtSpeechChat (accessors get_/set_, methods, get_isnil, unbind) and the global "SpeechChat".
    /// </summary>
    public class LuaSpeechChat
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, keyed by the address of a Lua userdata;
        /// get_isnil reads it to map a userdata back to its C# object.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ScaleFactor(IntPtr L)
        {
            // Argument 1 is the Lua-side receiver; the as-cast gives null both when nothing is
            // bound and when the bound object is another type, and both cases take the error
            // branch below.
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Getters push one value and return 1, the number of results Lua receives; setters
            // push nothing and return 0.
            LuaDLL.lua_pushnumber(L, obj.ScaleFactor);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ScaleFactor(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tonumber yields a double, narrowed to float here; under standard Lua a
            // non-numeric argument reads as 0, so ScaleFactor becomes 0 rather than raising an
            // error.
            obj.ScaleFactor = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_Up(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.Up);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_Up(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.Up = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_Low(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.Low);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_Low(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.Low = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetVolume(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Argument 2 is passed through as a string, and the float result comes back as a
            // single Lua number.
            string a1 = LuaDLL.lua_tostring(L, 2);
            float r = obj.GetVolume(a1);
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int StartRecording(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // lua_toboolean treats only nil and false as false, so an omitted argument 3 becomes
            // false; arguments 4 and 5 read as 0 when missing or non-numeric under standard Lua.
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            int a3 = LuaDLL.lua_tointeger(L, 4);
            int a4 = LuaDLL.lua_tointeger(L, 5);
            bool r = obj.StartRecording(a1, a2, a3, a4);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int StopRecording(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            byte[] r = obj.StopRecording(a1, a2);
            // A null array becomes nil; otherwise lua_pushlstring pushes the bytes with an
            // explicit length, so zero bytes survive: a 4-byte array {1,0,2,3} becomes a Lua
            // string of length 4.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaDLL.lua_pushlstring(L, r, r.Length);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetLuaCallback(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Copies argument 2, the callback value, to the top so lua_ref stores that copy in the
            // registry; SpeechChat receives only the integer reference that lua_ref returns.
            LuaDLL.lua_pushvalue(L, 2);
            int a1 = LuaStatic.lua_ref(L, LuaIndexes.LUA_REGISTRYINDEX, 3);
            obj.SetLuaCallback(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CallLuaForFactor(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            bool r = obj.CallLuaForFactor();
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int PlayAudio(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Argument 2 is read as raw bytes, the same form that StopRecording and ReadFile push
            // for their byte results.
            byte[] a1 = LuaDLL.lua_tolstring(L, 2);
            int a2 = LuaDLL.lua_tointeger(L, 3);
            float r = obj.PlayAudio(a1, a2);
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int StopAudio(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.StopAudio();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadSoundData(IntPtr L)
        {
            // Static binding with no receiver: the string is argument 1 and the integer argument
            // 2, so Lua calls it with a dot, as SpeechChat.ReadSoundData(...), not with a colon.
            string a1 = LuaDLL.lua_tostring(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            byte[] r = SpeechChat.ReadSoundData(a1, a2);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaDLL.lua_pushlstring(L, r, r.Length);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WriteFile(IntPtr L)
        {
            // Bytes come first and the path string second, the reverse of the order in which
            // ReadFile and EmptyFolder take their single string.
            byte[] a1 = LuaDLL.lua_tolstring(L, 1);
            string a2 = LuaDLL.lua_tostring(L, 2);
            bool r = SpeechChat.WriteFile(a1, a2);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadFile(IntPtr L)
        {
            string a1 = LuaDLL.lua_tostring(L, 1);
            byte[] r = SpeechChat.ReadFile(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaDLL.lua_pushlstring(L, r, r.Length);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int EmptyFolder(IntPtr L)
        {
            string a1 = LuaDLL.lua_tostring(L, 1);
            bool r = SpeechChat.EmptyFolder(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            SpeechChat obj = Funcs.GetObj(L, 1) as SpeechChat;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary on each call, so nothing DumpValue records in it carries over to
            // the next __towatch call.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The new table is pushed before DumpValue runs, and the function reports one result
            // to Lua.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "SpeechChat", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The key is the userdata's address; a userdata missing from objs reports true, and a
            // found entry reports whether the cast object compares equal to null.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (SpeechChat)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            // Each pair pushes a C function and stores it under its name in the table at -2, which
            // pops the function and leaves the table on top.
            LuaDLL.lua_pushstdcallcfunction(L, get_ScaleFactor); LuaDLL.lua_setfield(L, -2, "get_ScaleFactor");
            LuaDLL.lua_pushstdcallcfunction(L, set_ScaleFactor); LuaDLL.lua_setfield(L, -2, "set_ScaleFactor");
            LuaDLL.lua_pushstdcallcfunction(L, get_Up); LuaDLL.lua_setfield(L, -2, "get_Up");
            LuaDLL.lua_pushstdcallcfunction(L, set_Up); LuaDLL.lua_setfield(L, -2, "set_Up");
            LuaDLL.lua_pushstdcallcfunction(L, get_Low); LuaDLL.lua_setfield(L, -2, "get_Low");
            LuaDLL.lua_pushstdcallcfunction(L, set_Low); LuaDLL.lua_setfield(L, -2, "set_Low");
            LuaDLL.lua_pushstdcallcfunction(L, GetVolume); LuaDLL.lua_setfield(L, -2, "GetVolume");
            LuaDLL.lua_pushstdcallcfunction(L, StartRecording); LuaDLL.lua_setfield(L, -2, "StartRecording");
            LuaDLL.lua_pushstdcallcfunction(L, StopRecording); LuaDLL.lua_setfield(L, -2, "StopRecording");
            LuaDLL.lua_pushstdcallcfunction(L, SetLuaCallback); LuaDLL.lua_setfield(L, -2, "SetLuaCallback");
            LuaDLL.lua_pushstdcallcfunction(L, CallLuaForFactor); LuaDLL.lua_setfield(L, -2, "CallLuaForFactor");
            LuaDLL.lua_pushstdcallcfunction(L, PlayAudio); LuaDLL.lua_setfield(L, -2, "PlayAudio");
            LuaDLL.lua_pushstdcallcfunction(L, StopAudio); LuaDLL.lua_setfield(L, -2, "StopAudio");
            LuaDLL.lua_pushstdcallcfunction(L, ReadSoundData); LuaDLL.lua_setfield(L, -2, "ReadSoundData");
            LuaDLL.lua_pushstdcallcfunction(L, WriteFile); LuaDLL.lua_setfield(L, -2, "WriteFile");
            LuaDLL.lua_pushstdcallcfunction(L, ReadFile); LuaDLL.lua_setfield(L, -2, "ReadFile");
            LuaDLL.lua_pushstdcallcfunction(L, EmptyFolder); LuaDLL.lua_setfield(L, -2, "EmptyFolder");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicates the table so setglobal can consume one copy as mtSpeechChat while the
            // other is used below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtSpeechChat");
            // Builds mtpSpeechChat, a separate table whose __index is mtSpeechChat, so any value
            // given mtpSpeechChat as its metatable finds these functions by lookup.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpSpeechChat");
            // Pops the remaining method table, leaving the stack as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtSpeechChat");
            // Becomes the metatable of mtSpeechChat, so names missing there are looked up through
            // the MonoBehaviour binding's __index; if that global is unset, nil is pushed and
            // there is no fallback.
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // Class table that becomes the global SpeechChat, carrying the class name and the __gc
            // and __towatch handlers.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "SpeechChat");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The stack is mtSpeechChat, class table, new table, createcstable; each pushvalue(-4)
            // reaches one slot further because the previous push shifted the stack, so
            // createcstable receives those three tables in that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Three arguments and no results: the function and its arguments are popped, leaving
            // the three tables.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the new table and makes it the metatable of the class table beneath it.
            LuaDLL.lua_setmetatable(L, -2);
            // Publishes the class table as the global SpeechChat; the pop that follows removes
            // mtSpeechChat.
            LuaDLL.lua_setglobal(L, "SpeechChat");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
