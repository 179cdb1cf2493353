/*
 * Exposes the UIPanel component to Lua as static callbacks that follow the Lua C-function
 * convention: each one reads its arguments from the stack, calls into UIPanel, pushes its results
 * and returns how many it pushed. Instance members expect the panel at stack index 1 and resolve
 * it through Funcs.GetObj; static members such as get_list, RectCross and the Find variants start
 * their arguments at index 1 instead. Returned objects are wrapped by LuaStatic.addGameObject2Lua
 * under a type name, vectors pass through the LuaStatic Read/Write vector helpers, and lists and
 * arrays become 1-based Lua tables. Register must run first: it builds the method table mtUIPanel
 * and the proxy mtpUIPanel. SetMtLink runs after it, chains mtUIPanel to mtpUIRect and creates the
 * global UIPanel table. get_isnil checks liveness against the objs map shared with LuaStatic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIPanel: method table mtUIPanel (accessors get_/set_, methods, get_isnil, unbind) and the global "UIPanel".
    /// </summary>
    public class LuaUIPanel
    {
        /// <summary>
        /// Holds the same dictionary instance as LuaStatic.objs, not a copy, because Dictionary is
        /// a reference type. Entries that LuaStatic adds or removes are therefore seen at once by
        /// get_isnil, which looks up argument 1's userdata address here.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Getter for showInPanelTool. Like every instance accessor in this class it takes the
        /// panel at index 1, pushes one boolean and returns 1, because under Lua's convention the
        /// return value counts the results left on top of the stack.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_showInPanelTool(IntPtr L)
        {
            // The `as` cast yields null for any argument that is not a UIPanel, so a wrong type
            // falls into the same error path as nil.
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            // When there is no panel, a traceback is produced and lua_error raises a Lua error
            // that unwinds out of this callback. The return after it only completes the C# method.
            // Every instance accessor and method below repeats this guard before it touches obj.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.showInPanelTool);
            return 1;
        }
        /// <summary>
        /// A setter takes the new value at index 2 and pushes nothing, which is why it returns 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_showInPanelTool(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean applies Lua truthiness. nil, false or a missing argument store false,
            // and every other value stores true, including the number 0. A call that passes 0 as
            // the second argument therefore turns the flag on.
            obj.showInPanelTool = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// The boolean properties from here through softBorderPadding share one get/set shape: the
        /// getter pushes the field, and the setter applies Lua truthiness to the value at index 2.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_generateNormals(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.generateNormals);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_generateNormals(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.generateNormals = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_widgetsAreStatic(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.widgetsAreStatic);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_widgetsAreStatic(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This setter has the same truthiness rule as set_showInPanelTool: only nil, false or
            // an absent argument clears widgetsAreStatic.
            obj.widgetsAreStatic = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cullWhileDragging(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.cullWhileDragging);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cullWhileDragging(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.cullWhileDragging = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_alwaysOnScreen(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.alwaysOnScreen);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_alwaysOnScreen(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.alwaysOnScreen = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_anchorOffset(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.anchorOffset);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_anchorOffset(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.anchorOffset = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_softBorderPadding(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.softBorderPadding);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_softBorderPadding(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.softBorderPadding = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// The enum is exposed as its underlying integer, so Lua sees a number, never a member
        /// name.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_renderQueue(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.renderQueue);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_renderQueue(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tointeger gives 0 for a value that is neither a number nor a numeric string. The
            // cast to UIPanel.RenderQueue accepts any integer, because C# enum conversions do not
            // check that the value names a member, so an out-of-range number is stored as it is.
            obj.renderQueue = (UIPanel.RenderQueue)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_startingRenderQueue(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // startingRenderQueue is a plain int, so no enum conversion happens on either side.
            LuaDLL.lua_pushinteger(L, obj.startingRenderQueue);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_startingRenderQueue(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A non-numeric argument stores 0 here, for the same reason as in set_renderQueue.
            obj.startingRenderQueue = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// Builds a fresh Lua table from the widgets list on every call. Editing the returned table
        /// does not change the panel; use set_widgets to replace the list.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_widgets(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // Elements go to keys 1..n in list order. lua_rawseti pops each pushed value, so the
            // new table stays on top for the single return. A null element pushes nil, which
            // leaves that key absent: for widgets [a, null, b] the table holds only keys 1 and 3,
            // and the # operator may report 1 or 3, so use pairs when nulls can occur. A null list
            // yields an empty table.
            if (obj.widgets != null) { int n = 0; foreach (var e in obj.widgets) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "UIWidget"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// Replaces the panel's widgets with a new List built from the Lua table at index 2. The
        /// list is not merged with the existing one.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_widgets(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // v stays null when argument 2 is not a table, so passing nil or a number sets the
            // field to null rather than to an empty list. An empty table gives an empty list.
            List<UIWidget> v = null;
            // lua_objlen supplies the # length, and each element is fetched with raw access, so
            // metamethods on the table are bypassed. Each element is pushed, converted by
            // Funcs.GetObj, cast with (UIWidget) and then popped, which returns the stack to its
            // prior height on each pass. An element that converts to something other than a
            // UIWidget throws InvalidCastException from the cast.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<UIWidget>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((UIWidget)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.widgets = v;
            return 0;
        }
        /// <summary>
        /// Same table building as get_widgets, with each element wrapped under the type name
        /// "UIDrawCall".
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_drawCalls(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            if (obj.drawCalls != null) { int n = 0; foreach (var e in obj.drawCalls) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "UIDrawCall"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_drawCalls(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            List<UIDrawCall> v = null;
            // Same reading loop as set_widgets, except each element must cast to UIDrawCall. A
            // non-table argument sets drawCalls to null.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<UIDrawCall>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((UIDrawCall)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.drawCalls = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_worldToLocal(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Matrix4x4 is a struct, so passing it as an object boxes a copy of the current
            // matrix, tagged "Matrix4x4". Nothing done to that copy reaches the panel; write it
            // back with set_worldToLocal.
            LuaStatic.addGameObject2Lua(L, obj.worldToLocal, "Matrix4x4");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_worldToLocal(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // nil or a missing argument stores default(Matrix4x4), whose sixteen elements are all
            // zero; that is not the identity matrix. Any other value must unbox as exactly
            // Matrix4x4, or the cast throws InvalidCastException.
            obj.worldToLocal = (LuaDLL.lua_isnoneornil(L, 2) ? default(Matrix4x4) : (Matrix4x4)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_drawCallClipRange(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // How the Vector4 is laid out on the Lua side is decided by
            // LuaStatic.WriteVector4ToLua.
            LuaStatic.WriteVector4ToLua(L, obj.drawCallClipRange);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_drawCallClipRange(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The value at index 2 is read with the matching reader, so the shape
            // WriteVector4ToLua produces is the shape to pass back.
            obj.drawCallClipRange = LuaStatic.ReadVector4FromLua(L, 2);
            return 0;
        }
        /// <summary>
        /// This is a static member: it takes no panel argument and has no null-object guard, so it
        /// works when called with no arguments at all.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_list(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            // Same array building as get_widgets, with elements tagged "UIPanel". A null entry in
            // UIPanel.list leaves a hole in the table.
            if (UIPanel.list != null) { int n = 0; foreach (var e in UIPanel.list) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "UIPanel"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// This static setter reads its table from index 1, not 2, because there is no instance
        /// argument ahead of it.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_list(IntPtr L)
        {
            List<UIPanel> v = null;
            // A non-table argument leaves v null, and UIPanel.list is then set to null. Elements
            // are cast with (UIPanel), so a foreign object throws InvalidCastException.
            if (LuaDLL.lua_istable(L, 1)) { int n = LuaDLL.lua_objlen(L, 1); v = new List<UIPanel>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 1, k + 1); v.Add((UIPanel)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            UIPanel.list = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_nextUnusedDepth(IntPtr L)
        {
            // nextUnusedDepth is static and read-only, and Register adds no setter for it.
            LuaDLL.lua_pushinteger(L, UIPanel.nextUnusedDepth);
            return 1;
        }
        /// <summary>
        /// canBeAnchored has only a getter in the registered table, so Lua cannot assign it through
        /// this binding.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_canBeAnchored(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.canBeAnchored);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_alpha(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The float widens to a Lua number (a double). 0.1f therefore reads back as about
            // 0.1000000015, not exactly 0.1.
            LuaDLL.lua_pushnumber(L, obj.alpha);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_alpha(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Lua number narrows to float. A non-numeric argument yields 0, so alpha becomes
            // 0.
            obj.alpha = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_depth(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // depth is pushed as an integer.
            LuaDLL.lua_pushinteger(L, obj.depth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_depth(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A non-numeric argument sets depth to 0 instead of raising an error.
            obj.depth = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sortingOrder(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.sortingOrder);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sortingOrder(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // As with depth, a non-numeric value stores 0 as the sorting order.
            obj.sortingOrder = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// width and height are read-only here and are pushed as Lua numbers.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_width(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.width);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_height(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.height);
            return 1;
        }
        /// <summary>
        /// halfPixelOffset and usedForUI are read-only booleans, with no setters registered.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_halfPixelOffset(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.halfPixelOffset);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_usedForUI(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.usedForUI);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_drawCallOffset(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // drawCallOffset is exposed only through a getter, and is pushed with the Vector3
            // writer.
            LuaStatic.WriteVector3ToLua(L, obj.drawCallOffset);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clipping(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The clipping enum crosses to Lua as its integer value, like renderQueue.
            LuaDLL.lua_pushinteger(L, (int)obj.clipping);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_clipping(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any integer is accepted and cast to UIDrawCall.Clipping without a range check, and a
            // non-number gives 0.
            obj.clipping = (UIDrawCall.Clipping)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_parentPanel(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The explicit null test sends Lua a real nil instead of a wrapper around nothing.
            // Because parentPanel is typed UIPanel, the test uses UIPanel's equality operator.
            if (obj.parentPanel == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.parentPanel, "UIPanel");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clipCount(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // clipCount is a read-only integer.
            LuaDLL.lua_pushinteger(L, obj.clipCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hasClipping(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // hasClipping and hasCumulativeClipping are read-only booleans.
            LuaDLL.lua_pushboolean(L, obj.hasClipping);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hasCumulativeClipping(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.hasCumulativeClipping);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clipOffset(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Vector2 goes out through WriteVector2ToLua, and set_clipOffset reads the same
            // shape back from index 2.
            LuaStatic.WriteVector2ToLua(L, obj.clipOffset);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_clipOffset(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.clipOffset = LuaStatic.ReadVector2FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_baseClipRegion(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // baseClipRegion is readable and writable, while finalClipRegion below has only a
            // getter.
            LuaStatic.WriteVector4ToLua(L, obj.baseClipRegion);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_baseClipRegion(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.baseClipRegion = LuaStatic.ReadVector4FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_finalClipRegion(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // finalClipRegion has only a getter, so it changes only through the panel's other
            // state, such as baseClipRegion.
            LuaStatic.WriteVector4ToLua(L, obj.finalClipRegion);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clipSoftness(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector2ToLua(L, obj.clipSoftness);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_clipSoftness(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // clipSoftness is read with ReadVector2FromLua at index 2, mirroring its getter.
            obj.clipSoftness = LuaStatic.ReadVector2FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localCorners(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // Each corner is pushed by WriteVector3ToLua and stored at keys 1..n. Vector3 is a
            // struct, so no element can be null and the table has no holes. A null array gives an
            // empty table.
            if (obj.localCorners != null) { int n = 0; foreach (var e in obj.localCorners) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_worldCorners(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // worldCorners is converted exactly like localCorners, so a null array again gives an
            // empty table.
            if (obj.worldCorners != null) { int n = 0; foreach (var e in obj.worldCorners) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// Static comparison wrapper. Both arguments are cast directly with no guard, so a
        /// non-UIPanel throws InvalidCastException instead of raising the Lua error that the
        /// instance methods use. The int result is returned unchanged, and its sign convention is
        /// that of UIPanel.CompareFunc.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CompareFunc(IntPtr L)
        {
            UIPanel a1 = (UIPanel)Funcs.GetObj(L, 1);
            UIPanel a2 = (UIPanel)Funcs.GetObj(L, 2);
            int r = UIPanel.CompareFunc(a1, a2);
            LuaDLL.lua_pushinteger(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int getClipRect(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The returned array is copied into a new table of vectors. A null result gives an
            // empty table rather than nil.
            Vector3[] r = obj.getClipRect();
            LuaDLL.lua_newtable(L);
            if (r != null) { int n = 0; foreach (var e in r) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RectCross(IntPtr L)
        {
            // Each argument independently becomes a Vector3 array sized by its # length, or null
            // when it is not a table. For example, a table of four vectors gives a Vector3[4] with
            // t[1] at index 0.
            Vector3[] a1 = null;
            if (LuaDLL.lua_istable(L, 1)) { int n = LuaDLL.lua_objlen(L, 1); a1 = new Vector3[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 1, k + 1); a1[k] = LuaStatic.ReadVector3FromLua(L, -1); LuaDLL.lua_pop(L, 1); } }
            Vector3[] a2 = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); a2 = new Vector3[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); a2[k] = LuaStatic.ReadVector3FromLua(L, -1); LuaDLL.lua_pop(L, 1); } }
            // The two arrays are passed through to UIPanel.RectCross as they were built, nulls
            // included.
            Vector3[] r = UIPanel.RectCross(a1, a2);
            LuaDLL.lua_newtable(L);
            // A null result becomes an empty table, so Lua cannot tell a null result from an empty
            // array.
            if (r != null) { int n = 0; foreach (var e in r) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetViewSize(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Vector2 result is pushed with the same writer the Vector2 properties use.
            Vector2 r = obj.GetViewSize();
            LuaStatic.WriteVector2ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetSides(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The argument at index 2 is cast directly to Transform, so a value of another type
            // throws InvalidCastException.
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            Vector3[] r = obj.GetSides(a1);
            LuaDLL.lua_newtable(L);
            if (r != null) { int n = 0; foreach (var e in r) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Invalidate(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truthiness applies to the flag: nil or a missing argument passes false.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.Invalidate(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CalculateFinalAlpha(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer at index 2 is passed through unchanged, and a non-number passes 0. The
            // float result widens to a Lua number.
            int a1 = LuaDLL.lua_tointeger(L, 2);
            float r = obj.CalculateFinalAlpha(a1);
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetDirty(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // SetDirty, RebuildAllDrawCalls, Refresh and SortWidgets push nothing and return 0, so
            // Lua receives no value from them.
            obj.SetDirty();
            return 0;
        }
        /// <summary>
        /// UIPanel.IsVisible has three overloads. They are registered under separate names
        /// (IsVisible, IsVisible_2, IsVisible_3) because the binding does no overload resolution,
        /// so the caller picks a variant by name. This variant takes one Vector3 at index 2.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IsVisible(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            bool r = obj.IsVisible(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IsVisible_2(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The four points are read from indexes 2 through 5 and passed in that order.
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Vector3 a2 = LuaStatic.ReadVector3FromLua(L, 3);
            Vector3 a3 = LuaStatic.ReadVector3FromLua(L, 4);
            Vector3 a4 = LuaStatic.ReadVector3FromLua(L, 5);
            bool r = obj.IsVisible(a1, a2, a3, a4);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IsVisible_3(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This variant takes a widget. A non-UIWidget argument throws InvalidCastException
            // from the direct cast.
            UIWidget a1 = (UIWidget)Funcs.GetObj(L, 2);
            bool r = obj.IsVisible(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Affects(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The same direct UIWidget cast is used here, so a wrong type throws rather than
            // raising a Lua error.
            UIWidget a1 = (UIWidget)Funcs.GetObj(L, 2);
            bool r = obj.Affects(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RebuildAllDrawCalls(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.RebuildAllDrawCalls();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Refresh(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.Refresh();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SortWidgets(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.SortWidgets();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddWidget(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // AddWidget and RemoveWidget each take one widget at index 2 and return nothing to
            // Lua.
            UIWidget a1 = (UIWidget)Funcs.GetObj(L, 2);
            obj.AddWidget(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RemoveWidget(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            UIWidget a1 = (UIWidget)Funcs.GetObj(L, 2);
            obj.RemoveWidget(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CalculateConstrainOffset(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Two Vector2 values are read from indexes 2 and 3. The result is a Vector3, pushed
            // with the Vector3 writer.
            Vector2 a1 = LuaStatic.ReadVector2FromLua(L, 2);
            Vector2 a2 = LuaStatic.ReadVector2FromLua(L, 3);
            Vector3 r = obj.CalculateConstrainOffset(a1, a2);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ConstrainTargetToBounds(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The target Transform is at index 2 and the flag at index 3. The boolean result tells
            // Lua what UIPanel.ConstrainTargetToBounds returned.
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            bool r = obj.ConstrainTargetToBounds(a1, a2);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        /// <summary>
        /// Static lookup from a Transform at index 1, with no null-object guard. A non-Transform
        /// argument throws from the cast.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Find(IntPtr L)
        {
            Transform a1 = (Transform)Funcs.GetObj(L, 1);
            UIPanel r = UIPanel.Find(a1);
            // A null result is returned as nil. Otherwise an optional string right after the last
            // parameter names the type the wrapper is tagged with, defaulting to "UIPanel".
            // lua_isstring also accepts numbers, which lua_tostring turns into their string form.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "UIPanel");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Find_2(IntPtr L)
        {
            // The bool occupies index 2 here, so the optional type name moves to index 3.
            Transform a1 = (Transform)Funcs.GetObj(L, 1);
            bool a2 = LuaDLL.lua_toboolean(L, 2);
            UIPanel r = UIPanel.Find(a1, a2);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "UIPanel");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Find_3(IntPtr L)
        {
            Transform a1 = (Transform)Funcs.GetObj(L, 1);
            bool a2 = LuaDLL.lua_toboolean(L, 2);
            int a3 = LuaDLL.lua_tointeger(L, 3);
            // This variant takes a Transform, a bool and an integer at indexes 1 to 3, so its
            // optional type name is read from index 4.
            UIPanel r = UIPanel.Find(a1, a2, a3);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "UIPanel");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ParentHasChanged(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // ParentHasChanged takes no arguments beyond the panel and pushes nothing.
            obj.ParentHasChanged();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetRect(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // All four numbers are read from indexes 2 through 5 and narrowed to float. Any
            // non-number becomes 0, so a call that omits the last argument passes 0 for it.
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            float a4 = (float)LuaDLL.lua_tonumber(L, 5);
            obj.SetRect(a1, a2, a3, a4);
            return 0;
        }
        /// <summary>
        /// This callback is not in mtUIPanel. SetMtLink stores it as the __towatch field of the
        /// table published as the global UIPanel.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIPanel obj = Funcs.GetObj(L, 1) as UIPanel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary is created on every call and handed to LuaDump.DumpValue as its
            // dumped set, so nothing recorded during one watch carries into the next.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            // The new table is pushed before the dump runs. The return of 1 hands back whatever
            // value DumpValue leaves on top of the stack.
            LuaDump.DumpValue(L, obj, "UIPanel", 0, dumped);
            return 1;
        }
        /// <summary>
        /// Unlike the other instance members, this one never raises on a missing or dead panel; it
        /// reports the state as a boolean.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The lookup key is the userdata's address as a long. A found entry is cast to
            // UIPanel, so the == null test uses UIPanel's equality operator rather than reference
            // equality on object. An entry of another type throws InvalidCastException from the
            // cast. An address not present in objs reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIPanel)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Builds the method table, publishes it as mtUIPanel, and also publishes mtpUIPanel, a
        /// table whose __index is mtUIPanel so it can serve as a metatable that forwards lookups.
        /// The Lua stack is left at the height it had on entry.
        /// </summary>
        public static void Register(IntPtr L)
        {
            // Each pushstdcallcfunction/setfield pair below stores one callback in this table
            // under the name Lua looks up. lua_setfield pops the function, so the table is always
            // at -2 right after the next push.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_showInPanelTool); LuaDLL.lua_setfield(L, -2, "get_showInPanelTool");
            LuaDLL.lua_pushstdcallcfunction(L, set_showInPanelTool); LuaDLL.lua_setfield(L, -2, "set_showInPanelTool");
            LuaDLL.lua_pushstdcallcfunction(L, get_generateNormals); LuaDLL.lua_setfield(L, -2, "get_generateNormals");
            LuaDLL.lua_pushstdcallcfunction(L, set_generateNormals); LuaDLL.lua_setfield(L, -2, "set_generateNormals");
            LuaDLL.lua_pushstdcallcfunction(L, get_widgetsAreStatic); LuaDLL.lua_setfield(L, -2, "get_widgetsAreStatic");
            LuaDLL.lua_pushstdcallcfunction(L, set_widgetsAreStatic); LuaDLL.lua_setfield(L, -2, "set_widgetsAreStatic");
            LuaDLL.lua_pushstdcallcfunction(L, get_cullWhileDragging); LuaDLL.lua_setfield(L, -2, "get_cullWhileDragging");
            LuaDLL.lua_pushstdcallcfunction(L, set_cullWhileDragging); LuaDLL.lua_setfield(L, -2, "set_cullWhileDragging");
            LuaDLL.lua_pushstdcallcfunction(L, get_alwaysOnScreen); LuaDLL.lua_setfield(L, -2, "get_alwaysOnScreen");
            LuaDLL.lua_pushstdcallcfunction(L, set_alwaysOnScreen); LuaDLL.lua_setfield(L, -2, "set_alwaysOnScreen");
            LuaDLL.lua_pushstdcallcfunction(L, get_anchorOffset); LuaDLL.lua_setfield(L, -2, "get_anchorOffset");
            LuaDLL.lua_pushstdcallcfunction(L, set_anchorOffset); LuaDLL.lua_setfield(L, -2, "set_anchorOffset");
            LuaDLL.lua_pushstdcallcfunction(L, get_softBorderPadding); LuaDLL.lua_setfield(L, -2, "get_softBorderPadding");
            LuaDLL.lua_pushstdcallcfunction(L, set_softBorderPadding); LuaDLL.lua_setfield(L, -2, "set_softBorderPadding");
            LuaDLL.lua_pushstdcallcfunction(L, get_renderQueue); LuaDLL.lua_setfield(L, -2, "get_renderQueue");
            LuaDLL.lua_pushstdcallcfunction(L, set_renderQueue); LuaDLL.lua_setfield(L, -2, "set_renderQueue");
            LuaDLL.lua_pushstdcallcfunction(L, get_startingRenderQueue); LuaDLL.lua_setfield(L, -2, "get_startingRenderQueue");
            LuaDLL.lua_pushstdcallcfunction(L, set_startingRenderQueue); LuaDLL.lua_setfield(L, -2, "set_startingRenderQueue");
            LuaDLL.lua_pushstdcallcfunction(L, get_widgets); LuaDLL.lua_setfield(L, -2, "get_widgets");
            LuaDLL.lua_pushstdcallcfunction(L, set_widgets); LuaDLL.lua_setfield(L, -2, "set_widgets");
            LuaDLL.lua_pushstdcallcfunction(L, get_drawCalls); LuaDLL.lua_setfield(L, -2, "get_drawCalls");
            LuaDLL.lua_pushstdcallcfunction(L, set_drawCalls); LuaDLL.lua_setfield(L, -2, "set_drawCalls");
            LuaDLL.lua_pushstdcallcfunction(L, get_worldToLocal); LuaDLL.lua_setfield(L, -2, "get_worldToLocal");
            LuaDLL.lua_pushstdcallcfunction(L, set_worldToLocal); LuaDLL.lua_setfield(L, -2, "set_worldToLocal");
            LuaDLL.lua_pushstdcallcfunction(L, get_drawCallClipRange); LuaDLL.lua_setfield(L, -2, "get_drawCallClipRange");
            LuaDLL.lua_pushstdcallcfunction(L, set_drawCallClipRange); LuaDLL.lua_setfield(L, -2, "set_drawCallClipRange");
            // get_list, set_list and get_nextUnusedDepth are static members, yet they share this
            // table with the instance accessors. They read their arguments from index 1 onward.
            LuaDLL.lua_pushstdcallcfunction(L, get_list); LuaDLL.lua_setfield(L, -2, "get_list");
            LuaDLL.lua_pushstdcallcfunction(L, set_list); LuaDLL.lua_setfield(L, -2, "set_list");
            LuaDLL.lua_pushstdcallcfunction(L, get_nextUnusedDepth); LuaDLL.lua_setfield(L, -2, "get_nextUnusedDepth");
            LuaDLL.lua_pushstdcallcfunction(L, get_canBeAnchored); LuaDLL.lua_setfield(L, -2, "get_canBeAnchored");
            LuaDLL.lua_pushstdcallcfunction(L, get_alpha); LuaDLL.lua_setfield(L, -2, "get_alpha");
            LuaDLL.lua_pushstdcallcfunction(L, set_alpha); LuaDLL.lua_setfield(L, -2, "set_alpha");
            LuaDLL.lua_pushstdcallcfunction(L, get_depth); LuaDLL.lua_setfield(L, -2, "get_depth");
            LuaDLL.lua_pushstdcallcfunction(L, set_depth); LuaDLL.lua_setfield(L, -2, "set_depth");
            LuaDLL.lua_pushstdcallcfunction(L, get_sortingOrder); LuaDLL.lua_setfield(L, -2, "get_sortingOrder");
            LuaDLL.lua_pushstdcallcfunction(L, set_sortingOrder); LuaDLL.lua_setfield(L, -2, "set_sortingOrder");
            LuaDLL.lua_pushstdcallcfunction(L, get_width); LuaDLL.lua_setfield(L, -2, "get_width");
            LuaDLL.lua_pushstdcallcfunction(L, get_height); LuaDLL.lua_setfield(L, -2, "get_height");
            LuaDLL.lua_pushstdcallcfunction(L, get_halfPixelOffset); LuaDLL.lua_setfield(L, -2, "get_halfPixelOffset");
            LuaDLL.lua_pushstdcallcfunction(L, get_usedForUI); LuaDLL.lua_setfield(L, -2, "get_usedForUI");
            LuaDLL.lua_pushstdcallcfunction(L, get_drawCallOffset); LuaDLL.lua_setfield(L, -2, "get_drawCallOffset");
            LuaDLL.lua_pushstdcallcfunction(L, get_clipping); LuaDLL.lua_setfield(L, -2, "get_clipping");
            LuaDLL.lua_pushstdcallcfunction(L, set_clipping); LuaDLL.lua_setfield(L, -2, "set_clipping");
            LuaDLL.lua_pushstdcallcfunction(L, get_parentPanel); LuaDLL.lua_setfield(L, -2, "get_parentPanel");
            LuaDLL.lua_pushstdcallcfunction(L, get_clipCount); LuaDLL.lua_setfield(L, -2, "get_clipCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_hasClipping); LuaDLL.lua_setfield(L, -2, "get_hasClipping");
            LuaDLL.lua_pushstdcallcfunction(L, get_hasCumulativeClipping); LuaDLL.lua_setfield(L, -2, "get_hasCumulativeClipping");
            LuaDLL.lua_pushstdcallcfunction(L, get_clipOffset); LuaDLL.lua_setfield(L, -2, "get_clipOffset");
            LuaDLL.lua_pushstdcallcfunction(L, set_clipOffset); LuaDLL.lua_setfield(L, -2, "set_clipOffset");
            LuaDLL.lua_pushstdcallcfunction(L, get_baseClipRegion); LuaDLL.lua_setfield(L, -2, "get_baseClipRegion");
            LuaDLL.lua_pushstdcallcfunction(L, set_baseClipRegion); LuaDLL.lua_setfield(L, -2, "set_baseClipRegion");
            LuaDLL.lua_pushstdcallcfunction(L, get_finalClipRegion); LuaDLL.lua_setfield(L, -2, "get_finalClipRegion");
            LuaDLL.lua_pushstdcallcfunction(L, get_clipSoftness); LuaDLL.lua_setfield(L, -2, "get_clipSoftness");
            LuaDLL.lua_pushstdcallcfunction(L, set_clipSoftness); LuaDLL.lua_setfield(L, -2, "set_clipSoftness");
            LuaDLL.lua_pushstdcallcfunction(L, get_localCorners); LuaDLL.lua_setfield(L, -2, "get_localCorners");
            LuaDLL.lua_pushstdcallcfunction(L, get_worldCorners); LuaDLL.lua_setfield(L, -2, "get_worldCorners");
            LuaDLL.lua_pushstdcallcfunction(L, CompareFunc); LuaDLL.lua_setfield(L, -2, "CompareFunc");
            LuaDLL.lua_pushstdcallcfunction(L, getClipRect); LuaDLL.lua_setfield(L, -2, "getClipRect");
            LuaDLL.lua_pushstdcallcfunction(L, RectCross); LuaDLL.lua_setfield(L, -2, "RectCross");
            LuaDLL.lua_pushstdcallcfunction(L, GetViewSize); LuaDLL.lua_setfield(L, -2, "GetViewSize");
            LuaDLL.lua_pushstdcallcfunction(L, GetSides); LuaDLL.lua_setfield(L, -2, "GetSides");
            LuaDLL.lua_pushstdcallcfunction(L, Invalidate); LuaDLL.lua_setfield(L, -2, "Invalidate");
            LuaDLL.lua_pushstdcallcfunction(L, CalculateFinalAlpha); LuaDLL.lua_setfield(L, -2, "CalculateFinalAlpha");
            LuaDLL.lua_pushstdcallcfunction(L, SetDirty); LuaDLL.lua_setfield(L, -2, "SetDirty");
            // The three IsVisible overloads get distinct keys here, so each variant is reachable
            // from Lua by its own name.
            LuaDLL.lua_pushstdcallcfunction(L, IsVisible); LuaDLL.lua_setfield(L, -2, "IsVisible");
            LuaDLL.lua_pushstdcallcfunction(L, IsVisible_2); LuaDLL.lua_setfield(L, -2, "IsVisible_2");
            LuaDLL.lua_pushstdcallcfunction(L, IsVisible_3); LuaDLL.lua_setfield(L, -2, "IsVisible_3");
            LuaDLL.lua_pushstdcallcfunction(L, Affects); LuaDLL.lua_setfield(L, -2, "Affects");
            LuaDLL.lua_pushstdcallcfunction(L, RebuildAllDrawCalls); LuaDLL.lua_setfield(L, -2, "RebuildAllDrawCalls");
            LuaDLL.lua_pushstdcallcfunction(L, Refresh); LuaDLL.lua_setfield(L, -2, "Refresh");
            LuaDLL.lua_pushstdcallcfunction(L, SortWidgets); LuaDLL.lua_setfield(L, -2, "SortWidgets");
            LuaDLL.lua_pushstdcallcfunction(L, AddWidget); LuaDLL.lua_setfield(L, -2, "AddWidget");
            LuaDLL.lua_pushstdcallcfunction(L, RemoveWidget); LuaDLL.lua_setfield(L, -2, "RemoveWidget");
            LuaDLL.lua_pushstdcallcfunction(L, CalculateConstrainOffset); LuaDLL.lua_setfield(L, -2, "CalculateConstrainOffset");
            LuaDLL.lua_pushstdcallcfunction(L, ConstrainTargetToBounds); LuaDLL.lua_setfield(L, -2, "ConstrainTargetToBounds");
            // Find, Find_2 and Find_3 are likewise separate keys for the three UIPanel.Find
            // overloads.
            LuaDLL.lua_pushstdcallcfunction(L, Find); LuaDLL.lua_setfield(L, -2, "Find");
            LuaDLL.lua_pushstdcallcfunction(L, Find_2); LuaDLL.lua_setfield(L, -2, "Find_2");
            LuaDLL.lua_pushstdcallcfunction(L, Find_3); LuaDLL.lua_setfield(L, -2, "Find_3");
            LuaDLL.lua_pushstdcallcfunction(L, ParentHasChanged); LuaDLL.lua_setfield(L, -2, "ParentHasChanged");
            LuaDLL.lua_pushstdcallcfunction(L, SetRect); LuaDLL.lua_setfield(L, -2, "SetRect");
            // get_isnil is the only entry that reports a missing object as a value instead of
            // raising an error.
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to LuaStatic.removeGameObjectFrameCache, a shared LuaStatic callback
            // rather than one defined in this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The table is duplicated so that lua_setglobal consumes one copy while the other
            // stays on the stack for building mtpUIPanel.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIPanel");
            // A new table P gets P.__index = mtUIPanel: lua_pushvalue(-2) fetches mtUIPanel from
            // beneath P, and lua_setfield pops it back off.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            // lua_setglobal pops P, and the final pop removes mtUIPanel, restoring the stack
            // height.
            LuaDLL.lua_setglobal(L, "mtpUIPanel");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Must run after Register, because it reads the global mtUIPanel, and once mtpUIRect
        /// exists. If mtpUIRect is absent, lua_getglobal pushes nil and lua_setmetatable then
        /// clears mtUIPanel's metatable instead of linking it.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIPanel");
            LuaDLL.lua_getglobal(L, "mtpUIRect");
            // Makes mtpUIRect the metatable of mtUIPanel, so a name missing from mtUIPanel is
            // looked up through mtpUIRect's __index, and the base binding's members become
            // reachable without being copied here. After this line only mtUIPanel remains on the
            // stack from this method.
            LuaDLL.lua_setmetatable(L, -2);
            // This table becomes the global UIPanel. It carries a name tag and __gc/__towatch
            // fields that point at LuaStatic.GameObjectGC and this class's __towatch.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIPanel");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // A third table, passed to createcstable and then attached as the metatable of the
            // UIPanel table.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // The stack grows by one with each push, so every pushvalue(-4) reaches the next of
            // the three tables. Starting from mtUIPanel, UIPanel table, metatable, createcstable,
            // the copies are pushed in the order mtUIPanel, UIPanel table, metatable, and
            // createcstable receives them as its three arguments in that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // On success lua_pcall pops the function and its three arguments and keeps no results,
            // leaving the three tables in place.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The third table is attached as the metatable of the UIPanel table and popped.
            LuaDLL.lua_setmetatable(L, -2);
            // Publishes the UIPanel table as a global, then pops mtUIPanel so the stack ends at
            // its height on entry.
            LuaDLL.lua_setglobal(L, "UIPanel");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
