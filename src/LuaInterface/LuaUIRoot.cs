/*
 * Exposes a UIRoot component to Lua. It covers the scaling settings as enum, integer and boolean
 * accessors, the read-only activeHeight and pixelSizeAdjustment, two pixel-size methods, and the
 * static list of UIRoot instances. Instance callbacks check the receiver in slot 1 and raise a Lua
 * error when it is missing. The list accessors and the GameObject overload of
 * GetPixelSizeAdjustment are static and read no receiver. Register fills mtUIRoot and mtpUIRoot,
 * and SetMtLink, run after it, chains mtUIRoot under mtpMonoBehaviour and publishes the global
 * UIRoot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIRoot: method table mtUIRoot (accessors get_/set_, methods, get_isnil, unbind) and the global "UIRoot".
    /// </summary>
    public class LuaUIRoot
    {
        /// <summary>
        /// Holds the dictionary LuaStatic.objs referred to at class initialization. Only get_isnil
        /// reads it here.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_scalingStyle(IntPtr L)
        {
            // The as cast maps both a missing receiver and one of another type to null, and that
            // case goes to the error path.
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The enum is sent as its underlying integer, which set_scalingStyle casts back.
            LuaDLL.lua_pushinteger(L, (int)obj.scalingStyle);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_scalingStyle(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any integer is stored, because an int-to-enum cast does not check membership. A
            // non-numeric argument gives 0 in standard Lua.
            obj.scalingStyle = (UIRoot.Scaling)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_manualHeight(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.manualHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_manualHeight(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer from slot 2 is assigned directly, and nothing here compares it with
            // minimumHeight or maximumHeight.
            obj.manualHeight = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_minimumHeight(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.minimumHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_minimumHeight(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.minimumHeight = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_maximumHeight(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.maximumHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_maximumHeight(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.maximumHeight = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_adjustByDPI(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.adjustByDPI);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_adjustByDPI(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Only nil and false give false, so the number 0 turns the option on.
            obj.adjustByDPI = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_shrinkPortraitUI(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.shrinkPortraitUI);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_shrinkPortraitUI(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.shrinkPortraitUI = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_list(IntPtr L)
        {
            // This is static, so slot 1 is never read. The result is always a table, and it is
            // empty when UIRoot.list is null.
            LuaDLL.lua_newtable(L);
            // A null entry is pushed as nil, and rawseti with nil leaves that key absent. A list
            // [a, null, b] yields t[1]=a and t[3]=b, with no t[2].
            if (UIRoot.list != null) { int n = 0; foreach (var e in UIRoot.list) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "UIRoot"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_list(IntPtr L)
        {
            // This static setter reads the new list from slot 1. Anything that is not a table sets
            // UIRoot.list to null.
            List<UIRoot> v = null;
            // Copies lua_objlen entries from keys 1 to n. Each is a hard cast to UIRoot that
            // throws InvalidCastException on another type, and each is popped after reading so the
            // stack does not grow with n.
            if (LuaDLL.lua_istable(L, 1)) { int n = LuaDLL.lua_objlen(L, 1); v = new List<UIRoot>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 1, k + 1); v.Add((UIRoot)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            // A new List replaces UIRoot.list, so an earlier list object held elsewhere is not
            // modified.
            UIRoot.list = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_activeHeight(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.activeHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pixelSizeAdjustment(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.pixelSizeAdjustment);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetPixelSizeAdjustment(IntPtr L)
        {
            // In this static overload, slot 1 is the GameObject argument rather than a receiver,
            // so no nullobj check runs. A value of another type throws InvalidCastException on the
            // cast.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            float r = UIRoot.GetPixelSizeAdjustment(a1);
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetPixelSizeAdjustment_2(IntPtr L)
        {
            // This is the instance overload, registered under GetPixelSizeAdjustment_2 because one
            // Lua key cannot hold both C# overloads. Its int comes from slot 2.
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            float r = obj.GetPixelSizeAdjustment(a1);
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIRoot obj = Funcs.GetObj(L, 1) as UIRoot;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary is made per call, so nothing recorded while dumping carries over
            // between watches.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIRoot", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // A destroyed component compares equal to null through UnityEngine.Object's ==, so it
            // reports nil. An address missing from objs also reports nil.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIRoot)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_scalingStyle); LuaDLL.lua_setfield(L, -2, "get_scalingStyle");
            LuaDLL.lua_pushstdcallcfunction(L, set_scalingStyle); LuaDLL.lua_setfield(L, -2, "set_scalingStyle");
            LuaDLL.lua_pushstdcallcfunction(L, get_manualHeight); LuaDLL.lua_setfield(L, -2, "get_manualHeight");
            LuaDLL.lua_pushstdcallcfunction(L, set_manualHeight); LuaDLL.lua_setfield(L, -2, "set_manualHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_minimumHeight); LuaDLL.lua_setfield(L, -2, "get_minimumHeight");
            LuaDLL.lua_pushstdcallcfunction(L, set_minimumHeight); LuaDLL.lua_setfield(L, -2, "set_minimumHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_maximumHeight); LuaDLL.lua_setfield(L, -2, "get_maximumHeight");
            LuaDLL.lua_pushstdcallcfunction(L, set_maximumHeight); LuaDLL.lua_setfield(L, -2, "set_maximumHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_adjustByDPI); LuaDLL.lua_setfield(L, -2, "get_adjustByDPI");
            LuaDLL.lua_pushstdcallcfunction(L, set_adjustByDPI); LuaDLL.lua_setfield(L, -2, "set_adjustByDPI");
            LuaDLL.lua_pushstdcallcfunction(L, get_shrinkPortraitUI); LuaDLL.lua_setfield(L, -2, "get_shrinkPortraitUI");
            LuaDLL.lua_pushstdcallcfunction(L, set_shrinkPortraitUI); LuaDLL.lua_setfield(L, -2, "set_shrinkPortraitUI");
            LuaDLL.lua_pushstdcallcfunction(L, get_list); LuaDLL.lua_setfield(L, -2, "get_list");
            LuaDLL.lua_pushstdcallcfunction(L, set_list); LuaDLL.lua_setfield(L, -2, "set_list");
            LuaDLL.lua_pushstdcallcfunction(L, get_activeHeight); LuaDLL.lua_setfield(L, -2, "get_activeHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_pixelSizeAdjustment); LuaDLL.lua_setfield(L, -2, "get_pixelSizeAdjustment");
            // The two C# overloads sit under distinct keys: the static one under
            // GetPixelSizeAdjustment and the instance one under GetPixelSizeAdjustment_2.
            LuaDLL.lua_pushstdcallcfunction(L, GetPixelSizeAdjustment); LuaDLL.lua_setfield(L, -2, "GetPixelSizeAdjustment");
            LuaDLL.lua_pushstdcallcfunction(L, GetPixelSizeAdjustment_2); LuaDLL.lua_setfield(L, -2, "GetPixelSizeAdjustment_2");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy is consumed by setglobal as mtUIRoot. The new table gets __index pointing
            // at the method table and becomes mtpUIRoot, and the final pop leaves the stack as on
            // entry.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIRoot");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIRoot");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Requires Register to have set mtUIRoot. Making mtpMonoBehaviour its metatable sends
            // keys missing here through that table's __index.
            LuaDLL.lua_getglobal(L, "mtUIRoot");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIRoot");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // From [mt, named, third, createcstable], each pushvalue(-4) reaches one slot further
            // as the stack grows, so the arguments are mt, named and third in order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the third table and makes it the metatable of the named table. setglobal then
            // publishes that table as UIRoot, and the last pop removes mtUIRoot.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIRoot");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
