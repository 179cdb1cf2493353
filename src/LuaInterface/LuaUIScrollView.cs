/*
 * Exposes a UIScrollView component to Lua as C callbacks: getters and setters for its fields,
 * getters for computed read-only values, a pair of callbacks for the static UIScrollView.list,
 * forwarders for its methods, and checks for a gone object and a watch dump. Instance callbacks
 * take the component as Lua argument 1 and any further values from argument 2 on; each returns the
 * number of values it pushed. Register collects the callbacks into global mtUIScrollView and wraps
 * it in mtpUIScrollView. SetMtLink must run after Register and after MonoBehaviour's tables exist,
 * then chains the tables and builds global UIScrollView through createcstable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIScrollView: method table mtUIScrollView (accessors get_/set_, methods, get_isnil, unbind) and the global "UIScrollView".
    /// </summary>
    public class LuaUIScrollView
    {
        /// <summary>
        /// The same dictionary object as LuaStatic.objs, keyed by Lua userdata address; only the
        /// reference is readonly, so its entries change as objects are bound and released.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_movement(IntPtr L)
        {
            // GetObj with `as` gives null for both an unknown argument and one of another type;
            // both report "nullobj call" and raise a Lua error, and the return after lua_error
            // only satisfies the C# signature.
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The enum crosses to Lua as its underlying integer, so Lua code compares movement
            // against numbers, not names.
            LuaDLL.lua_pushinteger(L, (int)obj.movement);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_movement(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The cast does not check that the integer names a defined Movement member, and a
            // value Lua cannot convert to a number reads as 0.
            obj.movement = (UIScrollView.Movement)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_dragEffect(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Pushed as the integer behind the DragEffect enum.
            LuaDLL.lua_pushinteger(L, (int)obj.dragEffect);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_dragEffect(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same unchecked integer-to-enum cast as set_movement; a non-number argument stores
            // the member whose value is 0.
            obj.dragEffect = (UIScrollView.DragEffect)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_restrictWithinPanel(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Pushed as a real Lua boolean, not as 0 or 1.
            LuaDLL.lua_pushboolean(L, obj.restrictWithinPanel);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_restrictWithinPanel(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truthiness applies: only nil and false give false, so passing 0 or an empty
            // string turns restrictWithinPanel on.
            obj.restrictWithinPanel = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_disableDragIfFits(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.disableDragIfFits);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_disableDragIfFits(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same truthiness rule; calling without argument 2 reads nil and sets false.
            obj.disableDragIfFits = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_smoothDragStart(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.smoothDragStart);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_smoothDragStart(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same truthiness rule as the other boolean setters.
            obj.smoothDragStart = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_iOSDragEmulation(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.iOSDragEmulation);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_iOSDragEmulation(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same truthiness rule; a missing argument clears iOSDragEmulation.
            obj.iOSDragEmulation = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_scrollWheelFactor(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The float widens to a Lua number, so the value read in Lua matches the stored float
            // exactly.
            LuaDLL.lua_pushnumber(L, obj.scrollWheelFactor);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_scrollWheelFactor(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tonumber gives 0 for a value it cannot convert, and the double is narrowed to
            // float, so 0.1 is stored as the nearest float and reads back slightly different.
            obj.scrollWheelFactor = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_momentumAmount(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Widened from float like scrollWheelFactor.
            LuaDLL.lua_pushnumber(L, obj.momentumAmount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_momentumAmount(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Narrowed to float; a non-number argument stores 0.
            obj.momentumAmount = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_horizontalScrollBar(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Wrapped under the type name UIProgressBar; an unset bar is pushed as nil instead of
            // a wrapped null.
            if (obj.horizontalScrollBar == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.horizontalScrollBar, "UIProgressBar");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_horizontalScrollBar(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The hard cast throws for a value of another type; a null result from GetObj clears
            // the bar.
            obj.horizontalScrollBar = (UIProgressBar)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_verticalScrollBar(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same nil-or-wrap rule as the horizontal bar.
            if (obj.verticalScrollBar == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.verticalScrollBar, "UIProgressBar");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_verticalScrollBar(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same hard-cast rule as set_horizontalScrollBar.
            obj.verticalScrollBar = (UIProgressBar)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_showScrollBars(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The ShowCondition enum crosses as its integer value.
            LuaDLL.lua_pushinteger(L, (int)obj.showScrollBars);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_showScrollBars(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unchecked integer-to-ShowCondition cast, as with the other enum setters.
            obj.showScrollBars = (UIScrollView.ShowCondition)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_customMovement(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Vector2 is a value type, so there is no nil branch; WriteVector2ToLua converts it
            // for Lua.
            LuaStatic.WriteVector2ToLua(L, obj.customMovement);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_customMovement(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // ReadVector2FromLua decodes argument 2 and the whole vector is assigned at once.
            obj.customMovement = LuaStatic.ReadVector2FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_contentPivot(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // UIWidget.Pivot crosses as its integer value.
            LuaDLL.lua_pushinteger(L, (int)obj.contentPivot);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_contentPivot(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unchecked cast from integer to UIWidget.Pivot.
            obj.contentPivot = (UIWidget.Pivot)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_verticalTipTop(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The tip objects are GameObjects; each getter pushes nil when its field is unset.
            if (obj.verticalTipTop == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.verticalTipTop, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_verticalTipTop(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Hard cast to GameObject: another type throws, null clears the tip.
            obj.verticalTipTop = (GameObject)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_verticalTipBottom(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same nil-or-wrap pattern as verticalTipTop.
            if (obj.verticalTipBottom == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.verticalTipBottom, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_verticalTipBottom(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.verticalTipBottom = (GameObject)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_horizontalTipLeft(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.horizontalTipLeft == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.horizontalTipLeft, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_horizontalTipLeft(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same hard-cast rule as the other tip setters.
            obj.horizontalTipLeft = (GameObject)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_horizontalTipRight(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.horizontalTipRight == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.horizontalTipRight, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_horizontalTipRight(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.horizontalTipRight = (GameObject)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_centerOnChild(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Wrapped under the type name UICenterOnChild, or nil when unset.
            if (obj.centerOnChild == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.centerOnChild, "UICenterOnChild");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_centerOnChild(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The hard cast throws for a value that is not a UICenterOnChild.
            obj.centerOnChild = (UICenterOnChild)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_list(IntPtr L)
        {
            // list is static, so this takes no instance argument; the table is pushed first, so
            // Lua gets an empty table rather than nil when the list is null.
            LuaDLL.lua_newtable(L);
            // n advances for every element, null ones included, so positions are kept: a list of
            // a, null, b gives t[1] and t[3] with a hole at 2, and Lua's # on that table may
            // report 1 or 3.
            if (UIScrollView.list != null) { int n = 0; foreach (var e in UIScrollView.list) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "UIScrollView"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_list(IntPtr L)
        {
            // Starts null, so any argument 1 that is not a table sets the static list to null
            // rather than leaving it unchanged.
            BetterList<UIScrollView> v = null;
            // Reads entries 1 through lua_objlen with lua_rawgeti, which skips __index, converts
            // each with GetObj and pops it to restore the stack; order is kept, and a value of
            // another type throws from the hard cast.
            if (LuaDLL.lua_istable(L, 1)) { int n = LuaDLL.lua_objlen(L, 1); v = new BetterList<UIScrollView>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 1, k + 1); v.Add((UIScrollView)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            // Replaces the static list with the newly built one; the previous list object is not
            // touched.
            UIScrollView.list = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_panel(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only from Lua: Register adds no set_panel.
            if (obj.panel == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.panel, "UIPanel");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isDragging(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only; the component reports its own drag state.
            LuaDLL.lua_pushboolean(L, obj.isDragging);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bounds(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Bounds is a value type, so there is no nil branch; it is wrapped under the name
            // Bounds rather than converted field by field like the vectors.
            LuaStatic.addGameObject2Lua(L, obj.bounds, "Bounds");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_canMoveHorizontally(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // canMoveHorizontally and the three getters after it are read-only; their values come
            // from the component itself.
            LuaDLL.lua_pushboolean(L, obj.canMoveHorizontally);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_canMoveVertically(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.canMoveVertically);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_shouldMoveHorizontally(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.shouldMoveHorizontally);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_shouldMoveVertically(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.shouldMoveVertically);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentMomentum(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Vector3 converted by WriteVector3ToLua, with no nil case since it is a value type.
            LuaStatic.WriteVector3ToLua(L, obj.currentMomentum);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentMomentum(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Overwrites the momentum with the vector decoded from argument 2.
            obj.currentMomentum = LuaStatic.ReadVector3FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RestrictWithinBounds(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A missing argument 2 reads as false.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            bool r = obj.RestrictWithinBounds(a1);
            // Pushes the boolean result of RestrictWithinBounds, hence one return value.
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RestrictWithinBounds_2(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua has no overloading, so the three-parameter overload is exposed as
            // RestrictWithinBounds_2; arguments 2 to 4 map in order, and any left out read as
            // false.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            bool a3 = LuaDLL.lua_toboolean(L, 4);
            bool r = obj.RestrictWithinBounds(a1, a2, a3);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int DisableSpring(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Forwards with no arguments and pushes nothing, so Lua receives no return values.
            obj.DisableSpring();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UpdateScrollbars(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Calls the parameterless overload; UpdateScrollbars_2 below passes a boolean instead.
            obj.UpdateScrollbars();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UpdateScrollbars_2(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Argument 2 goes through Lua truthiness before reaching the one-parameter overload.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.UpdateScrollbars(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetDragAmount(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Both amounts are narrowed to float and read as 0 when missing or not numeric;
            // argument 4 is a truthiness-tested boolean.
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            bool a3 = LuaDLL.lua_toboolean(L, 4);
            obj.SetDragAmount(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int InvalidateBounds(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Extra Lua arguments are ignored; only the instance in argument 1 is used.
            obj.InvalidateBounds();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ResetPosition(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ResetPosition();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UpdatePosition(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.UpdatePosition();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int OnScrollBar(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.OnScrollBar();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MoveRelative(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Argument 2 is decoded as a Vector3 offset; MoveAbsolute below reads its vector the
            // same way.
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            obj.MoveRelative(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MoveAbsolute(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            obj.MoveAbsolute(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int DragToMakeVisible(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Argument 2 must be a Transform or the hard cast throws; argument 3 is narrowed to
            // float and reads 0 when missing.
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            obj.DragToMakeVisible(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int stopScroll(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.stopScroll();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Press(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Argument 2 reads through Lua truthiness, so a missing value means false.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.Press(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Drag(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.Drag();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Scroll(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The amount is narrowed to float; a non-number argument reads as 0.
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            obj.Scroll(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIScrollView obj = Funcs.GetObj(L, 1) as UIScrollView;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary each call, so no state is shared between watch dumps;
            // LuaDump.DumpValue fills the new table under the type name.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIScrollView", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The cast to UIScrollView makes == use that type's own operator; an address missing
            // from objs also reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIScrollView)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Each lua_setfield pops the just-pushed function into the table at -2, so the new
            // table stays at the same stack slot throughout.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_movement); LuaDLL.lua_setfield(L, -2, "get_movement");
            LuaDLL.lua_pushstdcallcfunction(L, set_movement); LuaDLL.lua_setfield(L, -2, "set_movement");
            LuaDLL.lua_pushstdcallcfunction(L, get_dragEffect); LuaDLL.lua_setfield(L, -2, "get_dragEffect");
            LuaDLL.lua_pushstdcallcfunction(L, set_dragEffect); LuaDLL.lua_setfield(L, -2, "set_dragEffect");
            LuaDLL.lua_pushstdcallcfunction(L, get_restrictWithinPanel); LuaDLL.lua_setfield(L, -2, "get_restrictWithinPanel");
            LuaDLL.lua_pushstdcallcfunction(L, set_restrictWithinPanel); LuaDLL.lua_setfield(L, -2, "set_restrictWithinPanel");
            LuaDLL.lua_pushstdcallcfunction(L, get_disableDragIfFits); LuaDLL.lua_setfield(L, -2, "get_disableDragIfFits");
            LuaDLL.lua_pushstdcallcfunction(L, set_disableDragIfFits); LuaDLL.lua_setfield(L, -2, "set_disableDragIfFits");
            LuaDLL.lua_pushstdcallcfunction(L, get_smoothDragStart); LuaDLL.lua_setfield(L, -2, "get_smoothDragStart");
            LuaDLL.lua_pushstdcallcfunction(L, set_smoothDragStart); LuaDLL.lua_setfield(L, -2, "set_smoothDragStart");
            LuaDLL.lua_pushstdcallcfunction(L, get_iOSDragEmulation); LuaDLL.lua_setfield(L, -2, "get_iOSDragEmulation");
            LuaDLL.lua_pushstdcallcfunction(L, set_iOSDragEmulation); LuaDLL.lua_setfield(L, -2, "set_iOSDragEmulation");
            LuaDLL.lua_pushstdcallcfunction(L, get_scrollWheelFactor); LuaDLL.lua_setfield(L, -2, "get_scrollWheelFactor");
            LuaDLL.lua_pushstdcallcfunction(L, set_scrollWheelFactor); LuaDLL.lua_setfield(L, -2, "set_scrollWheelFactor");
            LuaDLL.lua_pushstdcallcfunction(L, get_momentumAmount); LuaDLL.lua_setfield(L, -2, "get_momentumAmount");
            LuaDLL.lua_pushstdcallcfunction(L, set_momentumAmount); LuaDLL.lua_setfield(L, -2, "set_momentumAmount");
            LuaDLL.lua_pushstdcallcfunction(L, get_horizontalScrollBar); LuaDLL.lua_setfield(L, -2, "get_horizontalScrollBar");
            LuaDLL.lua_pushstdcallcfunction(L, set_horizontalScrollBar); LuaDLL.lua_setfield(L, -2, "set_horizontalScrollBar");
            LuaDLL.lua_pushstdcallcfunction(L, get_verticalScrollBar); LuaDLL.lua_setfield(L, -2, "get_verticalScrollBar");
            LuaDLL.lua_pushstdcallcfunction(L, set_verticalScrollBar); LuaDLL.lua_setfield(L, -2, "set_verticalScrollBar");
            LuaDLL.lua_pushstdcallcfunction(L, get_showScrollBars); LuaDLL.lua_setfield(L, -2, "get_showScrollBars");
            LuaDLL.lua_pushstdcallcfunction(L, set_showScrollBars); LuaDLL.lua_setfield(L, -2, "set_showScrollBars");
            LuaDLL.lua_pushstdcallcfunction(L, get_customMovement); LuaDLL.lua_setfield(L, -2, "get_customMovement");
            LuaDLL.lua_pushstdcallcfunction(L, set_customMovement); LuaDLL.lua_setfield(L, -2, "set_customMovement");
            LuaDLL.lua_pushstdcallcfunction(L, get_contentPivot); LuaDLL.lua_setfield(L, -2, "get_contentPivot");
            LuaDLL.lua_pushstdcallcfunction(L, set_contentPivot); LuaDLL.lua_setfield(L, -2, "set_contentPivot");
            LuaDLL.lua_pushstdcallcfunction(L, get_verticalTipTop); LuaDLL.lua_setfield(L, -2, "get_verticalTipTop");
            LuaDLL.lua_pushstdcallcfunction(L, set_verticalTipTop); LuaDLL.lua_setfield(L, -2, "set_verticalTipTop");
            LuaDLL.lua_pushstdcallcfunction(L, get_verticalTipBottom); LuaDLL.lua_setfield(L, -2, "get_verticalTipBottom");
            LuaDLL.lua_pushstdcallcfunction(L, set_verticalTipBottom); LuaDLL.lua_setfield(L, -2, "set_verticalTipBottom");
            LuaDLL.lua_pushstdcallcfunction(L, get_horizontalTipLeft); LuaDLL.lua_setfield(L, -2, "get_horizontalTipLeft");
            LuaDLL.lua_pushstdcallcfunction(L, set_horizontalTipLeft); LuaDLL.lua_setfield(L, -2, "set_horizontalTipLeft");
            LuaDLL.lua_pushstdcallcfunction(L, get_horizontalTipRight); LuaDLL.lua_setfield(L, -2, "get_horizontalTipRight");
            LuaDLL.lua_pushstdcallcfunction(L, set_horizontalTipRight); LuaDLL.lua_setfield(L, -2, "set_horizontalTipRight");
            LuaDLL.lua_pushstdcallcfunction(L, get_centerOnChild); LuaDLL.lua_setfield(L, -2, "get_centerOnChild");
            LuaDLL.lua_pushstdcallcfunction(L, set_centerOnChild); LuaDLL.lua_setfield(L, -2, "set_centerOnChild");
            // The static list accessors sit in the same table as the instance members.
            LuaDLL.lua_pushstdcallcfunction(L, get_list); LuaDLL.lua_setfield(L, -2, "get_list");
            LuaDLL.lua_pushstdcallcfunction(L, set_list); LuaDLL.lua_setfield(L, -2, "set_list");
            // Values with only a get_ entry here, such as panel and bounds, cannot be assigned
            // from Lua.
            LuaDLL.lua_pushstdcallcfunction(L, get_panel); LuaDLL.lua_setfield(L, -2, "get_panel");
            LuaDLL.lua_pushstdcallcfunction(L, get_isDragging); LuaDLL.lua_setfield(L, -2, "get_isDragging");
            LuaDLL.lua_pushstdcallcfunction(L, get_bounds); LuaDLL.lua_setfield(L, -2, "get_bounds");
            LuaDLL.lua_pushstdcallcfunction(L, get_canMoveHorizontally); LuaDLL.lua_setfield(L, -2, "get_canMoveHorizontally");
            LuaDLL.lua_pushstdcallcfunction(L, get_canMoveVertically); LuaDLL.lua_setfield(L, -2, "get_canMoveVertically");
            LuaDLL.lua_pushstdcallcfunction(L, get_shouldMoveHorizontally); LuaDLL.lua_setfield(L, -2, "get_shouldMoveHorizontally");
            LuaDLL.lua_pushstdcallcfunction(L, get_shouldMoveVertically); LuaDLL.lua_setfield(L, -2, "get_shouldMoveVertically");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentMomentum); LuaDLL.lua_setfield(L, -2, "get_currentMomentum");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentMomentum); LuaDLL.lua_setfield(L, -2, "set_currentMomentum");
            // Each C# overload gets its own key, the later one suffixed _2, since one Lua name can
            // hold only one function.
            LuaDLL.lua_pushstdcallcfunction(L, RestrictWithinBounds); LuaDLL.lua_setfield(L, -2, "RestrictWithinBounds");
            LuaDLL.lua_pushstdcallcfunction(L, RestrictWithinBounds_2); LuaDLL.lua_setfield(L, -2, "RestrictWithinBounds_2");
            LuaDLL.lua_pushstdcallcfunction(L, DisableSpring); LuaDLL.lua_setfield(L, -2, "DisableSpring");
            LuaDLL.lua_pushstdcallcfunction(L, UpdateScrollbars); LuaDLL.lua_setfield(L, -2, "UpdateScrollbars");
            LuaDLL.lua_pushstdcallcfunction(L, UpdateScrollbars_2); LuaDLL.lua_setfield(L, -2, "UpdateScrollbars_2");
            LuaDLL.lua_pushstdcallcfunction(L, SetDragAmount); LuaDLL.lua_setfield(L, -2, "SetDragAmount");
            LuaDLL.lua_pushstdcallcfunction(L, InvalidateBounds); LuaDLL.lua_setfield(L, -2, "InvalidateBounds");
            LuaDLL.lua_pushstdcallcfunction(L, ResetPosition); LuaDLL.lua_setfield(L, -2, "ResetPosition");
            LuaDLL.lua_pushstdcallcfunction(L, UpdatePosition); LuaDLL.lua_setfield(L, -2, "UpdatePosition");
            LuaDLL.lua_pushstdcallcfunction(L, OnScrollBar); LuaDLL.lua_setfield(L, -2, "OnScrollBar");
            LuaDLL.lua_pushstdcallcfunction(L, MoveRelative); LuaDLL.lua_setfield(L, -2, "MoveRelative");
            LuaDLL.lua_pushstdcallcfunction(L, MoveAbsolute); LuaDLL.lua_setfield(L, -2, "MoveAbsolute");
            LuaDLL.lua_pushstdcallcfunction(L, DragToMakeVisible); LuaDLL.lua_setfield(L, -2, "DragToMakeVisible");
            LuaDLL.lua_pushstdcallcfunction(L, stopScroll); LuaDLL.lua_setfield(L, -2, "stopScroll");
            LuaDLL.lua_pushstdcallcfunction(L, Press); LuaDLL.lua_setfield(L, -2, "Press");
            LuaDLL.lua_pushstdcallcfunction(L, Drag); LuaDLL.lua_setfield(L, -2, "Drag");
            LuaDLL.lua_pushstdcallcfunction(L, Scroll); LuaDLL.lua_setfield(L, -2, "Scroll");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind is LuaStatic.removeGameObjectFrameCache, shared rather than defined in this
            // class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicates the table before lua_setglobal pops it, so a copy stays to become the
            // __index of mtpUIScrollView.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIScrollView");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIScrollView");
            // Drops that copy, returning the stack to its size on entry.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIScrollView");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // Gives mtUIScrollView the metatable mtpMonoBehaviour, so names missing here are
            // looked up through that table's __index; if that global were nil, no parent would be
            // set.
            LuaDLL.lua_setmetatable(L, -2);
            // The keys name, __gc and __towatch take effect wherever this table serves as a
            // metatable, so collection runs LuaStatic.GameObjectGC.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIScrollView");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each push at -4 copies, in order, the method table, the name/__gc table and the
            // empty table as the three arguments to createcstable, called in protected mode with
            // no results kept.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The table filled by createcstable becomes the metatable of the name/__gc table,
            // which is then stored as global UIScrollView; the last pop removes the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIScrollView");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
