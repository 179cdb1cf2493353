/*
 * Exposes UnityEngine.Application's static properties and two of its methods (Quit, OpenURL) to
 * Lua as stdcall C functions, and builds the Lua tables through which scripts reach them. Each
 * getter pushes one value and returns 1, and each setter reads argument 1, assigns the property
 * and returns 0, so the return value is the count of Lua results. Register fills the method table
 * and stores it as the global mtApplication, plus mtpApplication whose __index points at it.
 * SetMtLink reads mtApplication back, so Register must run first, and passes it with two new
 * tables to the Lua global createcstable before publishing the global Application. Enum-typed
 * properties cross the boundary as plain integers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Application: method table mtApplication (accessors get_/set_, methods, get_isnil, unbind) and the global "Application".
    /// </summary>
    public class LuaApplication
    {
        /// <summary>
        /// Refers to the same dictionary instance as LuaStatic.objs, keyed by a userdata address as
        /// a long, so get_isnil sees objects registered by any binding that shares it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_dataPath(IntPtr L)
        {
            // The property is static, so no object argument is read; the current value is pushed
            // as a Lua string and the 1 returned tells Lua one result is on the stack.
            LuaDLL.lua_pushstring(L, Application.dataPath);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_streamingAssetsPath(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Application.streamingAssetsPath);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_persistentDataPath(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Application.persistentDataPath);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_temporaryCachePath(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Application.temporaryCachePath);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_platform(IntPtr L)
        {
            // The enum goes to Lua as its underlying integer, so scripts compare against numbers
            // rather than names; the backgroundLoadingPriority, systemLanguage and
            // internetReachability getters follow the same cast-to-int pattern.
            LuaDLL.lua_pushinteger(L, (int)Application.platform);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isEditor(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Application.isEditor);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isPlaying(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Application.isPlaying);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isWebPlayer(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Application.isWebPlayer);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isMobilePlatform(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Application.isMobilePlatform);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isLoadingLevel(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Application.isLoadingLevel);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_genuine(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Application.genuine);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_genuineCheckAvailable(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Application.genuineCheckAvailable);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_webSecurityEnabled(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Application.webSecurityEnabled);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_absoluteURL(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Application.absoluteURL);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_srcValue(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Application.srcValue);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_streamedBytes(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, Application.streamedBytes);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_levelCount(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, Application.levelCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_loadedLevel(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, Application.loadedLevel);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_loadedLevelName(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Application.loadedLevelName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_unityVersion(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Application.unityVersion);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_version(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Application.version);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_version(IntPtr L)
        {
            // The new value is taken from stack slot 1, so the caller must pass it as the first
            // argument; returning 0 leaves no result for Lua.
            Application.version = LuaDLL.lua_tostring(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bundleIdentifier(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Application.bundleIdentifier);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bundleIdentifier(IntPtr L)
        {
            Application.bundleIdentifier = LuaDLL.lua_tostring(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_runInBackground(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Application.runInBackground);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_runInBackground(IntPtr L)
        {
            // Follows Lua truthiness: only nil and false give false, so passing 0 or an empty
            // string turns runInBackground on.
            Application.runInBackground = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_targetFrameRate(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, Application.targetFrameRate);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_targetFrameRate(IntPtr L)
        {
            // lua_tointeger yields 0 for a value that is not a number or numeric string, so a bad
            // argument sets targetFrameRate to 0 instead of raising an error.
            Application.targetFrameRate = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_backgroundLoadingPriority(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)Application.backgroundLoadingPriority);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_backgroundLoadingPriority(IntPtr L)
        {
            // The integer is cast straight to ThreadPriority with no range check; C# accepts any
            // int in such a cast, including values that name no member.
            Application.backgroundLoadingPriority = (ThreadPriority)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_systemLanguage(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)Application.systemLanguage);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_systemLanguage(IntPtr L)
        {
            Application.systemLanguage = (SystemLanguage)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_internetReachability(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)Application.internetReachability);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_internetReachability(IntPtr L)
        {
            // Mirrors get_internetReachability, so an integer read there can be passed back here
            // unchanged.
            Application.internetReachability = (NetworkReachability)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Quit(IntPtr L)
        {
            // Takes no Lua arguments and returns no results; the call goes straight to
            // Application.Quit.
            Application.Quit();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OpenURL(IntPtr L)
        {
            // The URL string comes from argument 1; nothing is returned to Lua.
            string a1 = LuaDLL.lua_tostring(L, 1);
            Application.OpenURL(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            // Debug-view hook that SetMtLink installs as __towatch. It resolves argument 1 through
            // Funcs.GetObj, and if that is not an Application it passes "nullobj call" to
            // LuaStatic.traceback and raises a Lua error.
            Application obj = Funcs.GetObj(L, 1) as Application;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Holds objects already visited during the dump; a fresh dictionary per call keeps one
            // watch request independent of the next.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The new table is pushed before LuaDump.DumpValue is called with the object, the
            // string "Application", 0 and the visited map; the 1 returned hands one result back to
            // Lua.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Application", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The userdata pointer at slot 1 is the lookup key. An address absent from objs
            // reports true, and a found entry reports true only when the stored reference is null.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (Application)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Builds the method table on the stack. In each following pair, lua_setfield at index
            // -2 pops the function, so the table is back on top for the next pair.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_dataPath); LuaDLL.lua_setfield(L, -2, "get_dataPath");
            LuaDLL.lua_pushstdcallcfunction(L, get_streamingAssetsPath); LuaDLL.lua_setfield(L, -2, "get_streamingAssetsPath");
            LuaDLL.lua_pushstdcallcfunction(L, get_persistentDataPath); LuaDLL.lua_setfield(L, -2, "get_persistentDataPath");
            LuaDLL.lua_pushstdcallcfunction(L, get_temporaryCachePath); LuaDLL.lua_setfield(L, -2, "get_temporaryCachePath");
            LuaDLL.lua_pushstdcallcfunction(L, get_platform); LuaDLL.lua_setfield(L, -2, "get_platform");
            LuaDLL.lua_pushstdcallcfunction(L, get_isEditor); LuaDLL.lua_setfield(L, -2, "get_isEditor");
            LuaDLL.lua_pushstdcallcfunction(L, get_isPlaying); LuaDLL.lua_setfield(L, -2, "get_isPlaying");
            LuaDLL.lua_pushstdcallcfunction(L, get_isWebPlayer); LuaDLL.lua_setfield(L, -2, "get_isWebPlayer");
            LuaDLL.lua_pushstdcallcfunction(L, get_isMobilePlatform); LuaDLL.lua_setfield(L, -2, "get_isMobilePlatform");
            LuaDLL.lua_pushstdcallcfunction(L, get_isLoadingLevel); LuaDLL.lua_setfield(L, -2, "get_isLoadingLevel");
            LuaDLL.lua_pushstdcallcfunction(L, get_genuine); LuaDLL.lua_setfield(L, -2, "get_genuine");
            LuaDLL.lua_pushstdcallcfunction(L, get_genuineCheckAvailable); LuaDLL.lua_setfield(L, -2, "get_genuineCheckAvailable");
            LuaDLL.lua_pushstdcallcfunction(L, get_webSecurityEnabled); LuaDLL.lua_setfield(L, -2, "get_webSecurityEnabled");
            LuaDLL.lua_pushstdcallcfunction(L, get_absoluteURL); LuaDLL.lua_setfield(L, -2, "get_absoluteURL");
            LuaDLL.lua_pushstdcallcfunction(L, get_srcValue); LuaDLL.lua_setfield(L, -2, "get_srcValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_streamedBytes); LuaDLL.lua_setfield(L, -2, "get_streamedBytes");
            LuaDLL.lua_pushstdcallcfunction(L, get_levelCount); LuaDLL.lua_setfield(L, -2, "get_levelCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_loadedLevel); LuaDLL.lua_setfield(L, -2, "get_loadedLevel");
            LuaDLL.lua_pushstdcallcfunction(L, get_loadedLevelName); LuaDLL.lua_setfield(L, -2, "get_loadedLevelName");
            LuaDLL.lua_pushstdcallcfunction(L, get_unityVersion); LuaDLL.lua_setfield(L, -2, "get_unityVersion");
            LuaDLL.lua_pushstdcallcfunction(L, get_version); LuaDLL.lua_setfield(L, -2, "get_version");
            // Only version, bundleIdentifier, runInBackground, targetFrameRate,
            // backgroundLoadingPriority, systemLanguage and internetReachability get set_ entries;
            // every other property is read-only from Lua.
            LuaDLL.lua_pushstdcallcfunction(L, set_version); LuaDLL.lua_setfield(L, -2, "set_version");
            LuaDLL.lua_pushstdcallcfunction(L, get_bundleIdentifier); LuaDLL.lua_setfield(L, -2, "get_bundleIdentifier");
            LuaDLL.lua_pushstdcallcfunction(L, set_bundleIdentifier); LuaDLL.lua_setfield(L, -2, "set_bundleIdentifier");
            LuaDLL.lua_pushstdcallcfunction(L, get_runInBackground); LuaDLL.lua_setfield(L, -2, "get_runInBackground");
            LuaDLL.lua_pushstdcallcfunction(L, set_runInBackground); LuaDLL.lua_setfield(L, -2, "set_runInBackground");
            LuaDLL.lua_pushstdcallcfunction(L, get_targetFrameRate); LuaDLL.lua_setfield(L, -2, "get_targetFrameRate");
            LuaDLL.lua_pushstdcallcfunction(L, set_targetFrameRate); LuaDLL.lua_setfield(L, -2, "set_targetFrameRate");
            LuaDLL.lua_pushstdcallcfunction(L, get_backgroundLoadingPriority); LuaDLL.lua_setfield(L, -2, "get_backgroundLoadingPriority");
            LuaDLL.lua_pushstdcallcfunction(L, set_backgroundLoadingPriority); LuaDLL.lua_setfield(L, -2, "set_backgroundLoadingPriority");
            LuaDLL.lua_pushstdcallcfunction(L, get_systemLanguage); LuaDLL.lua_setfield(L, -2, "get_systemLanguage");
            LuaDLL.lua_pushstdcallcfunction(L, set_systemLanguage); LuaDLL.lua_setfield(L, -2, "set_systemLanguage");
            LuaDLL.lua_pushstdcallcfunction(L, get_internetReachability); LuaDLL.lua_setfield(L, -2, "get_internetReachability");
            LuaDLL.lua_pushstdcallcfunction(L, set_internetReachability); LuaDLL.lua_setfield(L, -2, "set_internetReachability");
            // Methods are stored under their C# names, unlike accessors, which carry get_ or set_
            // prefixes.
            LuaDLL.lua_pushstdcallcfunction(L, Quit); LuaDLL.lua_setfield(L, -2, "Quit");
            LuaDLL.lua_pushstdcallcfunction(L, OpenURL); LuaDLL.lua_setfield(L, -2, "OpenURL");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // The "unbind" key is bound to LuaStatic.removeGameObjectFrameCache, not to a function
            // of this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicates the table so lua_setglobal consumes the copy and the original stays on
            // the stack for the __index link below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtApplication");
            // Creates the table stored as mtpApplication. Setting its __index to mtApplication
            // means any table using mtpApplication as a metatable resolves missing keys from the
            // method table, as LuaAudioClip does with mtpObject.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpApplication");
            // Pops the remaining method table, leaving the stack as Register found it.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Reads back the method table that Register stored; it stays at the bottom of this
            // sequence until the final pop.
            LuaDLL.lua_getglobal(L, "mtApplication");
            // This table becomes the global Application and carries the name "Application", the
            // __gc hook LuaStatic.GameObjectGC and the __towatch dump function.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Application");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // A second empty table, now at -1, with the class table at -2 and the method table at
            // -3; it ends up as the class table's metatable.
            LuaDLL.lua_newtable(L);
            // createcstable must already be a Lua global. With it at -1, each pushvalue(-4) copies
            // the next of the three tables, because every push shifts them down one slot, so the
            // call receives the method table, the class table and the new table in that order.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Three arguments are passed and no results are kept; afterwards the stack again holds
            // the method table, the class table and the new table.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the new table and attaches it as the metatable of the class table at -2.
            LuaDLL.lua_setmetatable(L, -2);
            // Publishes the class table as the global Application; the pop that follows removes
            // the method table, so the stack is left as it was.
            LuaDLL.lua_setglobal(L, "Application");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
