// Stand-in for LuaInterface.LuaDLL (the Lua bridge library of the game client): the Lua 5.1 C API as the
// game scripts call it, over Debian's real liblua5.1 (liblua5.1.so.0) plus the small C glue in
// stubs/Lua/luaglue.c (libluaglue.so, built next to Assembly-CSharp.dll).
//
// How errors are kept away from the .NET stack:
// - Every C# function handed to Lua (lua_pushstdcallcfunction, lua_atpanic) is kept for the life of the
//   process and reached through a C closure of the glue that calls Dispatch() below with the function's
//   number. Dispatch runs the C# function; when it called lua_error, or threw, Dispatch leaves the
//   error value on top and returns -1, and the C closure raises the Lua error once C# has returned.
// - lua_error inside such a function only records the error (the callers return right after it);
//   outside of one it throws LuaException.
// - lua_call, lua_gettable/settable/getfield/setfield (and so lua_getglobal/setglobal) run protected
//   when metamethods may run. A failure pops the error and throws LuaException; inside a C# function
//   the error value is kept and becomes the Lua error if the exception leaves that function.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace LuaInterface
{
    public static class LuaDLL
    {
        const string LUADLL = "lua5.1";
        const string GLUEDLL = "luaglue";

        const int LUA_TNONE = -1;
        const int LUA_TNIL = 0;
        const int LUA_TBOOLEAN = 1;
        const int LUA_TLIGHTUSERDATA = 2;
        const int LUA_TNUMBER = 3;
        const int LUA_TSTRING = 4;
        const int LUA_TTABLE = 5;
        const int LUA_TFUNCTION = 6;
        const int LUA_TUSERDATA = 7;
        const int LUA_TTHREAD = 8;

        const int LUA_REGISTRYINDEX = -10000;
        const int LUA_GLOBALSINDEX = -10002;
        const int NOREF = -2;

        #region library loading

        [ModuleInitializer]
        internal static void InitResolver()
        {
            try
            {
                NativeLibrary.SetDllImportResolver(typeof(LuaDLL).Assembly, Resolve);
            }
            catch (InvalidOperationException)
            {
                // another resolver is set for this assembly; the default probing is used then
            }
        }

        static IntPtr Resolve(string name, Assembly assembly, DllImportSearchPath? path)
        {
            IntPtr h;
            if (name == LUADLL)
            {
                foreach (string n in new string[] { "liblua5.1.so.0", "liblua5.1.so", "liblua5.1.dylib", "lua5.1.dll", "lua51.dll" })
                {
                    if (NativeLibrary.TryLoad(n, out h))
                        return h;
                }
                return IntPtr.Zero;
            }
            // the glue and the native stand-ins lie next to the assembly or in the application folder
            string file = name.EndsWith(".so") ? name : "lib" + name + ".so";
            foreach (string dir in new string[] { Path.GetDirectoryName(assembly.Location), AppContext.BaseDirectory })
            {
                if (string.IsNullOrEmpty(dir))
                    continue;
                string p = Path.Combine(dir, file);
                if (File.Exists(p) && NativeLibrary.TryLoad(p, out h))
                    return h;
            }
            return IntPtr.Zero;
        }

        #endregion

        #region native entry points

        static class N
        {
            [DllImport(LUADLL)] public static extern IntPtr luaL_newstate();
            [DllImport(LUADLL)] public static extern void luaL_openlibs(IntPtr L);
            [DllImport(LUADLL)] public static extern void lua_close(IntPtr L);
            [DllImport(LUADLL)] public static extern int lua_gettop(IntPtr L);
            [DllImport(LUADLL)] public static extern void lua_settop(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern void lua_pushvalue(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern void lua_remove(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern void lua_insert(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern void lua_replace(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern int lua_checkstack(IntPtr L, int sz);
            [DllImport(LUADLL)] public static extern int lua_type(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern int lua_isnumber(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern int lua_isstring(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern int lua_isuserdata(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern double lua_tonumber(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern IntPtr lua_tointeger(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern int lua_toboolean(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern IntPtr lua_tolstring(IntPtr L, int idx, out UIntPtr len);
            [DllImport(LUADLL)] public static extern UIntPtr lua_objlen(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern IntPtr lua_touserdata(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern void lua_pushnil(IntPtr L);
            [DllImport(LUADLL)] public static extern void lua_pushnumber(IntPtr L, double n);
            [DllImport(LUADLL)] public static extern void lua_pushinteger(IntPtr L, IntPtr n);
            [DllImport(LUADLL)] public static extern void lua_pushlstring(IntPtr L, byte[] s, UIntPtr len);
            [DllImport(LUADLL)] public static extern void lua_pushboolean(IntPtr L, int b);
            [DllImport(LUADLL)] public static extern void lua_rawset(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern void lua_rawgeti(IntPtr L, int idx, int n);
            [DllImport(LUADLL)] public static extern void lua_rawseti(IntPtr L, int idx, int n);
            [DllImport(LUADLL)] public static extern void lua_createtable(IntPtr L, int narr, int nrec);
            [DllImport(LUADLL)] public static extern IntPtr lua_newuserdata(IntPtr L, IntPtr sz);
            [DllImport(LUADLL)] public static extern int lua_setmetatable(IntPtr L, int objindex);
            [DllImport(LUADLL)] public static extern int lua_pcall(IntPtr L, int nargs, int nresults, int errfunc);
            [DllImport(LUADLL)] public static extern int lua_next(IntPtr L, int idx);
            [DllImport(LUADLL)] public static extern int luaL_ref(IntPtr L, int t);
            [DllImport(LUADLL)] public static extern void luaL_unref(IntPtr L, int t, int reference);
            [DllImport(LUADLL, EntryPoint = "luaL_loadbuffer")]
            public static extern int luaL_loadbuffer(IntPtr L, byte[] buff, UIntPtr sz, [MarshalAs(UnmanagedType.LPUTF8Str)] string name);
            [DllImport(LUADLL, EntryPoint = "luaL_loadbuffer")]
            public static extern int luaL_loadbufferPtr(IntPtr L, IntPtr buff, UIntPtr sz, [MarshalAs(UnmanagedType.LPUTF8Str)] string name);

            [DllImport(GLUEDLL)] public static extern void luaglue_init(IntPtr dispatch);
            [DllImport(GLUEDLL)] public static extern void luaglue_pushfunction(IntPtr L, int id);
            [DllImport(GLUEDLL)] public static extern void luaglue_atpanic(IntPtr L, int id);
            [DllImport(GLUEDLL)] public static extern int luaglue_gettable(IntPtr L, int idx);
            [DllImport(GLUEDLL)] public static extern int luaglue_settable(IntPtr L, int idx);
            [DllImport(GLUEDLL)] public static extern int luaglue_getfield(IntPtr L, int idx, byte[] k);
            [DllImport(GLUEDLL)] public static extern int luaglue_setfield(IntPtr L, int idx, byte[] k);
        }

        #endregion

        #region C# functions handed to Lua

        // every delegate handed to Lua, kept for the life of the process; the index is the number the
        // C closure carries
        static readonly List<LuaCSFunction> functions = new List<LuaCSFunction>();
        static readonly Dictionary<LuaCSFunction, int> functionIds = new Dictionary<LuaCSFunction, int>(new FunctionComparer());

        // Delegate.GetHashCode of a static-method delegate is its type's hash, so every LuaCSFunction would
        // land in one bucket (thousands are registered per state): hash by method and target instead.
        sealed class FunctionComparer : IEqualityComparer<LuaCSFunction>
        {
            public bool Equals(LuaCSFunction a, LuaCSFunction b) { return a == b; }

            public int GetHashCode(LuaCSFunction f)
            {
                return f.Method.GetHashCode() ^ RuntimeHelpers.GetHashCode(f.Target);
            }
        }
        static bool glueReady;

        // how many Lua-called C# functions are running on this thread, and whether the innermost one
        // has an error recorded (its value kept in the registry under pendingRef)
        [ThreadStatic] static int callbackDepth;
        [ThreadStatic] static bool pending;
        [ThreadStatic] static int pendingRef;

        static unsafe void EnsureGlue()
        {
            if (glueReady)
                return;
            delegate* unmanaged<IntPtr, int, int> d = &Dispatch;
            N.luaglue_init((IntPtr)d);
            glueReady = true;
        }

        static int FunctionId(LuaCSFunction f)
        {
            if (f == null)
                throw new ArgumentNullException("f");
            lock (functions)
            {
                int id;
                if (!functionIds.TryGetValue(f, out id))
                {
                    id = functions.Count;
                    functions.Add(f);
                    functionIds[f] = id;
                }
                return id;
            }
        }

        [UnmanagedCallersOnly]
        static int Dispatch(IntPtr L, int id)
        {
            LuaCSFunction f;
            lock (functions)
            {
                f = functions[id];
            }
            bool outerPending = pending;
            int outerRef = pendingRef;
            pending = false;
            callbackDepth++;
            int n;
            try
            {
                n = f(L);
            }
            catch (Exception e)
            {
                n = 0;
                LuaException le = e as LuaException;
                int valueRef = le != null ? le.errorRef : NOREF;
                if (le != null)
                    le.errorRef = NOREF;
                if (pending)
                {
                    if (valueRef != NOREF)
                        N.luaL_unref(L, LUA_REGISTRYINDEX, valueRef);
                }
                else if (valueRef != NOREF)
                {
                    pendingRef = valueRef;
                    pending = true;
                }
                else
                {
                    lua_pushstring(L, le != null ? e.Message : e.ToString());
                    pendingRef = N.luaL_ref(L, LUA_REGISTRYINDEX);
                    pending = true;
                }
            }
            finally
            {
                callbackDepth--;
            }
            bool failed = pending;
            int errRef = pendingRef;
            pending = outerPending;
            pendingRef = outerRef;
            if (failed)
            {
                N.lua_rawgeti(L, LUA_REGISTRYINDEX, errRef);
                N.luaL_unref(L, LUA_REGISTRYINDEX, errRef);
                return -1;
            }
            return n;
        }

        // an error value is on top of the stack: it is popped and thrown as LuaException; inside a
        // Lua-called C# function the value is kept (registry) and becomes the Lua error when the
        // exception leaves that function
        static void RaiseFromTop(IntPtr L)
        {
            string msg = lua_tostring(L, -1) ?? ("(error object is a " + TypeName(N.lua_type(L, -1)) + " value)");
            LuaException e = new LuaException(msg);
            if (callbackDepth > 0)
                e.errorRef = N.luaL_ref(L, LUA_REGISTRYINDEX);
            else
                N.lua_settop(L, -2);
            throw e;
        }

        // records the value on top as the pending error of the running C# function; the value stays
        static void RecordPending(IntPtr L)
        {
            if (pending)
                N.luaL_unref(L, LUA_REGISTRYINDEX, pendingRef);
            N.lua_pushvalue(L, -1);
            pendingRef = N.luaL_ref(L, LUA_REGISTRYINDEX);
            pending = true;
        }

        static string TypeName(int t)
        {
            switch (t)
            {
                case LUA_TNIL: return "nil";
                case LUA_TBOOLEAN: return "boolean";
                case LUA_TLIGHTUSERDATA: return "userdata";
                case LUA_TNUMBER: return "number";
                case LUA_TSTRING: return "string";
                case LUA_TTABLE: return "table";
                case LUA_TFUNCTION: return "function";
                case LUA_TUSERDATA: return "userdata";
                case LUA_TTHREAD: return "thread";
                default: return "no";
            }
        }

        static byte[] Utf8Z(string s)
        {
            int n = Encoding.UTF8.GetByteCount(s);
            byte[] b = new byte[n + 1];
            Encoding.UTF8.GetBytes(s, 0, s.Length, b, 0);
            return b;
        }

        public static void lua_pushstdcallcfunction(IntPtr L, LuaCSFunction f)
        {
            EnsureGlue();
            N.luaglue_pushfunction(L, FunctionId(f));
        }

        /// <summary>
        /// Lua's lua_atpanic returns the panic function it replaces; this one returns nothing, so
        /// the previous function cannot be restored from here.
        /// </summary>
        public static void lua_atpanic(IntPtr L, LuaCSFunction panicf)
        {
            EnsureGlue();
            N.luaglue_atpanic(L, FunctionId(panicf));
        }

        public static int lua_error(IntPtr L)
        {
            if (callbackDepth > 0)
            {
                RecordPending(L);
                return 0;
            }
            string msg = lua_tostring(L, -1) ?? "(error object is not a string)";
            N.lua_settop(L, -2);
            throw new LuaException(msg);
        }

        #endregion

        #region state

        public static IntPtr luaL_newstate() { return N.luaL_newstate(); }
        public static void luaL_openlibs(IntPtr L) { N.luaL_openlibs(L); }
        public static void lua_close(IntPtr L) { N.lua_close(L); }

        #endregion

        #region stack

        public static int lua_gettop(IntPtr L) { return N.lua_gettop(L); }
        public static void lua_settop(IntPtr L, int idx) { N.lua_settop(L, idx); }
        public static void lua_pop(IntPtr L, int n) { N.lua_settop(L, -n - 1); }
        public static void lua_pushvalue(IntPtr L, int idx) { N.lua_pushvalue(L, idx); }
        public static void lua_remove(IntPtr L, int idx) { N.lua_remove(L, idx); }
        public static void lua_insert(IntPtr L, int idx) { N.lua_insert(L, idx); }
        public static void lua_replace(IntPtr L, int idx) { N.lua_replace(L, idx); }
        public static int lua_checkstack(IntPtr L, int n) { return N.lua_checkstack(L, n); }

        #endregion

        #region type checks

        public static bool lua_isnumber(IntPtr L, int idx) { return N.lua_isnumber(L, idx) != 0; }
        public static bool lua_isstring(IntPtr L, int idx) { return N.lua_isstring(L, idx) != 0; }
        public static bool lua_isuserdata(IntPtr L, int idx) { return N.lua_isuserdata(L, idx) != 0; }
        public static bool lua_isnil(IntPtr L, int idx) { return N.lua_type(L, idx) == LUA_TNIL; }
        public static bool lua_isnoneornil(IntPtr L, int idx) { return N.lua_type(L, idx) <= 0; }
        public static bool lua_isboolean(IntPtr L, int idx) { return N.lua_type(L, idx) == LUA_TBOOLEAN; }
        public static bool lua_istable(IntPtr L, int idx) { return N.lua_type(L, idx) == LUA_TTABLE; }
        public static bool lua_isfunction(IntPtr L, int idx) { return N.lua_type(L, idx) == LUA_TFUNCTION; }

        #endregion

        #region reading values

        public static double lua_tonumber(IntPtr L, int idx) { return N.lua_tonumber(L, idx); }
        public static float lua_tofloat(IntPtr L, int idx) { return (float)N.lua_tonumber(L, idx); }
        /// <summary>
        /// Lua 5.1 returns a lua_Integer (ptrdiff_t, 64 bits on 64-bit systems), but this keeps
        /// only the low 32 bits, so 4294967297 reads as 1.
        /// </summary>
        public static int lua_tointeger(IntPtr L, int idx) { return (int)N.lua_tointeger(L, idx).ToInt64(); }
        public static bool lua_toboolean(IntPtr L, int idx) { return N.lua_toboolean(L, idx) != 0; }
        public static IntPtr lua_touserdata(IntPtr L, int idx) { return N.lua_touserdata(L, idx); }
        public static int lua_objlen(IntPtr L, int idx) { return (int)N.lua_objlen(L, idx).ToUInt64(); }
        public static int luaL_getn(IntPtr L, int t) { return (int)N.lua_objlen(L, t).ToUInt64(); }

        // null when the value is neither a string nor a number (a number is turned into a string in place)
        public static string lua_tostring(IntPtr L, int idx)
        {
            // Unlike Lua's lua_tostring, which hands back the raw bytes, the result here is
            // decoded as UTF-8, so bytes that are not valid UTF-8 come back as replacement
            // characters; the byte[] overload of lua_tolstring keeps them as they are.
            UIntPtr len;
            IntPtr p = N.lua_tolstring(L, idx, out len);
            if (p == IntPtr.Zero)
                return null;
            unsafe
            {
                return Encoding.UTF8.GetString((byte*)p, (int)len.ToUInt64());
            }
        }

        // the raw bytes of a string (embedded zeros kept), or null
        public static byte[] lua_tolstring(IntPtr L, int idx)
        {
            UIntPtr len;
            IntPtr p = N.lua_tolstring(L, idx, out len);
            if (p == IntPtr.Zero)
                return null;
            byte[] b = new byte[(int)len.ToUInt64()];
            Marshal.Copy(p, b, 0, b.Length);
            return b;
        }

        public static IntPtr lua_tolstring(IntPtr L, int idx, out int len)
        {
            UIntPtr n;
            IntPtr p = N.lua_tolstring(L, idx, out n);
            len = p == IntPtr.Zero ? 0 : (int)n.ToUInt64();
            return p;
        }

        #endregion

        #region pushing values

        public static void lua_pushnil(IntPtr L) { N.lua_pushnil(L); }
        public static void lua_pushnumber(IntPtr L, double n) { N.lua_pushnumber(L, n); }
        public static void lua_pushinteger(IntPtr L, long n) { N.lua_pushinteger(L, new IntPtr(n)); }
        public static void lua_pushboolean(IntPtr L, bool b) { N.lua_pushboolean(L, b ? 1 : 0); }

        // null pushes nil
        public static void lua_pushstring(IntPtr L, string s)
        {
            if (s == null)
            {
                N.lua_pushnil(L);
                return;
            }
            byte[] b = Encoding.UTF8.GetBytes(s);
            N.lua_pushlstring(L, b, (UIntPtr)(uint)b.Length);
        }

        public static void lua_pushlstring(IntPtr L, byte[] s, int len)
        {
            if (s == null)
            {
                s = new byte[0];
                len = 0;
            }
            N.lua_pushlstring(L, s, (UIntPtr)(uint)len);
        }

        public static void lua_newtable(IntPtr L) { N.lua_createtable(L, 0, 0); }
        public static IntPtr lua_newuserdata(IntPtr L, IntPtr size) { return N.lua_newuserdata(L, size); }

        #endregion

        #region tables

        public static void lua_gettable(IntPtr L, int idx)
        {
            if (N.luaglue_gettable(L, idx) != 0)
                RaiseFromTop(L);
        }

        public static void lua_settable(IntPtr L, int idx)
        {
            if (N.luaglue_settable(L, idx) != 0)
                RaiseFromTop(L);
        }

        public static void lua_getfield(IntPtr L, int idx, string k)
        {
            if (N.luaglue_getfield(L, idx, Utf8Z(k)) != 0)
                RaiseFromTop(L);
        }

        public static void lua_setfield(IntPtr L, int idx, string k)
        {
            if (N.luaglue_setfield(L, idx, Utf8Z(k)) != 0)
                RaiseFromTop(L);
        }

        public static void lua_getglobal(IntPtr L, string name) { lua_getfield(L, LUA_GLOBALSINDEX, name); }
        public static void lua_setglobal(IntPtr L, string name) { lua_setfield(L, LUA_GLOBALSINDEX, name); }

        public static void lua_rawset(IntPtr L, int idx) { N.lua_rawset(L, idx); }
        public static void lua_rawgeti(IntPtr L, int idx, int n) { N.lua_rawgeti(L, idx, n); }
        public static void lua_rawseti(IntPtr L, int idx, int n) { N.lua_rawseti(L, idx, n); }
        public static int lua_setmetatable(IntPtr L, int objindex) { return N.lua_setmetatable(L, objindex); }
        public static int lua_next(IntPtr L, int idx) { return N.lua_next(L, idx); }

        #endregion

        #region calls and chunks

        public static int lua_pcall(IntPtr L, int nargs, int nresults, int errfunc)
        {
            return N.lua_pcall(L, nargs, nresults, errfunc);
        }

        // runs protected; a failure is raised as described at the top of the file
        public static void lua_call(IntPtr L, int nargs, int nresults)
        {
            if (N.lua_pcall(L, nargs, nresults, 0) != 0)
                RaiseFromTop(L);
        }

        public static int luaL_loadbuffer(IntPtr L, byte[] buff, int size, string name)
        {
            return N.luaL_loadbuffer(L, buff, (UIntPtr)(uint)size, name);
        }

        public static int luaL_loadbufferPtr(IntPtr L, IntPtr buff, int size, string name)
        {
            return N.luaL_loadbufferPtr(L, buff, (UIntPtr)(uint)size, name);
        }

        /// <summary>
        /// Lua 5.1's luaL_dostring loads the text through luaL_loadstring, which measures it with
        /// strlen and so stops at the first zero byte. Here the whole UTF-8 encoding of s is
        /// loaded. As in Lua, the text itself serves as the chunk name, and a load failure returns
        /// its code without running anything.
        /// </summary>
        public static int luaL_dostring(IntPtr L, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s);
            int r = N.luaL_loadbuffer(L, b, (UIntPtr)(uint)b.Length, s);
            if (r != 0)
                return r;
            return N.lua_pcall(L, 0, -1, 0);
        }

        public static int luaL_ref(IntPtr L, int t) { return N.luaL_ref(L, t); }
        public static void luaL_unref(IntPtr L, int t, int reference) { N.luaL_unref(L, t, reference); }

        #endregion
    }
}
