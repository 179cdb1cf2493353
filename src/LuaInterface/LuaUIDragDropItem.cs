using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIDragDropItem: method table mtUIDragDropItem (accessors get_/set_, methods, get_isnil, unbind) and the global "UIDragDropItem".
    /// </summary>
    public class LuaUIDragDropItem
    {
        /// <summary>
        /// Aliases the shared LuaStatic.objs dictionary, keyed by a userdata's address as a long,
        /// so get_isnil can map a Lua userdata back to its C# object.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_restriction(IntPtr L)
        {
            // Stack index 1 holds the userdata for the UIDragDropItem, so accessors work as
            // obj:get_restriction(); a missing or wrongly typed object raises a Lua error with a
            // traceback.
            UIDragDropItem obj = Funcs.GetObj(L, 1) as UIDragDropItem;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Restriction enum crosses into Lua as its integer value.
            LuaDLL.lua_pushinteger(L, (int)obj.restriction);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_restriction(IntPtr L)
        {
            UIDragDropItem obj = Funcs.GetObj(L, 1) as UIDragDropItem;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer at index 2 is cast straight to the enum; a non-number converts to 0
            // under the Lua C API.
            obj.restriction = (UIDragDropItem.Restriction)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cloneOnDrag(IntPtr L)
        {
            UIDragDropItem obj = Funcs.GetObj(L, 1) as UIDragDropItem;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.cloneOnDrag);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cloneOnDrag(IntPtr L)
        {
            UIDragDropItem obj = Funcs.GetObj(L, 1) as UIDragDropItem;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truthiness applies: only nil and false give false, so 0 or "" set cloneOnDrag to
            // true.
            obj.cloneOnDrag = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pressAndHoldDelay(IntPtr L)
        {
            UIDragDropItem obj = Funcs.GetObj(L, 1) as UIDragDropItem;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.pressAndHoldDelay);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pressAndHoldDelay(IntPtr L)
        {
            UIDragDropItem obj = Funcs.GetObj(L, 1) as UIDragDropItem;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Lua number, a double, is narrowed to float.
            obj.pressAndHoldDelay = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIDragDropItem obj = Funcs.GetObj(L, 1) as UIDragDropItem;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary is made on each call, so every dump starts with no object already
            // marked as dumped.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The new table is left on the stack as the single return value, with DumpValue given
            // the object under the label "UIDragDropItem".
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIDragDropItem", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The cast and == go through Unity's overloaded equality, so a destroyed component
            // reports true even though the entry still exists; an address missing from objs also
            // yields true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIDragDropItem)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Builds the method table mtUIDragDropItem, then a proxy table mtpUIDragDropItem whose
            // __index points back to it, so that other types can chain lookups through the proxy.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_restriction); LuaDLL.lua_setfield(L, -2, "get_restriction");
            LuaDLL.lua_pushstdcallcfunction(L, set_restriction); LuaDLL.lua_setfield(L, -2, "set_restriction");
            LuaDLL.lua_pushstdcallcfunction(L, get_cloneOnDrag); LuaDLL.lua_setfield(L, -2, "get_cloneOnDrag");
            LuaDLL.lua_pushstdcallcfunction(L, set_cloneOnDrag); LuaDLL.lua_setfield(L, -2, "set_cloneOnDrag");
            LuaDLL.lua_pushstdcallcfunction(L, get_pressAndHoldDelay); LuaDLL.lua_setfield(L, -2, "get_pressAndHoldDelay");
            LuaDLL.lua_pushstdcallcfunction(L, set_pressAndHoldDelay); LuaDLL.lua_setfield(L, -2, "set_pressAndHoldDelay");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy is consumed by setglobal, which keeps the original table on the stack for
            // the __index assignment below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIDragDropItem");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIDragDropItem");
            // Drops the method table, leaving the stack as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Needs Register to have run first and mtpMonoBehaviour to exist, so that missing members
        /// fall through from mtUIDragDropItem to MonoBehaviour's bindings.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIDragDropItem");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIDragDropItem");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack is now: method table, the named table with __gc and __towatch, and this new
            // empty table.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each -4 copies the next of the three tables in turn, so createcstable receives the
            // method table, the named table and the empty table.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // After the call, the empty table becomes the metatable of the named table, which is
            // then published as the global UIDragDropItem.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIDragDropItem");
            // Removes the leftover method table.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
