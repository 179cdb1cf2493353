/*
 * Exposes CGLuaEventPopText to Lua as paired get_ and set_ callbacks for title, name, desc, speed,
 * waitTime, timeout and frozenScreen, plus isnil, unbind and __towatch. Each accessor resolves the
 * wrapped object from slot 1, raises a traceback error if it is missing, then converts between the
 * Lua value and the C# field type. Register places all the callbacks in mtCGLuaEventPopText and
 * publishes a proxy. SetMtLink makes mtpCGLuaEvent the parent and publishes the CGLuaEventPopText
 * global. Register for both this class and CGLuaEvent must precede SetMtLink.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


#pragma warning disable 414
namespace LuaInterface
{
    public class LuaCGLuaEventPopText
    {

        /// <summary>
        /// Shares the LuaStatic.objs instance; get_isnil looks wrappers up in it by userdata
        /// address.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        /// <summary>
        /// Pushes title as a Lua string and returns 1 for that single value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_title(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            LuaDLL.lua_pushstring(L, v1.title); // push retval
            return 1;
        }
        /// <summary>
        /// Stores argument 2 through lua_tostring, so a Lua number is accepted in its string form;
        /// returns 0 because nothing is pushed.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_title(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            string title = LuaDLL.lua_tostring(L, 2); // arg
            v1.title = title;
            return 0;
        }
        /// <summary>
        /// Pushes name as a Lua string. This is the object's field, separate from the "name" entry
        /// that SetMtLink writes into the meta table.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_name(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            LuaDLL.lua_pushstring(L, v1.name); // push retval
            return 1;
        }
        /// <summary>
        /// Assigns argument 2, read with lua_tostring, to name; a number argument arrives as text.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_name(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            string name = LuaDLL.lua_tostring(L, 2); // arg
            v1.name = name;
            return 0;
        }
        /// <summary>
        /// Pushes desc as a Lua string and returns one value.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_desc(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            LuaDLL.lua_pushstring(L, v1.desc); // push retval
            return 1;
        }
        /// <summary>
        /// Assigns argument 2, read with lua_tostring, to desc and pushes nothing.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_desc(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            string desc = LuaDLL.lua_tostring(L, 2); // arg
            v1.desc = desc;
            return 0;
        }
        /// <summary>
        /// Widens the float field to a Lua double, so a stored 0.1f reads in Lua as about
        /// 0.10000000149011612 rather than 0.1.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_speed(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            LuaDLL.lua_pushnumber(L, v1.speed); // push retval
            return 1;
        }
        /// <summary>
        /// Narrows the Lua double to float. A non-number reads as 0, and a value beyond float range
        /// such as 1e39 becomes positive infinity.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_speed(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            float speed = (float)LuaDLL.lua_tonumber(L, 2); // arg
            v1.speed = speed;
            return 0;
        }
        /// <summary>
        /// Pushes waitTime widened from float to double; values that are not exact binary fractions
        /// show extra digits in Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_waitTime(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            LuaDLL.lua_pushnumber(L, v1.waitTime); // push retval
            return 1;
        }
        /// <summary>
        /// Narrows argument 2 to float before storing it in waitTime; a non-number stores 0.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_waitTime(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            float waitTime = (float)LuaDLL.lua_tonumber(L, 2); // arg
            v1.waitTime = waitTime;
            return 0;
        }
        /// <summary>
        /// Pushes timeout widened from float to a Lua number.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_timeout(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            LuaDLL.lua_pushnumber(L, v1.timeout); // push retval
            return 1;
        }
        /// <summary>
        /// Stores argument 2 in timeout after narrowing from double to float; a non-number becomes
        /// 0.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_timeout(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            float timeout = (float)LuaDLL.lua_tonumber(L, 2); // arg
            v1.timeout = timeout;
            return 0;
        }
        /// <summary>
        /// Pushes frozenScreen as a Lua boolean.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_frozenScreen(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            LuaDLL.lua_pushboolean(L, v1.frozenScreen); // push retval
            return 1;
        }
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int set_frozenScreen(IntPtr L)   // 1 of 1
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            // lua_toboolean yields false only for nil and false, so 0 or an empty string sets
            // frozenScreen to true, and a missing argument sets it to false.
            bool frozenScreen = LuaDLL.lua_toboolean(L, 2); // arg
            v1.frozenScreen = frozenScreen;
            return 0;
        }
        /// <summary>
        /// Dumps the object into a new table under the name "CGLuaEventPopText", passing a
        /// dictionary created fresh for this call.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            CGLuaEventPopText v1 = Funcs.GetObj(L, 1) as CGLuaEventPopText; // ptr
            if (v1 == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L); // null obj error
                return 1;
            }
            Dictionary<object, bool> dicTable = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, v1, "CGLuaEventPopText", 0, dicTable); // tb  
            return 1;
        }
        #region member operations








        /// <summary>
        /// Returns true for an address absent from objs; otherwise it returns whether the stored
        /// reference compares equal to null. A stored object of another type would make the cast
        /// throw.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr parameter = LuaDLL.lua_touserdata(L, 1);
            CGLuaEventPopText o = null;
            object obj = null;
            if (objs.TryGetValue(parameter.ToInt64(), out obj))
            {
                o = (CGLuaEventPopText)obj;
                LuaDLL.lua_pushboolean(L, o == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
        #endregion
        #region Register

        /// <summary>
        /// Adds all fourteen field accessors, get_isnil and unbind to one member table, so Lua
        /// reaches each field through its get_ or set_ name. It then publishes that table and a
        /// proxy, leaving the stack as it was.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);

            LuaDLL.lua_pushstdcallcfunction(L, get_title);
            LuaDLL.lua_setfield(L, -2, "get_title");

            LuaDLL.lua_pushstdcallcfunction(L, set_title);
            LuaDLL.lua_setfield(L, -2, "set_title");

            LuaDLL.lua_pushstdcallcfunction(L, get_name);
            LuaDLL.lua_setfield(L, -2, "get_name");

            LuaDLL.lua_pushstdcallcfunction(L, set_name);
            LuaDLL.lua_setfield(L, -2, "set_name");

            LuaDLL.lua_pushstdcallcfunction(L, get_desc);
            LuaDLL.lua_setfield(L, -2, "get_desc");

            LuaDLL.lua_pushstdcallcfunction(L, set_desc);
            LuaDLL.lua_setfield(L, -2, "set_desc");

            LuaDLL.lua_pushstdcallcfunction(L, get_speed);
            LuaDLL.lua_setfield(L, -2, "get_speed");

            LuaDLL.lua_pushstdcallcfunction(L, set_speed);
            LuaDLL.lua_setfield(L, -2, "set_speed");

            LuaDLL.lua_pushstdcallcfunction(L, get_waitTime);
            LuaDLL.lua_setfield(L, -2, "get_waitTime");

            LuaDLL.lua_pushstdcallcfunction(L, set_waitTime);
            LuaDLL.lua_setfield(L, -2, "set_waitTime");

            LuaDLL.lua_pushstdcallcfunction(L, get_timeout);
            LuaDLL.lua_setfield(L, -2, "get_timeout");

            LuaDLL.lua_pushstdcallcfunction(L, set_timeout);
            LuaDLL.lua_setfield(L, -2, "set_timeout");

            LuaDLL.lua_pushstdcallcfunction(L, get_frozenScreen);
            LuaDLL.lua_setfield(L, -2, "get_frozenScreen");

            LuaDLL.lua_pushstdcallcfunction(L, set_frozenScreen);
            LuaDLL.lua_setfield(L, -2, "set_frozenScreen");

            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // The copy lets lua_setglobal pop one reference while the member table stays on the
            // stack for the proxy's __index.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCGLuaEventPopText");

            LuaDLL.lua_newtable(L);

            // get table
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");

            LuaDLL.lua_setglobal(L, "mtpCGLuaEventPopText");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Parents this member table on mtpCGLuaEvent, so lookups that miss among the accessors
        /// reach the CGLuaEvent member table.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCGLuaEventPopText");
            LuaDLL.lua_getglobal(L, "mtpCGLuaEvent");
            LuaDLL.lua_setmetatable(L, -2);

            // create meta table
            LuaDLL.lua_newtable(L);

            // meta fields
            LuaDLL.lua_pushstring(L, "CGLuaEventPopText");
            // Stores the type name in the meta table under "name"; this is independent of the name
            // field read by get_name.
            LuaDLL.lua_setfield(L, -2, "name");

            LuaDLL.lua_pushstdcallcfunction(L,LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

            LuaDLL.lua_pushstdcallcfunction(L,__towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            // metatable link to member
            LuaDLL.lua_newtable(L); // create members
            LuaDLL.lua_getglobal(L, "createcstable"); // get createcstable function
            // The stack grows by one per push, so each -4 picks a different slot: the member
            // table, the meta table, then the members table.
            LuaDLL.lua_pushvalue(L, -4); // push member
            LuaDLL.lua_pushvalue(L, -4); // push get
            LuaDLL.lua_pushvalue(L, -4); // push set
            // Calls createcstable with those three values and discards any results, leaving the
            // member table, the meta table and the members table on the stack.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            LuaDLL.lua_setmetatable(L, -2);

            // Publishes the meta table, whose metatable is now the members table, as
            // CGLuaEventPopText; the pop that follows removes the member table.
            LuaDLL.lua_setglobal(L, "CGLuaEventPopText");

            // pop tb
            LuaDLL.lua_pop(L, 1);
        }
        #endregion
    } // class
} // namespace
