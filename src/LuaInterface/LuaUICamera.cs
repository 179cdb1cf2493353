/*
 * Makes UICamera reachable from Lua through one method table that mixes two calling styles.
 * Instance accessors (event type, input switches, thresholds, axis names, submit and cancel keys,
 * cachedCamera) take a UICamera as argument 1 and a new value as argument 2. Accessors for
 * UICamera's static state and the static method wrappers read their first value from argument 1
 * and never check an object. Instance accessors raise a Lua error when argument 1 is not a usable
 * UICamera. Register builds and publishes mtUICamera and its proxy mtpUICamera; SetMtLink, run
 * afterwards, chains mtUICamera to mtpMonoBehaviour and publishes the global UICamera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UICamera: method table mtUICamera (accessors get_/set_, methods, get_isnil, unbind) and the global "UICamera".
    /// </summary>
    public class LuaUICamera
    {
        /// <summary>
        /// Alias of the shared LuaStatic.objs dictionary, not a copy; get_isnil looks up userdata
        /// addresses in it, so changes made elsewhere are seen here at once.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_eventType(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            // Pattern used by every instance accessor: the as cast maps nil, an unknown value or
            // an object of another type to null. LuaStatic.traceback then gets the text "nullobj
            // call" and lua_error raises a Lua error rather than reading the field.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The enum is pushed as its underlying integer, which is the form set_eventType
            // expects back.
            LuaDLL.lua_pushinteger(L, (int)obj.eventType);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_eventType(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // C# allows casting any int to an enum, so a number naming no EventType member is
            // stored as is; a value that is not a number reads as 0 through lua_tointeger.
            obj.eventType = (UICamera.EventType)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_eventReceiverMask(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // LayerMask is a value type with no null state, so unlike the reference-typed getters
            // there is no nil branch; the mask is wrapped tagged "LayerMask".
            LuaStatic.addGameObject2Lua(L, obj.eventReceiverMask, "LayerMask");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_eventReceiverMask(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // nil or a missing argument 2 resets the mask to default(LayerMask), whose value 0
            // selects no layers, so set_eventReceiverMask(cam, nil) leaves an empty mask. Anything
            // else is unboxed, which only succeeds when GetObj yields a boxed LayerMask.
            obj.eventReceiverMask = (LuaDLL.lua_isnoneornil(L, 2) ? default(LayerMask) : (LayerMask)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_debug(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.debug);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_debug(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean treats only nil and false as false, so passing 0 or an empty string
            // turns debug on; every boolean setter in this class follows the same rule.
            obj.debug = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_useMouse(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.useMouse);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_useMouse(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.useMouse = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_useTouch(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.useTouch);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_useTouch(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.useTouch = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_allowMultiTouch(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.allowMultiTouch);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_allowMultiTouch(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.allowMultiTouch = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_useKeyboard(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.useKeyboard);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_useKeyboard(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.useKeyboard = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_useController(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.useController);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_useController(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.useController = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_stickyTooltip(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.stickyTooltip);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_stickyTooltip(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.stickyTooltip = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_tooltipDelay(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_pushnumber widens the float to double, and the setters narrow it back, so a
            // value read and written unchanged round-trips exactly: 0.1f appears in Lua as about
            // 0.100000001 and returns as the same float.
            LuaDLL.lua_pushnumber(L, obj.tooltipDelay);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_tooltipDelay(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A value that cannot be read as a number becomes 0 before the narrowing cast; the
            // drag, click and rangeDistance setters below convert the same way.
            obj.tooltipDelay = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mouseDragThreshold(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.mouseDragThreshold);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mouseDragThreshold(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.mouseDragThreshold = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mouseClickThreshold(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.mouseClickThreshold);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mouseClickThreshold(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.mouseClickThreshold = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_touchDragThreshold(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.touchDragThreshold);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_touchDragThreshold(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.touchDragThreshold = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_touchClickThreshold(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.touchClickThreshold);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_touchClickThreshold(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.touchClickThreshold = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_rangeDistance(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.rangeDistance);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_rangeDistance(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.rangeDistance = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_scrollAxisName(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.scrollAxisName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_scrollAxisName(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tostring also converts a number argument, so passing 5 stores the text "5"; the
            // vertical and horizontal axis setters behave alike.
            obj.scrollAxisName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_verticalAxisName(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.verticalAxisName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_verticalAxisName(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.verticalAxisName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_horizontalAxisName(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.horizontalAxisName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_horizontalAxisName(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.horizontalAxisName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_submitKey0(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.submitKey0);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_submitKey0(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Keys travel as integers like the enum accessors above, and each of the four key
            // setters casts to KeyCode without checking that the number is a defined key.
            obj.submitKey0 = (KeyCode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_submitKey1(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.submitKey1);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_submitKey1(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.submitKey1 = (KeyCode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cancelKey0(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.cancelKey0);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cancelKey0(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.cancelKey0 = (KeyCode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cancelKey1(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.cancelKey1);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cancelKey1(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.cancelKey1 = (KeyCode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_list(IntPtr L)
        {
            // Static accessor: no UICamera argument is read, and a new table is built on every
            // call, so editing it in Lua does not change UICamera.list.
            LuaDLL.lua_newtable(L);
            // Entries are stored at 1, 2, 3 in list order through rawseti, and a null entry is
            // written as nil. For example [camA, null, camB] becomes a table with camB still at
            // index 3 and a gap at 2. A null list yields an empty table.
            if (UICamera.list != null) { int n = 0; foreach (var e in UICamera.list) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "UICamera"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_list(IntPtr L)
        {
            BetterList<UICamera> v = null;
            // The new list comes from argument 1, not 2. For a table, lua_objlen gives n, and
            // items 1..n are fetched with rawgeti, cast to UICamera and popped one at a time to
            // keep the stack level; an item of another type makes the cast throw. A non-table
            // leaves v null, so UICamera.list becomes null. Example: {a, b} yields a two-element
            // BetterList holding a then b.
            if (LuaDLL.lua_istable(L, 1)) { int n = LuaDLL.lua_objlen(L, 1); v = new BetterList<UICamera>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 1, k + 1); v.Add((UICamera)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            UICamera.list = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_showTooltips(IntPtr L)
        {
            // This and the following static accessors take no UICamera: getters ignore their
            // arguments and setters read the value from argument 1.
            LuaDLL.lua_pushboolean(L, UICamera.showTooltips);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_showTooltips(IntPtr L)
        {
            UICamera.showTooltips = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_lastTouchPosition(IntPtr L)
        {
            LuaStatic.WriteVector2ToLua(L, UICamera.lastTouchPosition);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_lastTouchPosition(IntPtr L)
        {
            // Argument 1 is read as a Vector2 with LuaStatic.ReadVector2FromLua, the counterpart
            // of the writer in get_lastTouchPosition.
            UICamera.lastTouchPosition = LuaStatic.ReadVector2FromLua(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_lastWorldPosition(IntPtr L)
        {
            LuaStatic.WriteVector3ToLua(L, UICamera.lastWorldPosition);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_lastWorldPosition(IntPtr L)
        {
            // lastWorldPosition uses the Vector3 helpers with argument 1 as the source, whereas
            // the instance Vector3 setters of the button bindings read argument 2.
            UICamera.lastWorldPosition = LuaStatic.ReadVector3FromLua(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_lastHit(IntPtr L)
        {
            // RaycastHit is a struct, so there is no null check; the stored hit is wrapped tagged
            // "RaycastHit".
            LuaStatic.addGameObject2Lua(L, UICamera.lastHit, "RaycastHit");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_lastHit(IntPtr L)
        {
            // Mirrors set_eventReceiverMask on argument 1: nil or none gives default(RaycastHit),
            // and anything else must unbox to a RaycastHit.
            UICamera.lastHit = (LuaDLL.lua_isnoneornil(L, 1) ? default(RaycastHit) : (RaycastHit)Funcs.GetObj(L, 1));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            // Reference-typed static members are pushed as nil when null and otherwise wrapped
            // with their type name, here "UICamera". The getters for currentCamera, currentTouch,
            // fallThrough, hoveredObject, genericEventHandler, selectedObject, mainCamera and
            // eventHandler follow the same pattern.
            if (UICamera.current == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UICamera.current, "UICamera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            // A hard cast: a null from GetObj clears UICamera.current, while an object of another
            // type throws InvalidCastException before the field changes. The other reference-typed
            // static setters behave the same way with their own target types.
            UICamera.current = (UICamera)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentCamera(IntPtr L)
        {
            if (UICamera.currentCamera == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UICamera.currentCamera, "Camera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentCamera(IntPtr L)
        {
            UICamera.currentCamera = (Camera)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentScheme(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)UICamera.currentScheme);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentScheme(IntPtr L)
        {
            // The control scheme arrives as an integer and is cast to UICamera.ControlScheme
            // unchecked, like the other enum setters.
            UICamera.currentScheme = (UICamera.ControlScheme)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentTouchID(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, UICamera.currentTouchID);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentTouchID(IntPtr L)
        {
            // Touch ids are plain ints; a value that is not a number is stored as 0.
            UICamera.currentTouchID = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentKey(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)UICamera.currentKey);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentKey(IntPtr L)
        {
            // Stored as KeyCode without a range check, matching the key fields on instances.
            UICamera.currentKey = (KeyCode)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentTouch(IntPtr L)
        {
            // Wrapped as "MouseOrTouch", the same name GetMouse and GetTouch use by default.
            if (UICamera.currentTouch == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UICamera.currentTouch, "MouseOrTouch");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currentTouch(IntPtr L)
        {
            // The cast target is the nested type UICamera.MouseOrTouch; a null from GetObj clears
            // currentTouch.
            UICamera.currentTouch = (UICamera.MouseOrTouch)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_inputHasFocus(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, UICamera.inputHasFocus);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_inputHasFocus(IntPtr L)
        {
            // Writes UICamera.inputHasFocus directly from argument 1 under the lua_toboolean rule,
            // so 0 counts as true.
            UICamera.inputHasFocus = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fallThrough(IntPtr L)
        {
            if (UICamera.fallThrough == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UICamera.fallThrough, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fallThrough(IntPtr L)
        {
            UICamera.fallThrough = (GameObject)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isDragging(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, UICamera.isDragging);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isDragging(IntPtr L)
        {
            UICamera.isDragging = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hoveredObject(IntPtr L)
        {
            if (UICamera.hoveredObject == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UICamera.hoveredObject, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hoveredObject(IntPtr L)
        {
            UICamera.hoveredObject = (GameObject)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_genericEventHandler(IntPtr L)
        {
            if (UICamera.genericEventHandler == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UICamera.genericEventHandler, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_genericEventHandler(IntPtr L)
        {
            UICamera.genericEventHandler = (GameObject)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currentRay(IntPtr L)
        {
            // Getter only: no set_currentRay is registered. The Ray is wrapped tagged "Ray"
            // without a null check, since it is a value type.
            LuaStatic.addGameObject2Lua(L, UICamera.currentRay, "Ray");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_selectedObject(IntPtr L)
        {
            if (UICamera.selectedObject == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UICamera.selectedObject, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_selectedObject(IntPtr L)
        {
            UICamera.selectedObject = (GameObject)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_touchCount(IntPtr L)
        {
            // touchCount and dragCount also have only get_ functions registered, and each pushes
            // an int.
            LuaDLL.lua_pushinteger(L, UICamera.touchCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_dragCount(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, UICamera.dragCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mainCamera(IntPtr L)
        {
            // mainCamera and eventHandler are getter-only too; mainCamera is wrapped as "Camera",
            // eventHandler as "UICamera".
            if (UICamera.mainCamera == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UICamera.mainCamera, "Camera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_eventHandler(IntPtr L)
        {
            if (UICamera.eventHandler == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UICamera.eventHandler, "UICamera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cachedCamera(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unlike the static getters just above, cachedCamera is read from an instance, so
            // argument 1 must be a UICamera. A null camera still pushes nil instead of raising an
            // error.
            if (obj.cachedCamera == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.cachedCamera, "Camera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetMouse(IntPtr L)
        {
            // Static method wrappers also take no instance; the id comes from argument 1 through
            // lua_tointeger. Argument 2, when lua_isstring accepts it (a string or a number),
            // replaces "MouseOrTouch" as the type name given to addGameObject2Lua. Example:
            // GetMouse(0) wraps the result as "MouseOrTouch", GetMouse(0, "Foo") as "Foo", and a
            // null result is nil either way.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            UICamera.MouseOrTouch r = UICamera.GetMouse(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "MouseOrTouch");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTouch(IntPtr L)
        {
            // Same id conversion and type-name override as GetMouse, calling UICamera.GetTouch
            // instead.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            UICamera.MouseOrTouch r = UICamera.GetTouch(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "MouseOrTouch");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RemoveTouch(IntPtr L)
        {
            // The id is converted as in GetTouch, and nothing is returned to Lua.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            UICamera.RemoveTouch(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IsPressed(IntPtr L)
        {
            // Argument 1 must resolve to a GameObject or null; any other object makes the hard
            // cast throw before UICamera.IsPressed runs.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            bool r = UICamera.IsPressed(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int isTouchHitUI(IntPtr L)
        {
            // The touch id goes through lua_tointeger, and the bool answer is pushed as a Lua
            // boolean.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            bool r = UICamera.isTouchHitUI(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int FindCameraForLayer(IntPtr L)
        {
            // The layer number is passed as an int. As with GetMouse, a string or number in
            // argument 2 overrides the "UICamera" type name, and a null camera comes back as nil.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            UICamera r = UICamera.FindCameraForLayer(a1);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "UICamera");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Raycast(IntPtr L)
        {
            // The Vector3 at argument 1 is read with ReadVector3FromLua, and only the bool result
            // of UICamera.Raycast reaches Lua.
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 1);
            bool r = UICamera.Raycast(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Notify(IntPtr L)
        {
            // Three arguments: a GameObject by hard cast, the notification text from lua_tostring,
            // and an object from argument 3 that is passed on without any cast, so any value
            // GetObj yields is forwarded there.
            GameObject a1 = (GameObject)Funcs.GetObj(L, 1);
            string a2 = LuaDLL.lua_tostring(L, 2);
            object a3 = Funcs.GetObj(L, 3);
            UICamera.Notify(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UICamera obj = Funcs.GetObj(L, 1) as UICamera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // __towatch is installed as a field by SetMtLink rather than listed in the method
            // table. It pushes a new table and calls LuaDump.DumpValue with the camera,
            // "UICamera", 0 and a dictionary created for this call alone, then returns one value
            // from the top.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UICamera", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Works from the shared objs dictionary rather than GetObj: an unregistered userdata
            // address reports true, and a registered one reports whether its entry, cast to
            // UICamera, equals null. An entry of another type makes the cast throw.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UICamera)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Instance accessors, static accessors and static method wrappers go into this one
            // table under their own names; each setfield pops the function just pushed, so the
            // table stays at -2 for the next pair.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_eventType); LuaDLL.lua_setfield(L, -2, "get_eventType");
            LuaDLL.lua_pushstdcallcfunction(L, set_eventType); LuaDLL.lua_setfield(L, -2, "set_eventType");
            LuaDLL.lua_pushstdcallcfunction(L, get_eventReceiverMask); LuaDLL.lua_setfield(L, -2, "get_eventReceiverMask");
            LuaDLL.lua_pushstdcallcfunction(L, set_eventReceiverMask); LuaDLL.lua_setfield(L, -2, "set_eventReceiverMask");
            LuaDLL.lua_pushstdcallcfunction(L, get_debug); LuaDLL.lua_setfield(L, -2, "get_debug");
            LuaDLL.lua_pushstdcallcfunction(L, set_debug); LuaDLL.lua_setfield(L, -2, "set_debug");
            LuaDLL.lua_pushstdcallcfunction(L, get_useMouse); LuaDLL.lua_setfield(L, -2, "get_useMouse");
            LuaDLL.lua_pushstdcallcfunction(L, set_useMouse); LuaDLL.lua_setfield(L, -2, "set_useMouse");
            LuaDLL.lua_pushstdcallcfunction(L, get_useTouch); LuaDLL.lua_setfield(L, -2, "get_useTouch");
            LuaDLL.lua_pushstdcallcfunction(L, set_useTouch); LuaDLL.lua_setfield(L, -2, "set_useTouch");
            LuaDLL.lua_pushstdcallcfunction(L, get_allowMultiTouch); LuaDLL.lua_setfield(L, -2, "get_allowMultiTouch");
            LuaDLL.lua_pushstdcallcfunction(L, set_allowMultiTouch); LuaDLL.lua_setfield(L, -2, "set_allowMultiTouch");
            LuaDLL.lua_pushstdcallcfunction(L, get_useKeyboard); LuaDLL.lua_setfield(L, -2, "get_useKeyboard");
            LuaDLL.lua_pushstdcallcfunction(L, set_useKeyboard); LuaDLL.lua_setfield(L, -2, "set_useKeyboard");
            LuaDLL.lua_pushstdcallcfunction(L, get_useController); LuaDLL.lua_setfield(L, -2, "get_useController");
            LuaDLL.lua_pushstdcallcfunction(L, set_useController); LuaDLL.lua_setfield(L, -2, "set_useController");
            LuaDLL.lua_pushstdcallcfunction(L, get_stickyTooltip); LuaDLL.lua_setfield(L, -2, "get_stickyTooltip");
            LuaDLL.lua_pushstdcallcfunction(L, set_stickyTooltip); LuaDLL.lua_setfield(L, -2, "set_stickyTooltip");
            LuaDLL.lua_pushstdcallcfunction(L, get_tooltipDelay); LuaDLL.lua_setfield(L, -2, "get_tooltipDelay");
            LuaDLL.lua_pushstdcallcfunction(L, set_tooltipDelay); LuaDLL.lua_setfield(L, -2, "set_tooltipDelay");
            LuaDLL.lua_pushstdcallcfunction(L, get_mouseDragThreshold); LuaDLL.lua_setfield(L, -2, "get_mouseDragThreshold");
            LuaDLL.lua_pushstdcallcfunction(L, set_mouseDragThreshold); LuaDLL.lua_setfield(L, -2, "set_mouseDragThreshold");
            LuaDLL.lua_pushstdcallcfunction(L, get_mouseClickThreshold); LuaDLL.lua_setfield(L, -2, "get_mouseClickThreshold");
            LuaDLL.lua_pushstdcallcfunction(L, set_mouseClickThreshold); LuaDLL.lua_setfield(L, -2, "set_mouseClickThreshold");
            LuaDLL.lua_pushstdcallcfunction(L, get_touchDragThreshold); LuaDLL.lua_setfield(L, -2, "get_touchDragThreshold");
            LuaDLL.lua_pushstdcallcfunction(L, set_touchDragThreshold); LuaDLL.lua_setfield(L, -2, "set_touchDragThreshold");
            LuaDLL.lua_pushstdcallcfunction(L, get_touchClickThreshold); LuaDLL.lua_setfield(L, -2, "get_touchClickThreshold");
            LuaDLL.lua_pushstdcallcfunction(L, set_touchClickThreshold); LuaDLL.lua_setfield(L, -2, "set_touchClickThreshold");
            LuaDLL.lua_pushstdcallcfunction(L, get_rangeDistance); LuaDLL.lua_setfield(L, -2, "get_rangeDistance");
            LuaDLL.lua_pushstdcallcfunction(L, set_rangeDistance); LuaDLL.lua_setfield(L, -2, "set_rangeDistance");
            LuaDLL.lua_pushstdcallcfunction(L, get_scrollAxisName); LuaDLL.lua_setfield(L, -2, "get_scrollAxisName");
            LuaDLL.lua_pushstdcallcfunction(L, set_scrollAxisName); LuaDLL.lua_setfield(L, -2, "set_scrollAxisName");
            LuaDLL.lua_pushstdcallcfunction(L, get_verticalAxisName); LuaDLL.lua_setfield(L, -2, "get_verticalAxisName");
            LuaDLL.lua_pushstdcallcfunction(L, set_verticalAxisName); LuaDLL.lua_setfield(L, -2, "set_verticalAxisName");
            LuaDLL.lua_pushstdcallcfunction(L, get_horizontalAxisName); LuaDLL.lua_setfield(L, -2, "get_horizontalAxisName");
            LuaDLL.lua_pushstdcallcfunction(L, set_horizontalAxisName); LuaDLL.lua_setfield(L, -2, "set_horizontalAxisName");
            LuaDLL.lua_pushstdcallcfunction(L, get_submitKey0); LuaDLL.lua_setfield(L, -2, "get_submitKey0");
            LuaDLL.lua_pushstdcallcfunction(L, set_submitKey0); LuaDLL.lua_setfield(L, -2, "set_submitKey0");
            LuaDLL.lua_pushstdcallcfunction(L, get_submitKey1); LuaDLL.lua_setfield(L, -2, "get_submitKey1");
            LuaDLL.lua_pushstdcallcfunction(L, set_submitKey1); LuaDLL.lua_setfield(L, -2, "set_submitKey1");
            LuaDLL.lua_pushstdcallcfunction(L, get_cancelKey0); LuaDLL.lua_setfield(L, -2, "get_cancelKey0");
            LuaDLL.lua_pushstdcallcfunction(L, set_cancelKey0); LuaDLL.lua_setfield(L, -2, "set_cancelKey0");
            LuaDLL.lua_pushstdcallcfunction(L, get_cancelKey1); LuaDLL.lua_setfield(L, -2, "get_cancelKey1");
            LuaDLL.lua_pushstdcallcfunction(L, set_cancelKey1); LuaDLL.lua_setfield(L, -2, "set_cancelKey1");
            // get_list and set_list act on UICamera.list, not on an instance, even though they sit
            // beside the instance accessors.
            LuaDLL.lua_pushstdcallcfunction(L, get_list); LuaDLL.lua_setfield(L, -2, "get_list");
            LuaDLL.lua_pushstdcallcfunction(L, set_list); LuaDLL.lua_setfield(L, -2, "set_list");
            LuaDLL.lua_pushstdcallcfunction(L, get_showTooltips); LuaDLL.lua_setfield(L, -2, "get_showTooltips");
            LuaDLL.lua_pushstdcallcfunction(L, set_showTooltips); LuaDLL.lua_setfield(L, -2, "set_showTooltips");
            LuaDLL.lua_pushstdcallcfunction(L, get_lastTouchPosition); LuaDLL.lua_setfield(L, -2, "get_lastTouchPosition");
            LuaDLL.lua_pushstdcallcfunction(L, set_lastTouchPosition); LuaDLL.lua_setfield(L, -2, "set_lastTouchPosition");
            LuaDLL.lua_pushstdcallcfunction(L, get_lastWorldPosition); LuaDLL.lua_setfield(L, -2, "get_lastWorldPosition");
            LuaDLL.lua_pushstdcallcfunction(L, set_lastWorldPosition); LuaDLL.lua_setfield(L, -2, "set_lastWorldPosition");
            LuaDLL.lua_pushstdcallcfunction(L, get_lastHit); LuaDLL.lua_setfield(L, -2, "get_lastHit");
            LuaDLL.lua_pushstdcallcfunction(L, set_lastHit); LuaDLL.lua_setfield(L, -2, "set_lastHit");
            LuaDLL.lua_pushstdcallcfunction(L, get_current); LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, set_current); LuaDLL.lua_setfield(L, -2, "set_current");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentCamera); LuaDLL.lua_setfield(L, -2, "get_currentCamera");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentCamera); LuaDLL.lua_setfield(L, -2, "set_currentCamera");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentScheme); LuaDLL.lua_setfield(L, -2, "get_currentScheme");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentScheme); LuaDLL.lua_setfield(L, -2, "set_currentScheme");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentTouchID); LuaDLL.lua_setfield(L, -2, "get_currentTouchID");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentTouchID); LuaDLL.lua_setfield(L, -2, "set_currentTouchID");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentKey); LuaDLL.lua_setfield(L, -2, "get_currentKey");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentKey); LuaDLL.lua_setfield(L, -2, "set_currentKey");
            LuaDLL.lua_pushstdcallcfunction(L, get_currentTouch); LuaDLL.lua_setfield(L, -2, "get_currentTouch");
            LuaDLL.lua_pushstdcallcfunction(L, set_currentTouch); LuaDLL.lua_setfield(L, -2, "set_currentTouch");
            LuaDLL.lua_pushstdcallcfunction(L, get_inputHasFocus); LuaDLL.lua_setfield(L, -2, "get_inputHasFocus");
            LuaDLL.lua_pushstdcallcfunction(L, set_inputHasFocus); LuaDLL.lua_setfield(L, -2, "set_inputHasFocus");
            LuaDLL.lua_pushstdcallcfunction(L, get_fallThrough); LuaDLL.lua_setfield(L, -2, "get_fallThrough");
            LuaDLL.lua_pushstdcallcfunction(L, set_fallThrough); LuaDLL.lua_setfield(L, -2, "set_fallThrough");
            LuaDLL.lua_pushstdcallcfunction(L, get_isDragging); LuaDLL.lua_setfield(L, -2, "get_isDragging");
            LuaDLL.lua_pushstdcallcfunction(L, set_isDragging); LuaDLL.lua_setfield(L, -2, "set_isDragging");
            LuaDLL.lua_pushstdcallcfunction(L, get_hoveredObject); LuaDLL.lua_setfield(L, -2, "get_hoveredObject");
            LuaDLL.lua_pushstdcallcfunction(L, set_hoveredObject); LuaDLL.lua_setfield(L, -2, "set_hoveredObject");
            LuaDLL.lua_pushstdcallcfunction(L, get_genericEventHandler); LuaDLL.lua_setfield(L, -2, "get_genericEventHandler");
            LuaDLL.lua_pushstdcallcfunction(L, set_genericEventHandler); LuaDLL.lua_setfield(L, -2, "set_genericEventHandler");
            // currentRay, touchCount, dragCount, mainCamera, eventHandler and cachedCamera get
            // only a get_ entry; the table has no set_ entry for any of them.
            LuaDLL.lua_pushstdcallcfunction(L, get_currentRay); LuaDLL.lua_setfield(L, -2, "get_currentRay");
            LuaDLL.lua_pushstdcallcfunction(L, get_selectedObject); LuaDLL.lua_setfield(L, -2, "get_selectedObject");
            LuaDLL.lua_pushstdcallcfunction(L, set_selectedObject); LuaDLL.lua_setfield(L, -2, "set_selectedObject");
            LuaDLL.lua_pushstdcallcfunction(L, get_touchCount); LuaDLL.lua_setfield(L, -2, "get_touchCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_dragCount); LuaDLL.lua_setfield(L, -2, "get_dragCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_mainCamera); LuaDLL.lua_setfield(L, -2, "get_mainCamera");
            LuaDLL.lua_pushstdcallcfunction(L, get_eventHandler); LuaDLL.lua_setfield(L, -2, "get_eventHandler");
            LuaDLL.lua_pushstdcallcfunction(L, get_cachedCamera); LuaDLL.lua_setfield(L, -2, "get_cachedCamera");
            // Method wrappers are stored under the same names as the UICamera methods they call.
            LuaDLL.lua_pushstdcallcfunction(L, GetMouse); LuaDLL.lua_setfield(L, -2, "GetMouse");
            LuaDLL.lua_pushstdcallcfunction(L, GetTouch); LuaDLL.lua_setfield(L, -2, "GetTouch");
            LuaDLL.lua_pushstdcallcfunction(L, RemoveTouch); LuaDLL.lua_setfield(L, -2, "RemoveTouch");
            LuaDLL.lua_pushstdcallcfunction(L, IsPressed); LuaDLL.lua_setfield(L, -2, "IsPressed");
            LuaDLL.lua_pushstdcallcfunction(L, isTouchHitUI); LuaDLL.lua_setfield(L, -2, "isTouchHitUI");
            LuaDLL.lua_pushstdcallcfunction(L, FindCameraForLayer); LuaDLL.lua_setfield(L, -2, "FindCameraForLayer");
            LuaDLL.lua_pushstdcallcfunction(L, Raycast); LuaDLL.lua_setfield(L, -2, "Raycast");
            LuaDLL.lua_pushstdcallcfunction(L, Notify); LuaDLL.lua_setfield(L, -2, "Notify");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to LuaStatic.removeGameObjectFrameCache, the same function the button
            // bindings register as unbind.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy is consumed by setglobal as mtUICamera; the original stays on the stack for
            // the proxy.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUICamera");
            // Proxy mtpUICamera is a new table whose __index is mtUICamera, so a table using it as
            // metatable resolves missing keys in mtUICamera. setglobal pops the proxy, and the
            // final pop removes the method table, returning the stack to its starting height.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUICamera");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Needs mtUICamera from Register and an existing mtpMonoBehaviour, which becomes the
            // metatable of mtUICamera, so names missing here are resolved through
            // mtpMonoBehaviour's __index.
            LuaDLL.lua_getglobal(L, "mtUICamera");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // With mtUICamera below it, this new table receives name = "UICamera", __gc =
            // LuaStatic.GameObjectGC and __towatch, and is the table later published as the global
            // UICamera.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UICamera");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack before the call: mtUICamera, the name table, an empty table, createcstable.
            // Each pushvalue(-4) lands on the next of the first three because the stack grows by
            // one per push, so createcstable is called with (mtUICamera, name table, empty table)
            // and its results are discarded.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Makes the empty table the metatable of the name table, publishes the name table as
            // UICamera, and pops mtUICamera so SetMtLink also leaves the stack balanced.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UICamera");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
