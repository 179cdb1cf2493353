/*
 * Forwards Unity's static Input API to Lua. Each callback reads its arguments from the Lua stack,
 * calls the matching Input member, pushes the result and returns the number of values pushed.
 * Because the members are static, getters take no arguments, and setters and methods read their
 * first argument at stack index 1, unlike instance bindings where index 1 holds the object. Enums
 * cross as integers, vectors go through LuaStatic's Vector2 and Vector3 helpers, and values such
 * as Touch go through addGameObject2Lua under a type name. Register builds mtInput and mtpInput;
 * SetMtLink, run after it, builds the global Input table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Input: method table mtInput (accessors get_/set_, methods, get_isnil, unbind) and the global "Input".
    /// </summary>
    public class LuaInput
    {
        /// <summary>
        /// Shared with LuaStatic.objs; here only get_isnil reads it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mousePosition(IntPtr L)
        {
            // Returns one value, the vector pushed by WriteVector3ToLua; how a vector is laid out
            // in Lua is decided by that helper.
            LuaStatic.WriteVector3ToLua(L, Input.mousePosition);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mousePosition(IntPtr L)
        {
            // The new value is read from index 1: called as Input.set_mousePosition(v) with no
            // self argument, v is at index 1, while a call that passes a self first would read
            // that self instead.
            Input.mousePosition = LuaStatic.ReadVector3FromLua(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mouseScrollDelta(IntPtr L)
        {
            // Vector2 values use the two-component helpers; mouseScrollDelta and
            // compositionCursorPos are the only members here that take this path.
            LuaStatic.WriteVector2ToLua(L, Input.mouseScrollDelta);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mouseScrollDelta(IntPtr L)
        {
            Input.mouseScrollDelta = LuaStatic.ReadVector2FromLua(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mousePresent(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Input.mousePresent);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mousePresent(IntPtr L)
        {
            // lua_toboolean is false only for nil and false, so set_mousePresent(0) stores true,
            // because 0 is truthy in Lua.
            Input.mousePresent = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_multiTouchEnabled(IntPtr L)
        {
            // Booleans are pushed with lua_pushboolean, so scripts see true or false rather than 1
            // or 0.
            LuaDLL.lua_pushboolean(L, Input.multiTouchEnabled);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_multiTouchEnabled(IntPtr L)
        {
            Input.multiTouchEnabled = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_simulateMouseWithTouches(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Input.simulateMouseWithTouches);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_simulateMouseWithTouches(IntPtr L)
        {
            Input.simulateMouseWithTouches = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_touchSupported(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Input.touchSupported);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_touchSupported(IntPtr L)
        {
            Input.touchSupported = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_acceleration(IntPtr L)
        {
            LuaStatic.WriteVector3ToLua(L, Input.acceleration);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_acceleration(IntPtr L)
        {
            Input.acceleration = LuaStatic.ReadVector3FromLua(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_compensateSensors(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Input.compensateSensors);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_compensateSensors(IntPtr L)
        {
            Input.compensateSensors = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isGyroAvailable(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Input.isGyroAvailable);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isGyroAvailable(IntPtr L)
        {
            Input.isGyroAvailable = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_deviceOrientation(IntPtr L)
        {
            // The enum leaves as its integer value, matching the numbers LuaEnum stores in the
            // DeviceOrientation table, so a script can compare it with DeviceOrientation.Portrait.
            LuaDLL.lua_pushinteger(L, (int)Input.deviceOrientation);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_deviceOrientation(IntPtr L)
        {
            // The cast accepts any integer, so a number outside the enum's members is stored as it
            // is instead of raising an error; a non-number reads as 0.
            Input.deviceOrientation = (DeviceOrientation)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_imeCompositionMode(IntPtr L)
        {
            // imeCompositionMode crosses as the integer of its member, the same number found in
            // the IMECompositionMode table from LuaEnum.
            LuaDLL.lua_pushinteger(L, (int)Input.imeCompositionMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_imeCompositionMode(IntPtr L)
        {
            Input.imeCompositionMode = (IMECompositionMode)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_imeIsSelected(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Input.imeIsSelected);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_imeIsSelected(IntPtr L)
        {
            Input.imeIsSelected = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_compositionString(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Input.compositionString);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_compositionString(IntPtr L)
        {
            // A number argument is converted to its string form by lua_tostring before it reaches
            // the property.
            Input.compositionString = LuaDLL.lua_tostring(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_compositionCursorPos(IntPtr L)
        {
            LuaStatic.WriteVector2ToLua(L, Input.compositionCursorPos);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_compositionCursorPos(IntPtr L)
        {
            Input.compositionCursorPos = LuaStatic.ReadVector2FromLua(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_inputString(IntPtr L)
        {
            LuaDLL.lua_pushstring(L, Input.inputString);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_inputString(IntPtr L)
        {
            Input.inputString = LuaDLL.lua_tostring(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_eatKeyPressOnTextFieldFocus(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Input.eatKeyPressOnTextFieldFocus);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_eatKeyPressOnTextFieldFocus(IntPtr L)
        {
            Input.eatKeyPressOnTextFieldFocus = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_touches(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            // Builds a 1-based array: n is pre-incremented, so the first Touch goes to key 1 and
            // the length equals the touch count; with no touches the empty table is returned.
            // rawseti bypasses any metamethods on the new table.
            if (Input.touches != null) { int n = 0; foreach (var e in Input.touches) { LuaStatic.addGameObject2Lua(L, e, "Touch"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_touchCount(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, Input.touchCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_gyro(IntPtr L)
        {
            // A null gyro becomes nil so scripts can test it with a plain nil check; otherwise it
            // is wrapped under the type name Gyroscope.
            if (Input.gyro == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, Input.gyro, "Gyroscope");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_compass(IntPtr L)
        {
            if (Input.compass == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, Input.compass, "Compass");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_location(IntPtr L)
        {
            // Wrapped under LocationService; nil only when Input.location returns null.
            if (Input.location == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, Input.location, "LocationService");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_accelerationEventCount(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, Input.accelerationEventCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_accelerationEvents(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            // Same 1-based array construction as get_touches, one AccelerationEvent per slot, and
            // an empty table when there are none.
            if (Input.accelerationEvents != null) { int n = 0; foreach (var e in Input.accelerationEvents) { LuaStatic.addGameObject2Lua(L, e, "AccelerationEvent"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_anyKey(IntPtr L)
        {
            // anyKey and anyKeyDown are read-only and get no set_ entry in Register.
            LuaDLL.lua_pushboolean(L, Input.anyKey);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_anyKeyDown(IntPtr L)
        {
            LuaDLL.lua_pushboolean(L, Input.anyKeyDown);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTouch(IntPtr L)
        {
            // The index is passed to Input.GetTouch as given, with no range check in this
            // callback; a non-number reads as 0.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            Touch r = Input.GetTouch(a1);
            // The result is wrapped under the type name Touch, like each element of get_touches,
            // so both paths give scripts the same kind of handle.
            LuaStatic.addGameObject2Lua(L, r, "Touch");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetAccelerationEvent(IntPtr L)
        {
            // Index from argument 1, 0 when it is not a number.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            AccelerationEvent r = Input.GetAccelerationEvent(a1);
            LuaStatic.addGameObject2Lua(L, r, "AccelerationEvent");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetKey(IntPtr L)
        {
            // Takes the integer of a KeyCode member, as stored in the KeyCode table LuaEnum
            // registers: Input.GetKey(KeyCode.Space) passes that member's number and the cast
            // restores the enum.
            KeyCode a1 = (KeyCode)LuaDLL.lua_tointeger(L, 1);
            bool r = Input.GetKey(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetKeyDown(IntPtr L)
        {
            KeyCode a1 = (KeyCode)LuaDLL.lua_tointeger(L, 1);
            bool r = Input.GetKeyDown(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetKeyUp(IntPtr L)
        {
            KeyCode a1 = (KeyCode)LuaDLL.lua_tointeger(L, 1);
            bool r = Input.GetKeyUp(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetKey_2(IntPtr L)
        {
            // The _2 variants bind the string overloads of GetKey, GetKeyDown and GetKeyUp; a Lua
            // table holds one function per key, so each overload needs its own name.
            string a1 = LuaDLL.lua_tostring(L, 1);
            bool r = Input.GetKey(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetKeyDown_2(IntPtr L)
        {
            string a1 = LuaDLL.lua_tostring(L, 1);
            bool r = Input.GetKeyDown(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetKeyUp_2(IntPtr L)
        {
            string a1 = LuaDLL.lua_tostring(L, 1);
            bool r = Input.GetKeyUp(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetMouseButton(IntPtr L)
        {
            // Mouse button index as an integer; a missing or non-numeric argument reads as 0.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            bool r = Input.GetMouseButton(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetMouseButtonDown(IntPtr L)
        {
            int a1 = LuaDLL.lua_tointeger(L, 1);
            bool r = Input.GetMouseButtonDown(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetMouseButtonUp(IntPtr L)
        {
            int a1 = LuaDLL.lua_tointeger(L, 1);
            bool r = Input.GetMouseButtonUp(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetAxis(IntPtr L)
        {
            string a1 = LuaDLL.lua_tostring(L, 1);
            float r = Input.GetAxis(a1);
            // The float result is pushed as a Lua number; GetAxis and GetAxisRaw share this shape,
            // with the axis name read from index 1.
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetAxisRaw(IntPtr L)
        {
            string a1 = LuaDLL.lua_tostring(L, 1);
            float r = Input.GetAxisRaw(a1);
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetButton(IntPtr L)
        {
            string a1 = LuaDLL.lua_tostring(L, 1);
            // Button names pass through as strings; GetButton, GetButtonDown and GetButtonUp each
            // push one boolean.
            bool r = Input.GetButton(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetButtonDown(IntPtr L)
        {
            string a1 = LuaDLL.lua_tostring(L, 1);
            bool r = Input.GetButtonDown(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetButtonUp(IntPtr L)
        {
            string a1 = LuaDLL.lua_tostring(L, 1);
            bool r = Input.GetButtonUp(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ResetInputAxes(IntPtr L)
        {
            // Takes and returns nothing; the 0 return tells Lua that no values were pushed.
            Input.ResetInputAxes();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            // Installed as __towatch on the global Input table by SetMtLink; argument 1 must
            // resolve to an Input instance, or the call errors with a nullobj call traceback.
            Input obj = Funcs.GetObj(L, 1) as Input;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Fresh on every call, so nothing recorded during one dump is seen by the next; the
            // empty table pushed next is the callback's single result.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Input", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Looks up the raw userdata address in objs: an unknown address yields true, and a
            // known one yields whether the stored value compares equal to null after the cast to
            // Input.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (Input)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Every callback above goes into one method table, and lua_setfield(L, -2, key) pops
            // each function while the table stays at -1. Read-only members such as touches,
            // touchCount, gyro, compass and location get only a get_ entry.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_mousePosition); LuaDLL.lua_setfield(L, -2, "get_mousePosition");
            LuaDLL.lua_pushstdcallcfunction(L, set_mousePosition); LuaDLL.lua_setfield(L, -2, "set_mousePosition");
            LuaDLL.lua_pushstdcallcfunction(L, get_mouseScrollDelta); LuaDLL.lua_setfield(L, -2, "get_mouseScrollDelta");
            LuaDLL.lua_pushstdcallcfunction(L, set_mouseScrollDelta); LuaDLL.lua_setfield(L, -2, "set_mouseScrollDelta");
            LuaDLL.lua_pushstdcallcfunction(L, get_mousePresent); LuaDLL.lua_setfield(L, -2, "get_mousePresent");
            LuaDLL.lua_pushstdcallcfunction(L, set_mousePresent); LuaDLL.lua_setfield(L, -2, "set_mousePresent");
            LuaDLL.lua_pushstdcallcfunction(L, get_multiTouchEnabled); LuaDLL.lua_setfield(L, -2, "get_multiTouchEnabled");
            LuaDLL.lua_pushstdcallcfunction(L, set_multiTouchEnabled); LuaDLL.lua_setfield(L, -2, "set_multiTouchEnabled");
            LuaDLL.lua_pushstdcallcfunction(L, get_simulateMouseWithTouches); LuaDLL.lua_setfield(L, -2, "get_simulateMouseWithTouches");
            LuaDLL.lua_pushstdcallcfunction(L, set_simulateMouseWithTouches); LuaDLL.lua_setfield(L, -2, "set_simulateMouseWithTouches");
            LuaDLL.lua_pushstdcallcfunction(L, get_touchSupported); LuaDLL.lua_setfield(L, -2, "get_touchSupported");
            LuaDLL.lua_pushstdcallcfunction(L, set_touchSupported); LuaDLL.lua_setfield(L, -2, "set_touchSupported");
            LuaDLL.lua_pushstdcallcfunction(L, get_acceleration); LuaDLL.lua_setfield(L, -2, "get_acceleration");
            LuaDLL.lua_pushstdcallcfunction(L, set_acceleration); LuaDLL.lua_setfield(L, -2, "set_acceleration");
            LuaDLL.lua_pushstdcallcfunction(L, get_compensateSensors); LuaDLL.lua_setfield(L, -2, "get_compensateSensors");
            LuaDLL.lua_pushstdcallcfunction(L, set_compensateSensors); LuaDLL.lua_setfield(L, -2, "set_compensateSensors");
            LuaDLL.lua_pushstdcallcfunction(L, get_isGyroAvailable); LuaDLL.lua_setfield(L, -2, "get_isGyroAvailable");
            LuaDLL.lua_pushstdcallcfunction(L, set_isGyroAvailable); LuaDLL.lua_setfield(L, -2, "set_isGyroAvailable");
            LuaDLL.lua_pushstdcallcfunction(L, get_deviceOrientation); LuaDLL.lua_setfield(L, -2, "get_deviceOrientation");
            LuaDLL.lua_pushstdcallcfunction(L, set_deviceOrientation); LuaDLL.lua_setfield(L, -2, "set_deviceOrientation");
            LuaDLL.lua_pushstdcallcfunction(L, get_imeCompositionMode); LuaDLL.lua_setfield(L, -2, "get_imeCompositionMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_imeCompositionMode); LuaDLL.lua_setfield(L, -2, "set_imeCompositionMode");
            LuaDLL.lua_pushstdcallcfunction(L, get_imeIsSelected); LuaDLL.lua_setfield(L, -2, "get_imeIsSelected");
            LuaDLL.lua_pushstdcallcfunction(L, set_imeIsSelected); LuaDLL.lua_setfield(L, -2, "set_imeIsSelected");
            LuaDLL.lua_pushstdcallcfunction(L, get_compositionString); LuaDLL.lua_setfield(L, -2, "get_compositionString");
            LuaDLL.lua_pushstdcallcfunction(L, set_compositionString); LuaDLL.lua_setfield(L, -2, "set_compositionString");
            LuaDLL.lua_pushstdcallcfunction(L, get_compositionCursorPos); LuaDLL.lua_setfield(L, -2, "get_compositionCursorPos");
            LuaDLL.lua_pushstdcallcfunction(L, set_compositionCursorPos); LuaDLL.lua_setfield(L, -2, "set_compositionCursorPos");
            LuaDLL.lua_pushstdcallcfunction(L, get_inputString); LuaDLL.lua_setfield(L, -2, "get_inputString");
            LuaDLL.lua_pushstdcallcfunction(L, set_inputString); LuaDLL.lua_setfield(L, -2, "set_inputString");
            LuaDLL.lua_pushstdcallcfunction(L, get_eatKeyPressOnTextFieldFocus); LuaDLL.lua_setfield(L, -2, "get_eatKeyPressOnTextFieldFocus");
            LuaDLL.lua_pushstdcallcfunction(L, set_eatKeyPressOnTextFieldFocus); LuaDLL.lua_setfield(L, -2, "set_eatKeyPressOnTextFieldFocus");
            LuaDLL.lua_pushstdcallcfunction(L, get_touches); LuaDLL.lua_setfield(L, -2, "get_touches");
            LuaDLL.lua_pushstdcallcfunction(L, get_touchCount); LuaDLL.lua_setfield(L, -2, "get_touchCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_gyro); LuaDLL.lua_setfield(L, -2, "get_gyro");
            LuaDLL.lua_pushstdcallcfunction(L, get_compass); LuaDLL.lua_setfield(L, -2, "get_compass");
            LuaDLL.lua_pushstdcallcfunction(L, get_location); LuaDLL.lua_setfield(L, -2, "get_location");
            LuaDLL.lua_pushstdcallcfunction(L, get_accelerationEventCount); LuaDLL.lua_setfield(L, -2, "get_accelerationEventCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_accelerationEvents); LuaDLL.lua_setfield(L, -2, "get_accelerationEvents");
            LuaDLL.lua_pushstdcallcfunction(L, get_anyKey); LuaDLL.lua_setfield(L, -2, "get_anyKey");
            LuaDLL.lua_pushstdcallcfunction(L, get_anyKeyDown); LuaDLL.lua_setfield(L, -2, "get_anyKeyDown");
            LuaDLL.lua_pushstdcallcfunction(L, GetTouch); LuaDLL.lua_setfield(L, -2, "GetTouch");
            LuaDLL.lua_pushstdcallcfunction(L, GetAccelerationEvent); LuaDLL.lua_setfield(L, -2, "GetAccelerationEvent");
            LuaDLL.lua_pushstdcallcfunction(L, GetKey); LuaDLL.lua_setfield(L, -2, "GetKey");
            LuaDLL.lua_pushstdcallcfunction(L, GetKeyDown); LuaDLL.lua_setfield(L, -2, "GetKeyDown");
            LuaDLL.lua_pushstdcallcfunction(L, GetKeyUp); LuaDLL.lua_setfield(L, -2, "GetKeyUp");
            LuaDLL.lua_pushstdcallcfunction(L, GetKey_2); LuaDLL.lua_setfield(L, -2, "GetKey_2");
            LuaDLL.lua_pushstdcallcfunction(L, GetKeyDown_2); LuaDLL.lua_setfield(L, -2, "GetKeyDown_2");
            LuaDLL.lua_pushstdcallcfunction(L, GetKeyUp_2); LuaDLL.lua_setfield(L, -2, "GetKeyUp_2");
            LuaDLL.lua_pushstdcallcfunction(L, GetMouseButton); LuaDLL.lua_setfield(L, -2, "GetMouseButton");
            LuaDLL.lua_pushstdcallcfunction(L, GetMouseButtonDown); LuaDLL.lua_setfield(L, -2, "GetMouseButtonDown");
            LuaDLL.lua_pushstdcallcfunction(L, GetMouseButtonUp); LuaDLL.lua_setfield(L, -2, "GetMouseButtonUp");
            LuaDLL.lua_pushstdcallcfunction(L, GetAxis); LuaDLL.lua_setfield(L, -2, "GetAxis");
            LuaDLL.lua_pushstdcallcfunction(L, GetAxisRaw); LuaDLL.lua_setfield(L, -2, "GetAxisRaw");
            LuaDLL.lua_pushstdcallcfunction(L, GetButton); LuaDLL.lua_setfield(L, -2, "GetButton");
            LuaDLL.lua_pushstdcallcfunction(L, GetButtonDown); LuaDLL.lua_setfield(L, -2, "GetButtonDown");
            LuaDLL.lua_pushstdcallcfunction(L, GetButtonUp); LuaDLL.lua_setfield(L, -2, "GetButtonUp");
            LuaDLL.lua_pushstdcallcfunction(L, ResetInputAxes); LuaDLL.lua_setfield(L, -2, "ResetInputAxes");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to LuaStatic.removeGameObjectFrameCache, the same entry the other
            // bindings use.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Keep a copy for the mtpInput proxy after lua_setglobal consumes one reference.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtInput");
            // mtpInput is an empty table whose __index is mtInput, so anything using it as a
            // metatable resolves keys through the method table; the pop leaves the stack as it was
            // on entry.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpInput");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Unlike the ECReturnComponent binding, mtInput gets no metatable here, so lookups
            // stop at the method table.
            LuaDLL.lua_getglobal(L, "mtInput");
            // The table that becomes the global Input, carrying name, __gc and __towatch.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Input");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            // __gc is LuaStatic.GameObjectGC, the same collector the ECReturnComponent binding
            // installs.
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // The stack is [mtInput, Input table, new table, createcstable]; each pushvalue(-4)
            // picks the next of the first three, so createcstable receives them in order and
            // returns no values.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The table createcstable filled becomes the metatable of the Input table, which
            // lua_setglobal then publishes as Input; the final pop removes mtInput.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Input");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
