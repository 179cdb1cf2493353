/*
 * Exposes a UILabel component to Lua through static callbacks that the native Lua runtime calls
 * with a state pointer. Each callback takes the label from stack slot 1 through Funcs.GetObj and
 * raises a Lua error with a traceback when that yields null. Otherwise a getter pushes one
 * property value and returns 1, a setter converts slot 2 into the property and returns 0, and a
 * method wrapper calls the label and returns 0. Register gathers every callback into a method
 * table, published as the global mtUILabel, plus a proxy mtpUILabel whose __index points at it.
 * SetMtLink must run afterwards, once mtpUIWidget exists, to chain lookups to the UIWidget binding
 * and to build the global UILabel table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UILabel: method table mtUILabel (accessors get_/set_, methods, get_isnil, unbind) and the global "UILabel".
    /// </summary>
    public class LuaUILabel
    {
        /// <summary>
        /// Holds the same dictionary instance as LuaStatic.objs, because Dictionary is a reference
        /// type, so entries LuaStatic adds are visible here. Keys are userdata addresses converted
        /// to Int64, which is how get_isnil looks a label up.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// MonoPInvokeCallback lets native code call this static method through a delegate on
        /// ahead-of-time platforms such as IL2CPP. Every Lua-facing callback in this class carries
        /// it, while Register and SetMtLink, which are called from C#, do not.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_keepCrispWhenShrunk(IntPtr L)
        {
            // The as-cast gives null for an argument that is not a UILabel. Because the variable
            // is typed UILabel, the null test uses Unity's overloaded equality, so a label whose
            // component has been destroyed also counts as null.
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            // For a missing or dead target, a traceback tagged "nullobj call" is built and
            // lua_error raises it in Lua. This same guard opens every getter, setter and method
            // wrapper below, so any of them called on a destroyed label fails in the same way.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Enums cross as their underlying integer, so Lua code compares and stores plain
            // numbers rather than member names.
            LuaDLL.lua_pushinteger(L, (int)obj.keepCrispWhenShrunk);
            // Getters report one result to Lua, the value just pushed on top of the stack.
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_keepCrispWhenShrunk(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer in slot 2 is cast straight to UILabel.Crispness, so any integer is
            // accepted, including one with no named member. A non-number reads as 0 under
            // lua_tointeger, which gives enum value 0.
            obj.keepCrispWhenShrunk = (UILabel.Crispness)LuaDLL.lua_tointeger(L, 2);
            // Setters return 0 because nothing is pushed back, so a Lua assignment produces no
            // values.
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_typewriterMode(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Booleans map directly between C# bool and Lua boolean.
            LuaDLL.lua_pushboolean(L, obj.typewriterMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_typewriterMode(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean follows Lua truthiness: only nil and false give false. So the number 0
            // in slot 2 switches the mode on, and an absent argument switches it off.
            obj.typewriterMode = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_typewriterActive(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.typewriterActive);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_typewriterActive(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // As with typewriterMode, any value other than nil or false sets the flag, and calling
            // the setter without a second argument clears it.
            obj.typewriterActive = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_typewriterSpeed(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The float widens to a Lua number, a double, without loss.
            LuaDLL.lua_pushnumber(L, obj.typewriterSpeed);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_typewriterSpeed(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The double from Lua is narrowed to float, so 0.1 is stored as about 0.100000001. A
            // value in slot 2 that is not a number reads as 0.
            obj.typewriterSpeed = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isAnchoredHorizontally(IntPtr L)
        {
            // Read-only: Register installs only this getter for isAnchoredHorizontally and no set_
            // entry.
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isAnchoredHorizontally);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isAnchoredVertically(IntPtr L)
        {
            // Read-only like the horizontal flag; no setter is registered.
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isAnchoredVertically);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_material(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Reference getters push nil when the material is null, including a destroyed one
            // under Unity's equality. Otherwise the object goes to addGameObject2Lua together with
            // the type name "Material".
            if (obj.material == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.material, "Material");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_material(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 must hold a Material, because the explicit cast throws InvalidCastException
            // for an object of any other type.
            obj.material = (Material)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_font(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Both font and bitmapFont are handed over with the name "UIFont", so Lua receives the
            // same kind of wrapper from either getter.
            if (obj.font == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.font, "UIFont");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_font(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 must hold a UIFont; any other type makes the explicit cast throw.
            obj.font = (UIFont)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bitmapFont(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same path as get_font: nil for a null font, otherwise a "UIFont" wrapper.
            if (obj.bitmapFont == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.bitmapFont, "UIFont");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bitmapFont(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same cast rule as set_font: slot 2 must be a UIFont.
            obj.bitmapFont = (UIFont)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_trueTypeFont(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // trueTypeFont is handed over with the name "Font", which keeps it apart from the
            // "UIFont" wrappers of the two getters above.
            if (obj.trueTypeFont == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.trueTypeFont, "Font");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_trueTypeFont(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 must be a Unity Font for the cast to succeed.
            obj.trueTypeFont = (Font)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ambigiousFont(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unlike the other reference getters, the type name comes from the runtime type of the
            // stored object. A Font is passed as "Font" and a UIFont as "UIFont", so this one
            // getter serves either kind.
            if (obj.ambigiousFont == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.ambigiousFont, obj.ambigiousFont.GetType().Name);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ambigiousFont(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The cast is to UnityEngine.Object, the alias set up in the usings, so both Font and
            // UIFont values pass it.
            obj.ambigiousFont = (Object)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_text(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua receives its own copy of the label's text string.
            LuaDLL.lua_pushstring(L, obj.text);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_text(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Following the Lua C API, lua_tostring also converts a number in slot 2 to text, so
            // passing 42 sets the text "42".
            obj.text = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_textColor(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Color is a struct, so the property returns a copy that is boxed for Lua. Editing
            // that Lua-side color leaves the label unchanged until the new value is written back
            // through set_textColor.
            LuaStatic.addGameObject2Lua(L, obj.textColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_textColor(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // nil or an absent argument sets default(Color), with all four channels 0, which is
            // transparent black. Any other value must unbox to Color, or the cast throws.
            obj.textColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_defaultFontSize(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only: no set_defaultFontSize is registered.
            LuaDLL.lua_pushinteger(L, obj.defaultFontSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fontSize(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Font size travels as a plain Lua integer.
            LuaDLL.lua_pushinteger(L, obj.fontSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fontSize(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tointeger yields 0 when slot 2 is not a number, so calling without a size writes
            // 0.
            obj.fontSize = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fontStyle(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // FontStyle is Unity's enum, and its underlying integer is what Lua receives.
            LuaDLL.lua_pushinteger(L, (int)obj.fontStyle);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fontStyle(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua must pass FontStyle's integer values; any integer is cast without a check.
            obj.fontStyle = (FontStyle)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_alignment(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // NGUIText.Alignment is exposed as its integer value.
            LuaDLL.lua_pushinteger(L, (int)obj.alignment);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_alignment(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer in slot 2 becomes an NGUIText.Alignment as it stands.
            obj.alignment = (NGUIText.Alignment)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_applyGradient(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Gradient switch exposed as a Lua boolean.
            LuaDLL.lua_pushboolean(L, obj.applyGradient);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_applyGradient(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Truthiness rule as in the other boolean setters: only nil, false or an absent
            // argument turns the gradient off.
            obj.applyGradient = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_gradientTop(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The top gradient color follows the same boxing path as get_textColor, so Lua holds a
            // copy.
            LuaStatic.addGameObject2Lua(L, obj.gradientTop, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_gradientTop(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // nil resets the top color to transparent black; anything else must unbox to Color.
            obj.gradientTop = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_gradientBottom(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same boxed-copy behaviour as gradientTop.
            LuaStatic.addGameObject2Lua(L, obj.gradientBottom, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_gradientBottom(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same nil-to-default rule as set_gradientTop.
            obj.gradientBottom = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_spacingX(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Spacing values cross as integers, with no fractional part on either side.
            LuaDLL.lua_pushinteger(L, obj.spacingX);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_spacingX(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Horizontal spacing is written from the integer in slot 2, or 0 when that is not a
            // number.
            obj.spacingX = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_spacingY(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.spacingY);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_spacingY(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Vertical spacing follows the same integer rule as spacingX.
            obj.spacingY = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_supportEncoding(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Exposed as a Lua boolean.
            LuaDLL.lua_pushboolean(L, obj.supportEncoding);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_supportEncoding(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any truthy value in slot 2 enables it.
            obj.supportEncoding = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_symbolStyle(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // NGUIText.SymbolStyle goes out as its integer value.
            LuaDLL.lua_pushinteger(L, (int)obj.symbolStyle);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_symbolStyle(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Integer cast to NGUIText.SymbolStyle without a range check.
            obj.symbolStyle = (NGUIText.SymbolStyle)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_overflowMethod(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // UILabel.Overflow goes out as its integer value.
            LuaDLL.lua_pushinteger(L, (int)obj.overflowMethod);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_overflowMethod(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua must pass one of UILabel.Overflow's integer values; any integer passes the cast.
            obj.overflowMethod = (UILabel.Overflow)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_lineWidth(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Line width is exchanged as an integer.
            LuaDLL.lua_pushinteger(L, obj.lineWidth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_lineWidth(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A value in slot 2 that is not a number writes 0.
            obj.lineWidth = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_lineHeight(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Line height is exchanged as an integer.
            LuaDLL.lua_pushinteger(L, obj.lineHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_lineHeight(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same integer conversion as set_lineWidth.
            obj.lineHeight = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_multiLine(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.multiLine);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_multiLine(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // multiLine takes Lua truthiness; nil, false or an absent argument clears it.
            obj.multiLine = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localCorners(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh table is built on every call, so two reads return distinct Lua tables that
            // hold copies of the corners at the time of the call.
            LuaDLL.lua_newtable(L);
            // WriteVector3ToLua pushes one corner and rawseti pops it into the table, which
            // therefore stays at -2. Because of the pre-increment, keys run from 1, so four
            // corners land at keys 1 to 4. A null array leaves an empty table rather than nil.
            if (obj.localCorners != null) { int n = 0; foreach (var e in obj.localCorners) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_worldCorners(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // Same layout as get_localCorners, but with world-space corners. Neither corner list
            // has a setter.
            if (obj.worldCorners != null) { int n = 0; foreach (var e in obj.worldCorners) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_drawingDimensions(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Vector4 is written through LuaStatic's vector writer, not wrapped as an object
            // the way Color is.
            LuaStatic.WriteVector4ToLua(L, obj.drawingDimensions);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_maxLineCount(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Maximum line count travels as an integer.
            LuaDLL.lua_pushinteger(L, obj.maxLineCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_maxLineCount(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A value in slot 2 that is not a number writes 0.
            obj.maxLineCount = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_effectStyle(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // UILabel.Effect goes out as its integer value.
            LuaDLL.lua_pushinteger(L, (int)obj.effectStyle);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_effectStyle(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer in slot 2 is cast to UILabel.Effect as it stands.
            obj.effectStyle = (UILabel.Effect)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_effectColor(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The effect color is a boxed copy, as in get_textColor.
            LuaStatic.addGameObject2Lua(L, obj.effectColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_effectColor(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // nil gives transparent black; otherwise slot 2 must unbox to Color.
            obj.effectColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_effectDistance(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Vector2 values use the LuaStatic writer and reader pair rather than object wrapping,
            // unlike Color.
            LuaStatic.WriteVector2ToLua(L, obj.effectDistance);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_effectDistance(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is decoded by ReadVector2FromLua, the reader paired with the writer used in
            // get_effectDistance.
            obj.effectDistance = LuaStatic.ReadVector2FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_shrinkToFit(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Exposed as a Lua boolean.
            LuaDLL.lua_pushboolean(L, obj.shrinkToFit);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_shrinkToFit(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Truthiness rule as in the other boolean setters.
            obj.shrinkToFit = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_processedText(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only: the processed text has a getter only, and Lua gets its own copy of the
            // string.
            LuaDLL.lua_pushstring(L, obj.processedText);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_printedSize(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only Vector2, written through the vector writer.
            LuaStatic.WriteVector2ToLua(L, obj.printedSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localSize(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only Vector2, like printedSize.
            LuaStatic.WriteVector2ToLua(L, obj.localSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MarkAsChanged(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Method wrappers take only the label in slot 1, ignore any further arguments and
            // return no values to Lua.
            obj.MarkAsChanged();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ProcessText(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Runs the label's text processing directly from Lua.
            obj.ProcessText();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UpdateNGUIText(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Calls the label's UpdateNGUIText; nothing is returned to Lua.
            obj.UpdateNGUIText();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MakePixelPerfect(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Calls MakePixelPerfect on the label.
            obj.MakePixelPerfect();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AssumeNaturalSize(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Calls AssumeNaturalSize on the label.
            obj.AssumeNaturalSize();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UILabel obj = Funcs.GetObj(L, 1) as UILabel;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new dictionary is made for each call and passed to DumpValue, so nothing recorded
            // during one dump carries over to the next.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // An empty table is pushed before dumping; the single value returned is whatever is on
            // top of the stack once DumpValue finishes.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UILabel", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // lua_touserdata gives the block address and ToInt64 turns it into the dictionary key.
            // The stored entry is cast to UILabel before the test.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UILabel)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Stack balance: the method table is pushed, copied for setglobal, joined by the proxy,
        /// then popped, so the stack ends as it began. SetMtLink depends on both globals this
        /// method leaves behind.
        /// </summary>
        public static void Register(IntPtr L)
        {
            // The method table is created first. Each pushstdcallcfunction and setfield pair below
            // stores one callback under its Lua name and leaves the table back at -1.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_keepCrispWhenShrunk); LuaDLL.lua_setfield(L, -2, "get_keepCrispWhenShrunk");
            LuaDLL.lua_pushstdcallcfunction(L, set_keepCrispWhenShrunk); LuaDLL.lua_setfield(L, -2, "set_keepCrispWhenShrunk");
            LuaDLL.lua_pushstdcallcfunction(L, get_typewriterMode); LuaDLL.lua_setfield(L, -2, "get_typewriterMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_typewriterMode); LuaDLL.lua_setfield(L, -2, "set_typewriterMode");
            LuaDLL.lua_pushstdcallcfunction(L, get_typewriterActive); LuaDLL.lua_setfield(L, -2, "get_typewriterActive");
            LuaDLL.lua_pushstdcallcfunction(L, set_typewriterActive); LuaDLL.lua_setfield(L, -2, "set_typewriterActive");
            LuaDLL.lua_pushstdcallcfunction(L, get_typewriterSpeed); LuaDLL.lua_setfield(L, -2, "get_typewriterSpeed");
            LuaDLL.lua_pushstdcallcfunction(L, set_typewriterSpeed); LuaDLL.lua_setfield(L, -2, "set_typewriterSpeed");
            LuaDLL.lua_pushstdcallcfunction(L, get_isAnchoredHorizontally); LuaDLL.lua_setfield(L, -2, "get_isAnchoredHorizontally");
            LuaDLL.lua_pushstdcallcfunction(L, get_isAnchoredVertically); LuaDLL.lua_setfield(L, -2, "get_isAnchoredVertically");
            LuaDLL.lua_pushstdcallcfunction(L, get_material); LuaDLL.lua_setfield(L, -2, "get_material");
            LuaDLL.lua_pushstdcallcfunction(L, set_material); LuaDLL.lua_setfield(L, -2, "set_material");
            LuaDLL.lua_pushstdcallcfunction(L, get_font); LuaDLL.lua_setfield(L, -2, "get_font");
            LuaDLL.lua_pushstdcallcfunction(L, set_font); LuaDLL.lua_setfield(L, -2, "set_font");
            LuaDLL.lua_pushstdcallcfunction(L, get_bitmapFont); LuaDLL.lua_setfield(L, -2, "get_bitmapFont");
            LuaDLL.lua_pushstdcallcfunction(L, set_bitmapFont); LuaDLL.lua_setfield(L, -2, "set_bitmapFont");
            LuaDLL.lua_pushstdcallcfunction(L, get_trueTypeFont); LuaDLL.lua_setfield(L, -2, "get_trueTypeFont");
            LuaDLL.lua_pushstdcallcfunction(L, set_trueTypeFont); LuaDLL.lua_setfield(L, -2, "set_trueTypeFont");
            LuaDLL.lua_pushstdcallcfunction(L, get_ambigiousFont); LuaDLL.lua_setfield(L, -2, "get_ambigiousFont");
            LuaDLL.lua_pushstdcallcfunction(L, set_ambigiousFont); LuaDLL.lua_setfield(L, -2, "set_ambigiousFont");
            LuaDLL.lua_pushstdcallcfunction(L, get_text); LuaDLL.lua_setfield(L, -2, "get_text");
            LuaDLL.lua_pushstdcallcfunction(L, set_text); LuaDLL.lua_setfield(L, -2, "set_text");
            LuaDLL.lua_pushstdcallcfunction(L, get_textColor); LuaDLL.lua_setfield(L, -2, "get_textColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_textColor); LuaDLL.lua_setfield(L, -2, "set_textColor");
            // Read-only properties such as defaultFontSize get only a get_ entry here, so no set_
            // name exists for them.
            LuaDLL.lua_pushstdcallcfunction(L, get_defaultFontSize); LuaDLL.lua_setfield(L, -2, "get_defaultFontSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_fontSize); LuaDLL.lua_setfield(L, -2, "get_fontSize");
            LuaDLL.lua_pushstdcallcfunction(L, set_fontSize); LuaDLL.lua_setfield(L, -2, "set_fontSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_fontStyle); LuaDLL.lua_setfield(L, -2, "get_fontStyle");
            LuaDLL.lua_pushstdcallcfunction(L, set_fontStyle); LuaDLL.lua_setfield(L, -2, "set_fontStyle");
            LuaDLL.lua_pushstdcallcfunction(L, get_alignment); LuaDLL.lua_setfield(L, -2, "get_alignment");
            LuaDLL.lua_pushstdcallcfunction(L, set_alignment); LuaDLL.lua_setfield(L, -2, "set_alignment");
            LuaDLL.lua_pushstdcallcfunction(L, get_applyGradient); LuaDLL.lua_setfield(L, -2, "get_applyGradient");
            LuaDLL.lua_pushstdcallcfunction(L, set_applyGradient); LuaDLL.lua_setfield(L, -2, "set_applyGradient");
            LuaDLL.lua_pushstdcallcfunction(L, get_gradientTop); LuaDLL.lua_setfield(L, -2, "get_gradientTop");
            LuaDLL.lua_pushstdcallcfunction(L, set_gradientTop); LuaDLL.lua_setfield(L, -2, "set_gradientTop");
            LuaDLL.lua_pushstdcallcfunction(L, get_gradientBottom); LuaDLL.lua_setfield(L, -2, "get_gradientBottom");
            LuaDLL.lua_pushstdcallcfunction(L, set_gradientBottom); LuaDLL.lua_setfield(L, -2, "set_gradientBottom");
            LuaDLL.lua_pushstdcallcfunction(L, get_spacingX); LuaDLL.lua_setfield(L, -2, "get_spacingX");
            LuaDLL.lua_pushstdcallcfunction(L, set_spacingX); LuaDLL.lua_setfield(L, -2, "set_spacingX");
            LuaDLL.lua_pushstdcallcfunction(L, get_spacingY); LuaDLL.lua_setfield(L, -2, "get_spacingY");
            LuaDLL.lua_pushstdcallcfunction(L, set_spacingY); LuaDLL.lua_setfield(L, -2, "set_spacingY");
            LuaDLL.lua_pushstdcallcfunction(L, get_supportEncoding); LuaDLL.lua_setfield(L, -2, "get_supportEncoding");
            LuaDLL.lua_pushstdcallcfunction(L, set_supportEncoding); LuaDLL.lua_setfield(L, -2, "set_supportEncoding");
            LuaDLL.lua_pushstdcallcfunction(L, get_symbolStyle); LuaDLL.lua_setfield(L, -2, "get_symbolStyle");
            LuaDLL.lua_pushstdcallcfunction(L, set_symbolStyle); LuaDLL.lua_setfield(L, -2, "set_symbolStyle");
            LuaDLL.lua_pushstdcallcfunction(L, get_overflowMethod); LuaDLL.lua_setfield(L, -2, "get_overflowMethod");
            LuaDLL.lua_pushstdcallcfunction(L, set_overflowMethod); LuaDLL.lua_setfield(L, -2, "set_overflowMethod");
            LuaDLL.lua_pushstdcallcfunction(L, get_lineWidth); LuaDLL.lua_setfield(L, -2, "get_lineWidth");
            LuaDLL.lua_pushstdcallcfunction(L, set_lineWidth); LuaDLL.lua_setfield(L, -2, "set_lineWidth");
            LuaDLL.lua_pushstdcallcfunction(L, get_lineHeight); LuaDLL.lua_setfield(L, -2, "get_lineHeight");
            LuaDLL.lua_pushstdcallcfunction(L, set_lineHeight); LuaDLL.lua_setfield(L, -2, "set_lineHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_multiLine); LuaDLL.lua_setfield(L, -2, "get_multiLine");
            LuaDLL.lua_pushstdcallcfunction(L, set_multiLine); LuaDLL.lua_setfield(L, -2, "set_multiLine");
            LuaDLL.lua_pushstdcallcfunction(L, get_localCorners); LuaDLL.lua_setfield(L, -2, "get_localCorners");
            LuaDLL.lua_pushstdcallcfunction(L, get_worldCorners); LuaDLL.lua_setfield(L, -2, "get_worldCorners");
            LuaDLL.lua_pushstdcallcfunction(L, get_drawingDimensions); LuaDLL.lua_setfield(L, -2, "get_drawingDimensions");
            LuaDLL.lua_pushstdcallcfunction(L, get_maxLineCount); LuaDLL.lua_setfield(L, -2, "get_maxLineCount");
            LuaDLL.lua_pushstdcallcfunction(L, set_maxLineCount); LuaDLL.lua_setfield(L, -2, "set_maxLineCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_effectStyle); LuaDLL.lua_setfield(L, -2, "get_effectStyle");
            LuaDLL.lua_pushstdcallcfunction(L, set_effectStyle); LuaDLL.lua_setfield(L, -2, "set_effectStyle");
            LuaDLL.lua_pushstdcallcfunction(L, get_effectColor); LuaDLL.lua_setfield(L, -2, "get_effectColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_effectColor); LuaDLL.lua_setfield(L, -2, "set_effectColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_effectDistance); LuaDLL.lua_setfield(L, -2, "get_effectDistance");
            LuaDLL.lua_pushstdcallcfunction(L, set_effectDistance); LuaDLL.lua_setfield(L, -2, "set_effectDistance");
            LuaDLL.lua_pushstdcallcfunction(L, get_shrinkToFit); LuaDLL.lua_setfield(L, -2, "get_shrinkToFit");
            LuaDLL.lua_pushstdcallcfunction(L, set_shrinkToFit); LuaDLL.lua_setfield(L, -2, "set_shrinkToFit");
            LuaDLL.lua_pushstdcallcfunction(L, get_processedText); LuaDLL.lua_setfield(L, -2, "get_processedText");
            LuaDLL.lua_pushstdcallcfunction(L, get_printedSize); LuaDLL.lua_setfield(L, -2, "get_printedSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_localSize); LuaDLL.lua_setfield(L, -2, "get_localSize");
            // The method wrappers sit under their C# names, without a get_ or set_ prefix.
            LuaDLL.lua_pushstdcallcfunction(L, MarkAsChanged); LuaDLL.lua_setfield(L, -2, "MarkAsChanged");
            LuaDLL.lua_pushstdcallcfunction(L, ProcessText); LuaDLL.lua_setfield(L, -2, "ProcessText");
            LuaDLL.lua_pushstdcallcfunction(L, UpdateNGUIText); LuaDLL.lua_setfield(L, -2, "UpdateNGUIText");
            LuaDLL.lua_pushstdcallcfunction(L, MakePixelPerfect); LuaDLL.lua_setfield(L, -2, "MakePixelPerfect");
            LuaDLL.lua_pushstdcallcfunction(L, AssumeNaturalSize); LuaDLL.lua_setfield(L, -2, "AssumeNaturalSize");
            // get_isnil shares the method table with the accessors, even though it answers for a
            // missing label instead of raising an error.
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // The unbind entry is served by LuaStatic.removeGameObjectFrameCache rather than by a
            // method of this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // A copy is pushed so one reference to the method table survives the setglobal that
            // pops the other.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUILabel");
            // The stack now holds the method table and the new proxy. pushvalue(-2) copies the
            // method table so setfield can store it as the proxy's __index.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            // The proxy is published as mtpUILabel, and lookups through it reach mtUILabel via
            // __index. SetMtLink reads the UIWidget binding's proxy under the same naming pattern.
            LuaDLL.lua_setglobal(L, "mtpUILabel");
            // Pops the remaining copy of the method table.
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Must run after this class's Register and after the UIWidget binding has published
        /// mtpUIWidget, because both are read back here as globals. The stack ends as it began.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUILabel");
            LuaDLL.lua_getglobal(L, "mtpUIWidget");
            // Pops mtpUIWidget and makes it the metatable of mtUILabel. A name missing from
            // mtUILabel then falls through the proxy's __index to the UIWidget members.
            LuaDLL.lua_setmetatable(L, -2);
            // The stack now holds the method table and a new named table, which receives the name,
            // __gc and __towatch fields.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UILabel");
            LuaDLL.lua_setfield(L, -2, "name");
            // LuaStatic.GameObjectGC is stored under __gc.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // A further empty table is pushed; it becomes the named table's metatable below.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue(-4) reaches one slot deeper, because the stack grows by one with each
            // push. So createcstable receives the method table, the named table and the empty
            // table, in that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Three arguments in, zero results kept, run in protected mode.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the third table and installs it as the metatable of the named table.
            LuaDLL.lua_setmetatable(L, -2);
            // The named table becomes the global UILabel and is popped.
            LuaDLL.lua_setglobal(L, "UILabel");
            // Drops the method table, leaving the stack as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
