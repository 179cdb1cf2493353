/*
 * Exposes a grid component to Lua through static C callbacks. Each instance callback resolves the
 * component from stack slot 1, then reads or writes one member or forwards one call. Register
 * gathers the callbacks into one table, publishes it as mtUIGrid, and publishes a wrapper
 * mtpUIGrid whose __index points back at it. SetMtLink then makes mtpUIWidgetContainer the
 * metatable of mtUIGrid, so names missing here are looked up in the parent binding, and it
 * publishes the global UIGrid table with name, __gc and __towatch. Register must have run for this
 * type and for its parent before SetMtLink, because SetMtLink only reads the globals Register
 * wrote.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIGrid: method table mtUIGrid (accessors get_/set_, methods, get_isnil, unbind) and the global "UIGrid".
    /// </summary>
    public class LuaUIGrid
    {
        /// <summary>
        /// Refers to the same dictionary as LuaStatic.objs, keyed by a userdata's address widened
        /// to a 64-bit integer; get_isnil uses it to map a Lua handle back to the component it
        /// wraps.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Pattern shared by the instance getters below: slot 1 must resolve to a UIGrid, otherwise
        /// a traceback is recorded and lua_error raises a Lua error. The value is then pushed and 1
        /// is returned as the count of results; enum members are pushed as their underlying int.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_arrangement(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.arrangement);
            return 1;
        }
        /// <summary>
        /// Pattern shared by the setters: the new value sits in slot 2, and returning 0 tells Lua
        /// the call leaves nothing on the stack.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_arrangement(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tointeger yields 0 for an argument that is not a number, and the enum cast does
            // no range check, so any integer such as 7 is stored as-is.
            obj.arrangement = (UIGrid.Arrangement)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sorting(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.sorting);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sorting(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.sorting = (UIGrid.Sorting)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pivot(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.pivot);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pivot(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer is cast to UIWidget.Pivot, the widget pivot enum, not to an enum
            // declared on the grid.
            obj.pivot = (UIWidget.Pivot)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_maxPerLine(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.maxPerLine);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_maxPerLine(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // An argument that is not numeric sets maxPerLine to 0.
            obj.maxPerLine = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cellWidth(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The float widens to a Lua number (double) without loss.
            LuaDLL.lua_pushnumber(L, obj.cellWidth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cellWidth(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tonumber returns a double, and narrowing to float rounds it; for example 0.1
            // comes back from get_cellWidth as 0.100000001490116....
            obj.cellWidth = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cellHeight(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.cellHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cellHeight(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.cellHeight = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_animateSmoothly(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.animateSmoothly);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_animateSmoothly(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean follows Lua truth, where only nil and false are false, so passing 0 or
            // an empty string sets the flag to true.
            obj.animateSmoothly = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hideInactive(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.hideInactive);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hideInactive(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.hideInactive = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_keepWithinPanel(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.keepWithinPanel);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_keepWithinPanel(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.keepWithinPanel = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Register adds no get_repositionNow, so Lua can set this flag but cannot read it back.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_repositionNow(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.repositionNow = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetChildList(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The list comes from the grid; the loop below copies it into a new Lua table, so
            // later table edits do not reach the grid.
            List<Transform> r = obj.GetChildList();
            LuaDLL.lua_newtable(L);
            // Builds a 1-based array. A null Transform is stored as nil, leaving a gap: for the
            // list [a, null, b], t[1]=a and t[3]=b while t[2] stays absent. A null list yields an
            // empty table.
            if (r != null) { int n = 0; foreach (var e in r) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "Transform"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetChild(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A non-numeric index becomes 0.
            int a1 = LuaDLL.lua_tointeger(L, 2);
            Transform r = obj.GetChild(a1);
            // If slot 3 holds a string (or a number, which lua_isstring also accepts), it replaces
            // "Transform" as the type name given to addGameObject2Lua; a missing child pushes nil.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetIndex(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The direct cast lets a nil argument through as null, but an object of another type
            // throws InvalidCastException here rather than going through the nullobj path.
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            int r = obj.GetIndex(a1);
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddChild(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            obj.AddChild(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddChild_2(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            obj.AddChild(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RemoveChild(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            // Pushes RemoveChild's bool result as a Lua boolean.
            bool r = obj.RemoveChild(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SortByName(IntPtr L)
        {
            Transform a1 = (Transform)Funcs.GetObj(L, 1);
            Transform a2 = (Transform)Funcs.GetObj(L, 2);
            int r = UIGrid.SortByName(a1, a2);
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SortHorizontal(IntPtr L)
        {
            Transform a1 = (Transform)Funcs.GetObj(L, 1);
            Transform a2 = (Transform)Funcs.GetObj(L, 2);
            int r = UIGrid.SortHorizontal(a1, a2);
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SortVertical(IntPtr L)
        {
            Transform a1 = (Transform)Funcs.GetObj(L, 1);
            Transform a2 = (Transform)Funcs.GetObj(L, 2);
            int r = UIGrid.SortVertical(a1, a2);
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Reposition(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Forwards to the grid with no arguments; nothing is returned to Lua.
            obj.Reposition();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ConstrainWithinPanel(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ConstrainWithinPanel();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIGrid obj = Funcs.GetObj(L, 1) as UIGrid;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new visited-object dictionary for each call means every dump starts with nothing
            // recorded.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The result table is pushed before DumpValue runs, so DumpValue finds it on top of
            // the stack; it is the value returned.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIGrid", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // A handle found in objs is reported nil when the stored object compares equal to null
            // after the cast; a handle that is not in objs at all is reported nil outright.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIGrid)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Stack trace: the new method table sits at -1, and each pushstdcallcfunction/setfield
            // pair adds one entry and pops the function, leaving the table at -1 again.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_arrangement); LuaDLL.lua_setfield(L, -2, "get_arrangement");
            LuaDLL.lua_pushstdcallcfunction(L, set_arrangement); LuaDLL.lua_setfield(L, -2, "set_arrangement");
            LuaDLL.lua_pushstdcallcfunction(L, get_sorting); LuaDLL.lua_setfield(L, -2, "get_sorting");
            LuaDLL.lua_pushstdcallcfunction(L, set_sorting); LuaDLL.lua_setfield(L, -2, "set_sorting");
            LuaDLL.lua_pushstdcallcfunction(L, get_pivot); LuaDLL.lua_setfield(L, -2, "get_pivot");
            LuaDLL.lua_pushstdcallcfunction(L, set_pivot); LuaDLL.lua_setfield(L, -2, "set_pivot");
            LuaDLL.lua_pushstdcallcfunction(L, get_maxPerLine); LuaDLL.lua_setfield(L, -2, "get_maxPerLine");
            LuaDLL.lua_pushstdcallcfunction(L, set_maxPerLine); LuaDLL.lua_setfield(L, -2, "set_maxPerLine");
            LuaDLL.lua_pushstdcallcfunction(L, get_cellWidth); LuaDLL.lua_setfield(L, -2, "get_cellWidth");
            LuaDLL.lua_pushstdcallcfunction(L, set_cellWidth); LuaDLL.lua_setfield(L, -2, "set_cellWidth");
            LuaDLL.lua_pushstdcallcfunction(L, get_cellHeight); LuaDLL.lua_setfield(L, -2, "get_cellHeight");
            LuaDLL.lua_pushstdcallcfunction(L, set_cellHeight); LuaDLL.lua_setfield(L, -2, "set_cellHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_animateSmoothly); LuaDLL.lua_setfield(L, -2, "get_animateSmoothly");
            LuaDLL.lua_pushstdcallcfunction(L, set_animateSmoothly); LuaDLL.lua_setfield(L, -2, "set_animateSmoothly");
            LuaDLL.lua_pushstdcallcfunction(L, get_hideInactive); LuaDLL.lua_setfield(L, -2, "get_hideInactive");
            LuaDLL.lua_pushstdcallcfunction(L, set_hideInactive); LuaDLL.lua_setfield(L, -2, "set_hideInactive");
            LuaDLL.lua_pushstdcallcfunction(L, get_keepWithinPanel); LuaDLL.lua_setfield(L, -2, "get_keepWithinPanel");
            LuaDLL.lua_pushstdcallcfunction(L, set_keepWithinPanel); LuaDLL.lua_setfield(L, -2, "set_keepWithinPanel");
            LuaDLL.lua_pushstdcallcfunction(L, set_repositionNow); LuaDLL.lua_setfield(L, -2, "set_repositionNow");
            LuaDLL.lua_pushstdcallcfunction(L, GetChildList); LuaDLL.lua_setfield(L, -2, "GetChildList");
            LuaDLL.lua_pushstdcallcfunction(L, GetChild); LuaDLL.lua_setfield(L, -2, "GetChild");
            LuaDLL.lua_pushstdcallcfunction(L, GetIndex); LuaDLL.lua_setfield(L, -2, "GetIndex");
            LuaDLL.lua_pushstdcallcfunction(L, AddChild); LuaDLL.lua_setfield(L, -2, "AddChild");
            LuaDLL.lua_pushstdcallcfunction(L, AddChild_2); LuaDLL.lua_setfield(L, -2, "AddChild_2");
            LuaDLL.lua_pushstdcallcfunction(L, RemoveChild); LuaDLL.lua_setfield(L, -2, "RemoveChild");
            LuaDLL.lua_pushstdcallcfunction(L, SortByName); LuaDLL.lua_setfield(L, -2, "SortByName");
            LuaDLL.lua_pushstdcallcfunction(L, SortHorizontal); LuaDLL.lua_setfield(L, -2, "SortHorizontal");
            LuaDLL.lua_pushstdcallcfunction(L, SortVertical); LuaDLL.lua_setfield(L, -2, "SortVertical");
            LuaDLL.lua_pushstdcallcfunction(L, Reposition); LuaDLL.lua_setfield(L, -2, "Reposition");
            LuaDLL.lua_pushstdcallcfunction(L, ConstrainWithinPanel); LuaDLL.lua_setfield(L, -2, "ConstrainWithinPanel");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind is bound to the shared LuaStatic.removeGameObjectFrameCache rather than to a
            // callback of this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicates the table so that one copy is consumed by setglobal ("mtUIGrid") and one
            // stays for the wrapper.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIGrid");
            // Stack is now [mt, proxy]; pushvalue(-2) copies mt on top and setfield stores it as
            // proxy.__index, leaving [mt, proxy].
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            // setglobal pops the proxy as mtpUIGrid and pop removes mt, so Register leaves the
            // stack as it found it.
            LuaDLL.lua_setglobal(L, "mtpUIGrid");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Stack [mtUIGrid, mtpUIWidgetContainer]; setmetatable(-2) pops the parent proxy and
            // attaches it to mtUIGrid, whose lookups then fall through to the parent's method
            // table.
            LuaDLL.lua_getglobal(L, "mtUIGrid");
            LuaDLL.lua_getglobal(L, "mtpUIWidgetContainer");
            LuaDLL.lua_setmetatable(L, -2);
            // Builds the class table (name, __gc, __towatch) on top of mtUIGrid; __gc is the
            // shared LuaStatic.GameObjectGC.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIGrid");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack [mt, cls, extra, createcstable]; each pushvalue(-4) reaches three slots back,
            // so the call receives mt, cls and extra in that order and returns nothing.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Stack [mt, cls, extra]: setmetatable pops extra as cls's metatable, setglobal
            // publishes cls as "UIGrid", and pop drops mt, so the stack returns to where it
            // started.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIGrid");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
