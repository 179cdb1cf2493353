/*
 * Lets Lua drive a text-input component. The callbacks read and write its label, type enums,
 * limits, colors, text and selection range, copy its submit and change delegate lists to and from
 * Lua arrays, and forward Submit. The static current and selection accessors take no instance;
 * every other callback resolves the input from stack slot 1. Register stores the callbacks in
 * mtUIInput and publishes the wrapper mtpUIInput. SetMtLink, run after Register for this type and
 * for MonoBehaviour, links the table to mtpMonoBehaviour and publishes the global UIInput class
 * table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIInput: method table mtUIInput (accessors get_/set_, methods, get_isnil, unbind) and the global "UIInput".
    /// </summary>
    public class LuaUIInput
    {
        /// <summary>
        /// Same dictionary as LuaStatic.objs; get_isnil resolves handles through it by userdata
        /// address.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_label(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Every instance callback rejects an unresolved slot 1 with traceback and lua_error. A
            // null label pushes nil; otherwise the label is wrapped under the type name "UILabel".
            if (obj.label == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.label, "UILabel");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_label(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // nil clears the label; a non-UILabel object makes the cast throw.
            obj.label = (UILabel)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_inputType(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Enums cross to Lua as their int value, and the matching setters cast back without a
            // range check.
            LuaDLL.lua_pushinteger(L, (int)obj.inputType);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_inputType(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A non-numeric argument becomes 0 before the cast, selecting whichever InputType
            // member has value 0.
            obj.inputType = (UIInput.InputType)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_keyboardType(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.keyboardType);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_keyboardType(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same integer-to-enum rule, applied to UIInput.KeyboardType.
            obj.keyboardType = (UIInput.KeyboardType)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hideInput(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The stored hideInput flag; compare get_inputShouldBeHidden below.
            LuaDLL.lua_pushboolean(L, obj.hideInput);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hideInput(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truth applies: only nil and false give false.
            obj.hideInput = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_validation(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.validation);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_validation(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any integer is accepted, including values outside the Validation members.
            obj.validation = (UIInput.Validation)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_characterLimit(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.characterLimit);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_characterLimit(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Non-numeric input gives 0.
            obj.characterLimit = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_savedAs(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Pushes the savedAs string as one result.
            LuaDLL.lua_pushstring(L, obj.savedAs);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_savedAs(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Takes the string in slot 2 via lua_tostring.
            obj.savedAs = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_activeTextColor(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Color is a struct, so the value read at call time is what gets wrapped under
            // "Color"; to change the input's color, pass a color to the setter.
            LuaStatic.addGameObject2Lua(L, obj.activeTextColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_activeTextColor(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A missing or nil argument sets default(Color), all four channels 0. Anything else is
            // unboxed with a direct cast, which throws unless slot 2 holds a Color.
            obj.activeTextColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_caretColor(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.caretColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_caretColor(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same nil-to-default(Color) rule as set_activeTextColor.
            obj.caretColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_selectionColor(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.selectionColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_selectionColor(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same rule: nil or absent gives all-zero channels.
            obj.selectionColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_onSubmit(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // Copies the delegate list into a new 1-based array; null entries leave gaps, and a
            // null list returns an empty table.
            if (obj.onSubmit != null) { int n = 0; foreach (var e in obj.onSubmit) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "EventDelegate"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_onSubmit(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Replaces the entire list rather than appending. A table argument yields a new list
            // of lua_objlen entries read with rawgeti (no metamethods), and each value is popped
            // after conversion to keep the stack level. Any other argument, including nil, sets
            // the list to null. Example: {d1, d2} gives n = 2, so keys 1 and 2 become [d1, d2].
            List<EventDelegate> v = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<EventDelegate>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((EventDelegate)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.onSubmit = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_onChange(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // Same array conversion as get_onSubmit, for the change list.
            if (obj.onChange != null) { int n = 0; foreach (var e in obj.onChange) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "EventDelegate"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_onChange(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            List<EventDelegate> v = null;
            // Same replacement rule as set_onSubmit: a table becomes a new list and anything else
            // sets null.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<EventDelegate>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((EventDelegate)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.onChange = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            // Static: no instance is read, so no nullobj check applies; a null UIInput.current
            // pushes nil.
            if (UIInput.current == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UIInput.current, "UIInput");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            // The value is taken from slot 1 because there is no instance argument; called with
            // method syntax, the self object would land there and become the new value.
            UIInput.current = (UIInput)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_selection(IntPtr L)
        {
            // Static like current; nil when no input is held.
            if (UIInput.selection == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UIInput.selection, "UIInput");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_selection(IntPtr L)
        {
            // Slot 1 is the new value. nil sets null; a non-UIInput object makes the cast throw.
            UIInput.selection = (UIInput)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_defaultText(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Pushes defaultText as a Lua string.
            LuaDLL.lua_pushstring(L, obj.defaultText);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_defaultText(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Sets defaultText from the string in slot 2.
            obj.defaultText = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_inputShouldBeHidden(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only: Register adds no set_inputShouldBeHidden.
            LuaDLL.lua_pushboolean(L, obj.inputShouldBeHidden);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_value(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The text is read through the value property at call time.
            LuaDLL.lua_pushstring(L, obj.value);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_value(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Assigns the property with the string from slot 2.
            obj.value = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isSelected(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // isSelected and selected are separate properties, each with its own getter and
            // setter.
            LuaDLL.lua_pushboolean(L, obj.isSelected);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isSelected(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua truth applies, so 0 counts as true.
            obj.isSelected = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_selected(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.selected);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_selected(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same truth rule for selected.
            obj.selected = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cursorPosition(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Integer positions use lua_tointeger on the way in, so a non-numeric argument gives
            // 0.
            LuaDLL.lua_pushinteger(L, obj.cursorPosition);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cursorPosition(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.cursorPosition = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_selectionStart(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.selectionStart);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_selectionStart(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Assigns the selection start; a non-numeric argument stores 0.
            obj.selectionStart = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_selectionEnd(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.selectionEnd);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_selectionEnd(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same as selectionStart, for the end index.
            obj.selectionEnd = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_caret(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only; a null caret pushes nil, otherwise it is wrapped as "UITexture".
            if (obj.caret == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.caret, "UITexture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Submit(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Forwards to Submit on the component and returns no results.
            obj.Submit();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIInput obj = Funcs.GetObj(L, 1) as UIInput;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new dictionary per call and a new result table pushed before DumpValue, which is
            // returned as the one value.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIInput", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Not found in objs pushes true. Found, the object is cast to UIInput and compared
            // with null.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIInput)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Stack stays [table] throughout: each function is pushed, then popped into the field
            // named by setfield(-2).
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_label); LuaDLL.lua_setfield(L, -2, "get_label");
            LuaDLL.lua_pushstdcallcfunction(L, set_label); LuaDLL.lua_setfield(L, -2, "set_label");
            LuaDLL.lua_pushstdcallcfunction(L, get_inputType); LuaDLL.lua_setfield(L, -2, "get_inputType");
            LuaDLL.lua_pushstdcallcfunction(L, set_inputType); LuaDLL.lua_setfield(L, -2, "set_inputType");
            LuaDLL.lua_pushstdcallcfunction(L, get_keyboardType); LuaDLL.lua_setfield(L, -2, "get_keyboardType");
            LuaDLL.lua_pushstdcallcfunction(L, set_keyboardType); LuaDLL.lua_setfield(L, -2, "set_keyboardType");
            LuaDLL.lua_pushstdcallcfunction(L, get_hideInput); LuaDLL.lua_setfield(L, -2, "get_hideInput");
            LuaDLL.lua_pushstdcallcfunction(L, set_hideInput); LuaDLL.lua_setfield(L, -2, "set_hideInput");
            LuaDLL.lua_pushstdcallcfunction(L, get_validation); LuaDLL.lua_setfield(L, -2, "get_validation");
            LuaDLL.lua_pushstdcallcfunction(L, set_validation); LuaDLL.lua_setfield(L, -2, "set_validation");
            LuaDLL.lua_pushstdcallcfunction(L, get_characterLimit); LuaDLL.lua_setfield(L, -2, "get_characterLimit");
            LuaDLL.lua_pushstdcallcfunction(L, set_characterLimit); LuaDLL.lua_setfield(L, -2, "set_characterLimit");
            LuaDLL.lua_pushstdcallcfunction(L, get_savedAs); LuaDLL.lua_setfield(L, -2, "get_savedAs");
            LuaDLL.lua_pushstdcallcfunction(L, set_savedAs); LuaDLL.lua_setfield(L, -2, "set_savedAs");
            LuaDLL.lua_pushstdcallcfunction(L, get_activeTextColor); LuaDLL.lua_setfield(L, -2, "get_activeTextColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_activeTextColor); LuaDLL.lua_setfield(L, -2, "set_activeTextColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_caretColor); LuaDLL.lua_setfield(L, -2, "get_caretColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_caretColor); LuaDLL.lua_setfield(L, -2, "set_caretColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_selectionColor); LuaDLL.lua_setfield(L, -2, "get_selectionColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_selectionColor); LuaDLL.lua_setfield(L, -2, "set_selectionColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_onSubmit); LuaDLL.lua_setfield(L, -2, "get_onSubmit");
            LuaDLL.lua_pushstdcallcfunction(L, set_onSubmit); LuaDLL.lua_setfield(L, -2, "set_onSubmit");
            LuaDLL.lua_pushstdcallcfunction(L, get_onChange); LuaDLL.lua_setfield(L, -2, "get_onChange");
            LuaDLL.lua_pushstdcallcfunction(L, set_onChange); LuaDLL.lua_setfield(L, -2, "set_onChange");
            LuaDLL.lua_pushstdcallcfunction(L, get_current); LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, set_current); LuaDLL.lua_setfield(L, -2, "set_current");
            LuaDLL.lua_pushstdcallcfunction(L, get_selection); LuaDLL.lua_setfield(L, -2, "get_selection");
            LuaDLL.lua_pushstdcallcfunction(L, set_selection); LuaDLL.lua_setfield(L, -2, "set_selection");
            LuaDLL.lua_pushstdcallcfunction(L, get_defaultText); LuaDLL.lua_setfield(L, -2, "get_defaultText");
            LuaDLL.lua_pushstdcallcfunction(L, set_defaultText); LuaDLL.lua_setfield(L, -2, "set_defaultText");
            LuaDLL.lua_pushstdcallcfunction(L, get_inputShouldBeHidden); LuaDLL.lua_setfield(L, -2, "get_inputShouldBeHidden");
            LuaDLL.lua_pushstdcallcfunction(L, get_value); LuaDLL.lua_setfield(L, -2, "get_value");
            LuaDLL.lua_pushstdcallcfunction(L, set_value); LuaDLL.lua_setfield(L, -2, "set_value");
            LuaDLL.lua_pushstdcallcfunction(L, get_isSelected); LuaDLL.lua_setfield(L, -2, "get_isSelected");
            LuaDLL.lua_pushstdcallcfunction(L, set_isSelected); LuaDLL.lua_setfield(L, -2, "set_isSelected");
            LuaDLL.lua_pushstdcallcfunction(L, get_selected); LuaDLL.lua_setfield(L, -2, "get_selected");
            LuaDLL.lua_pushstdcallcfunction(L, set_selected); LuaDLL.lua_setfield(L, -2, "set_selected");
            LuaDLL.lua_pushstdcallcfunction(L, get_cursorPosition); LuaDLL.lua_setfield(L, -2, "get_cursorPosition");
            LuaDLL.lua_pushstdcallcfunction(L, set_cursorPosition); LuaDLL.lua_setfield(L, -2, "set_cursorPosition");
            LuaDLL.lua_pushstdcallcfunction(L, get_selectionStart); LuaDLL.lua_setfield(L, -2, "get_selectionStart");
            LuaDLL.lua_pushstdcallcfunction(L, set_selectionStart); LuaDLL.lua_setfield(L, -2, "set_selectionStart");
            LuaDLL.lua_pushstdcallcfunction(L, get_selectionEnd); LuaDLL.lua_setfield(L, -2, "get_selectionEnd");
            LuaDLL.lua_pushstdcallcfunction(L, set_selectionEnd); LuaDLL.lua_setfield(L, -2, "set_selectionEnd");
            LuaDLL.lua_pushstdcallcfunction(L, get_caret); LuaDLL.lua_setfield(L, -2, "get_caret");
            LuaDLL.lua_pushstdcallcfunction(L, Submit); LuaDLL.lua_setfield(L, -2, "Submit");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind points at the shared LuaStatic.removeGameObjectFrameCache.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Publishes mtUIInput, then builds the wrapper with __index = mt as mtpUIInput. The
            // final pop leaves the stack as on entry.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIInput");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIInput");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // mtpMonoBehaviour becomes the metatable of mtUIInput, so names not bound here fall
            // through to the MonoBehaviour methods.
            LuaDLL.lua_getglobal(L, "mtUIInput");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // The class table gets its name, the shared GameObjectGC as __gc, and this binding's
            // __towatch.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIInput");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // The three pushvalue(-4) copies hand mt, cls and the new empty table to
            // createcstable; pcall asks for no results.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The third table becomes cls's metatable, cls is published as the global UIInput, and
            // mt is popped, restoring the stack.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIInput");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
