/*
 * Exposes LANRAREL.Common.OctetsStream to Lua through static callbacks. Each instance callback
 * takes the wrapped stream as argument 1, calls one member and pushes at most one result. Register
 * builds the method table and publishes it as the global mtOctetsStream, plus a proxy
 * mtpOctetsStream whose __index points at that table. SetMtLink later chains the method table to
 * mtpOctets and builds the global OctetsStream table. Register for every binding must therefore
 * run before any SetMtLink. Overloads get numbered Lua names (marshal, marshal_2 and so on), so
 * Lua chooses the C# overload by name rather than by argument type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for LANRAREL.Common.OctetsStream: method table mtOctetsStream (accessors get_/set_, methods, get_isnil, unbind) and the global "OctetsStream".
    /// </summary>
    public class LuaOctetsStream
    {
        /// <summary>
        /// Alias of the shared LuaStatic.objs map, keyed by a Lua userdata address converted to
        /// long, which is how get_isnil looks objects up.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Getter for position. When argument 1 is missing or of another type, the callback reports
        /// a "nullobj call" traceback and raises a Lua error; every instance callback here uses the
        /// same guard.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_position(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.position);
            return 1;
        }
        /// <summary>
        /// Setter: argument 2 is read with lua_tointeger and assigned to position. Nothing is
        /// pushed, hence the return of 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_position(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.position = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int remain(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int r = obj.remain();
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        /// <summary>
        /// Writes a byte. Argument 2 arrives as a Lua number, and the cast truncates toward zero,
        /// so 3.7 writes 3. The returned stream is wrapped under the Lua type named by optional
        /// argument 3, which defaults to "OctetsStream", and a null return becomes nil; every
        /// marshal_N overload follows this shape.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int marshal(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            byte a1 = (byte)LuaDLL.lua_tonumber(L, 2);
            LANRAREL.Common.OctetsStream r = obj.marshal(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "OctetsStream");
            return 1;
        }
        /// <summary>
        /// Short overload: the Lua number is truncated to short before writing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int marshal_2(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            short a1 = (short)LuaDLL.lua_tonumber(L, 2);
            LANRAREL.Common.OctetsStream r = obj.marshal(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "OctetsStream");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int marshal_3(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Int overload: unlike its siblings, it reads argument 2 with lua_tointeger instead of
            // converting a double.
            int a1 = LuaDLL.lua_tointeger(L, 2);
            LANRAREL.Common.OctetsStream r = obj.marshal(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "OctetsStream");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int marshal_4(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            uint a1 = (uint)LuaDLL.lua_tonumber(L, 2);
            LANRAREL.Common.OctetsStream r = obj.marshal(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "OctetsStream");
            return 1;
        }
        /// <summary>
        /// Long overload: the value travels as a Lua double, so integers above 2^53 cannot arrive
        /// exactly.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int marshal_5(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            long a1 = (long)LuaDLL.lua_tonumber(L, 2);
            LANRAREL.Common.OctetsStream r = obj.marshal(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "OctetsStream");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int marshal_6(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Argument 2 goes through a hard cast, unlike the as-cast on argument 1. An object of
            // another type throws InvalidCastException, while null passes straight to marshal.
            LANRAREL.Common.Octets a1 = (LANRAREL.Common.Octets)Funcs.GetObj(L, 2);
            LANRAREL.Common.OctetsStream r = obj.marshal(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "OctetsStream");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int marshal_7(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same hard-cast rule, applied to a LANRAREL.Common.Marshal object.
            LANRAREL.Common.Marshal a1 = (LANRAREL.Common.Marshal)Funcs.GetObj(L, 2);
            LANRAREL.Common.OctetsStream r = obj.marshal(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "OctetsStream");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int compact_uint32(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The value arrives as a Lua number cast to uint. The stream's compact_uint32 does the
            // encoding, and the result is wrapped like the marshal overloads.
            uint a1 = (uint)LuaDLL.lua_tonumber(L, 2);
            LANRAREL.Common.OctetsStream r = obj.compact_uint32(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "OctetsStream");
            return 1;
        }
        /// <summary>
        /// Read side: each unmarshal_* value callback takes only the stream, reads its next value
        /// and pushes it as a Lua integer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int unmarshal_byte(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            byte r = obj.unmarshal_byte();
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int unmarshal_short(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            short r = obj.unmarshal_short();
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int unmarshal_int(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int r = obj.unmarshal_int();
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int unmarshal_uint(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            uint r = obj.unmarshal_uint();
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int unmarshal_long(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            long r = obj.unmarshal_long();
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int uncompact_uint32(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            uint r = obj.uncompact_uint32();
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        /// <summary>
        /// Because there is no value argument, the optional type name here is argument 2, and it
        /// defaults to "Octets".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int unmarshal_Octets(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LANRAREL.Common.Octets r = obj.unmarshal_Octets();
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "Octets");
            return 1;
        }
        /// <summary>
        /// Reads into the Marshal object given as argument 2, hard-cast as in marshal_7, and wraps
        /// the returned stream under the type name from argument 3.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int unmarshal(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LANRAREL.Common.Marshal a1 = (LANRAREL.Common.Marshal)Funcs.GetObj(L, 2);
            LANRAREL.Common.OctetsStream r = obj.unmarshal(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "OctetsStream");
            return 1;
        }
        /// <summary>
        /// Constructor, exposed as OctetsStream in the method table. With no value arguments, the
        /// optional type name is argument 1.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New(IntPtr L)
        {
            LANRAREL.Common.OctetsStream r = new LANRAREL.Common.OctetsStream();
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 1) ? LuaDLL.lua_tostring(L, 1) : "OctetsStream");
            return 1;
        }
        /// <summary>
        /// Constructor from an Octets (argument 1, hard-cast), exposed as OctetsStream_2. The type
        /// name moves to argument 2.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New_2(IntPtr L)
        {
            LANRAREL.Common.Octets a1 = (LANRAREL.Common.Octets)Funcs.GetObj(L, 1);
            LANRAREL.Common.OctetsStream r = new LANRAREL.Common.OctetsStream(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "OctetsStream");
            return 1;
        }
        /// <summary>
        /// Debug view: pushes a new table and hands the object to LuaDump.DumpValue under the label
        /// "OctetsStream" at depth 0. The dictionary is created fresh on each call, so nothing
        /// recorded in it carries over between calls.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            LANRAREL.Common.OctetsStream obj = Funcs.GetObj(L, 1) as LANRAREL.Common.OctetsStream;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "OctetsStream", 0, dumped);
            return 1;
        }
        /// <summary>
        /// Looks up argument 1's userdata address in objs. An address with no entry reports true,
        /// and a found entry reports whether the stored object is null. Unlike the other instance
        /// callbacks, this one raises no Lua error for a missing object.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (LANRAREL.Common.OctetsStream)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Builds the method table T. Each setfield pops the function and stores it under its
            // Lua name, leaving T on top.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_position); LuaDLL.lua_setfield(L, -2, "get_position");
            LuaDLL.lua_pushstdcallcfunction(L, set_position); LuaDLL.lua_setfield(L, -2, "set_position");
            LuaDLL.lua_pushstdcallcfunction(L, remain); LuaDLL.lua_setfield(L, -2, "remain");
            LuaDLL.lua_pushstdcallcfunction(L, marshal); LuaDLL.lua_setfield(L, -2, "marshal");
            LuaDLL.lua_pushstdcallcfunction(L, marshal_2); LuaDLL.lua_setfield(L, -2, "marshal_2");
            LuaDLL.lua_pushstdcallcfunction(L, marshal_3); LuaDLL.lua_setfield(L, -2, "marshal_3");
            LuaDLL.lua_pushstdcallcfunction(L, marshal_4); LuaDLL.lua_setfield(L, -2, "marshal_4");
            LuaDLL.lua_pushstdcallcfunction(L, marshal_5); LuaDLL.lua_setfield(L, -2, "marshal_5");
            LuaDLL.lua_pushstdcallcfunction(L, marshal_6); LuaDLL.lua_setfield(L, -2, "marshal_6");
            LuaDLL.lua_pushstdcallcfunction(L, marshal_7); LuaDLL.lua_setfield(L, -2, "marshal_7");
            LuaDLL.lua_pushstdcallcfunction(L, compact_uint32); LuaDLL.lua_setfield(L, -2, "compact_uint32");
            LuaDLL.lua_pushstdcallcfunction(L, unmarshal_byte); LuaDLL.lua_setfield(L, -2, "unmarshal_byte");
            LuaDLL.lua_pushstdcallcfunction(L, unmarshal_short); LuaDLL.lua_setfield(L, -2, "unmarshal_short");
            LuaDLL.lua_pushstdcallcfunction(L, unmarshal_int); LuaDLL.lua_setfield(L, -2, "unmarshal_int");
            LuaDLL.lua_pushstdcallcfunction(L, unmarshal_uint); LuaDLL.lua_setfield(L, -2, "unmarshal_uint");
            LuaDLL.lua_pushstdcallcfunction(L, unmarshal_long); LuaDLL.lua_setfield(L, -2, "unmarshal_long");
            LuaDLL.lua_pushstdcallcfunction(L, uncompact_uint32); LuaDLL.lua_setfield(L, -2, "uncompact_uint32");
            LuaDLL.lua_pushstdcallcfunction(L, unmarshal_Octets); LuaDLL.lua_setfield(L, -2, "unmarshal_Octets");
            LuaDLL.lua_pushstdcallcfunction(L, unmarshal); LuaDLL.lua_setfield(L, -2, "unmarshal");
            // The constructors sit in the same table under the type's name, with the second
            // overload numbered.
            LuaDLL.lua_pushstdcallcfunction(L, _New); LuaDLL.lua_setfield(L, -2, "OctetsStream");
            LuaDLL.lua_pushstdcallcfunction(L, _New_2); LuaDLL.lua_setfield(L, -2, "OctetsStream_2");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // T is duplicated, so one copy becomes the global mtOctetsStream and the other stays
            // for the proxy.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtOctetsStream");
            // The proxy's __index is T, so any table given the proxy as its metatable falls back
            // to T for missing keys; SetMtLink chains to mtpOctets the same way.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpOctetsStream");
            // Pops the remaining T, leaving the stack as it was found.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Reads globals, so mtpOctets must already exist. If it does not, getglobal pushes nil
            // and setmetatable clears T's metatable, which drops the inherited Octets methods.
            LuaDLL.lua_getglobal(L, "mtOctetsStream");
            LuaDLL.lua_getglobal(L, "mtpOctets");
            LuaDLL.lua_setmetatable(L, -2);
            // Table M becomes the global OctetsStream. It carries the type name plus __gc
            // (LuaStatic.GameObjectGC) and __towatch.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "OctetsStream");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // G is M's future metatable. Each pushvalue(-4) reaches back past the growing stack to
            // copy T, then M, then G, so the call is createcstable(T, M, G) with no results kept.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops G and sets it as M's metatable. M is then published, and T is popped, leaving
            // the stack balanced.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "OctetsStream");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
