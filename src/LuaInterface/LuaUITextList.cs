/*
 * Binds a UITextList component for Lua: its label and scroll bar references, the style enum, the
 * paragraph history size, a validity flag and the scroll value. Instance callbacks fetch the list
 * from slot 1, raise a Lua error if it is absent or of another type, and convert between Lua
 * values and the component's fields. Register must run before SetMtLink, which reads mtUITextList
 * back, parents it to mtpMonoBehaviour and creates the global UITextList table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UITextList: method table mtUITextList (accessors get_/set_, methods, get_isnil, unbind) and the global "UITextList".
    /// </summary>
    public class LuaUITextList
    {
        /// <summary>
        /// Shares LuaStatic.objs with all other bindings; get_isnil looks up userdata addresses in
        /// it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_textLabel(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null label is pushed as nil. Otherwise the label goes through addGameObject2Lua
            // with the type name 'UILabel'.
            if (obj.textLabel == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.textLabel, "UILabel");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_textLabel(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This is a direct cast: an object of another type throws InvalidCastException, and a
            // null from GetObj is stored as is.
            obj.textLabel = (UILabel)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_scrollBar(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Follows the same pattern as the label, passing the type name 'UIProgressBar'.
            if (obj.scrollBar == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.scrollBar, "UIProgressBar");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_scrollBar(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.scrollBar = (UIProgressBar)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_style(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The enum goes to Lua as its underlying integer.
            LuaDLL.lua_pushinteger(L, (int)obj.style);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_style(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any integer is accepted, because a C# cast to an enum does not check that the value
            // names a defined Style member.
            obj.style = (UITextList.Style)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_paragraphHistory(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.paragraphHistory);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_paragraphHistory(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The value is stored as given; this binding makes no range check.
            obj.paragraphHistory = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isValid(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only: Register adds no set_isValid.
            LuaDLL.lua_pushboolean(L, obj.isValid);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_scrollValue(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The float widens exactly to a Lua number.
            LuaDLL.lua_pushnumber(L, obj.scrollValue);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_scrollValue(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The value is narrowed back to float, so a Lua number such as 0.1 is stored as the
            // nearest float rather than the exact double.
            obj.scrollValue = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UITextList obj = Funcs.GetObj(L, 1) as UITextList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new visited-object dictionary is made per dump, so nothing carries over between
            // watch requests.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UITextList", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // An address missing from objs reports nil. A found entry is compared with == on
            // UITextList, so an equality overload such as UnityEngine.Object's would also report a
            // destroyed component as nil.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UITextList)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The table receives thirteen entries: eleven field accessors, get_isnil and unbind.
            // Each setfield pops its function, so the table stays at -1.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_textLabel); LuaDLL.lua_setfield(L, -2, "get_textLabel");
            LuaDLL.lua_pushstdcallcfunction(L, set_textLabel); LuaDLL.lua_setfield(L, -2, "set_textLabel");
            LuaDLL.lua_pushstdcallcfunction(L, get_scrollBar); LuaDLL.lua_setfield(L, -2, "get_scrollBar");
            LuaDLL.lua_pushstdcallcfunction(L, set_scrollBar); LuaDLL.lua_setfield(L, -2, "set_scrollBar");
            LuaDLL.lua_pushstdcallcfunction(L, get_style); LuaDLL.lua_setfield(L, -2, "get_style");
            LuaDLL.lua_pushstdcallcfunction(L, set_style); LuaDLL.lua_setfield(L, -2, "set_style");
            LuaDLL.lua_pushstdcallcfunction(L, get_paragraphHistory); LuaDLL.lua_setfield(L, -2, "get_paragraphHistory");
            LuaDLL.lua_pushstdcallcfunction(L, set_paragraphHistory); LuaDLL.lua_setfield(L, -2, "set_paragraphHistory");
            LuaDLL.lua_pushstdcallcfunction(L, get_isValid); LuaDLL.lua_setfield(L, -2, "get_isValid");
            LuaDLL.lua_pushstdcallcfunction(L, get_scrollValue); LuaDLL.lua_setfield(L, -2, "get_scrollValue");
            LuaDLL.lua_pushstdcallcfunction(L, set_scrollValue); LuaDLL.lua_setfield(L, -2, "set_scrollValue");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The table is duplicated so it outlives setglobal's pop and can become the __index of
            // mtpUITextList.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUITextList");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUITextList");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUITextList");
            // With mtpMonoBehaviour as the metatable, keys absent from mtUITextList resolve
            // through its __index; that global must already exist.
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UITextList");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // The stack is [method table, meta table, new table]. Each pushvalue(-4) copies the
            // next of these, because every push shifts the indices by one, so createcstable
            // receives all three in order.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The new table becomes the metatable of the name/__gc/__towatch table, which is
            // published as the global UITextList; the last pop removes the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UITextList");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
