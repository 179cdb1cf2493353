/*
 * Exposes UIPopupList's fonts, sprites, layout, colors, item list, onChange callbacks, selection
 * state and the static current popup to Lua as get_/set_ callbacks in the method table
 * mtUIPopupList. Each instance callback resolves the component from stack slot 1 and raises a Lua
 * error when it cannot. Getters push one value, while setters read slot 2 and push nothing. Lists
 * cross the boundary as fresh 1-based Lua arrays, colors as wrapped Color values, and padding
 * through the LuaStatic Vector2 helpers. Register must run before SetMtLink, which reads
 * mtUIPopupList back, parents it under mtpUIWidgetContainer and builds the global UIPopupList
 * table.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIPopupList: method table mtUIPopupList (accessors get_/set_, methods, get_isnil, unbind) and the global "UIPopupList".
    /// </summary>
    public class LuaUIPopupList
    {
        /// <summary>
        /// This is the same dictionary instance as LuaStatic.objs, shared with the other bindings.
        /// get_isnil looks up userdata addresses, converted to long, in it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Marks the static method as a native callback for Lua. All arguments and results travel
        /// on the stack of L.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_atlas(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            // A slot-1 value that Funcs.GetObj does not turn into a UIPopupList produces a
            // traceback and a Lua error instead of a field access.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null atlas becomes nil. Otherwise the atlas is wrapped under the fixed type name
            // "UIAtlas".
            if (obj.atlas == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.atlas, "UIAtlas");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_atlas(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null from GetObj clears the atlas, and any non-UIAtlas object throws
            // InvalidCastException at the cast.
            obj.atlas = (UIAtlas)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bitmapFont(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // bitmapFont is pushed as nil when unset and otherwise wrapped as "UIFont".
            if (obj.bitmapFont == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.bitmapFont, "UIFont");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bitmapFont(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The argument must be a UIFont or resolve to null; anything else fails the explicit
            // cast.
            obj.bitmapFont = (UIFont)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_trueTypeFont(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // trueTypeFont is wrapped under the name "Font", or pushed as nil when unset.
            if (obj.trueTypeFont == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.trueTypeFont, "Font");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_trueTypeFont(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Assigning a null clears trueTypeFont. An object of another type throws at the cast.
            obj.trueTypeFont = (Font)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fontSize(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // fontSize is an int and is pushed unchanged.
            LuaDLL.lua_pushinteger(L, obj.fontSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fontSize(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The value is taken unchecked from lua_tointeger, so 0 or a negative size is stored
            // as given.
            obj.fontSize = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fontStyle(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // FontStyle goes to Lua as its underlying int.
            LuaDLL.lua_pushinteger(L, (int)obj.fontStyle);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fontStyle(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer is cast to UnityEngine.FontStyle with no check that it matches a defined
            // member.
            obj.fontStyle = (FontStyle)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_backgroundSprite(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // backgroundSprite is a sprite name string, pushed as a Lua string.
            LuaDLL.lua_pushstring(L, obj.backgroundSprite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_backgroundSprite(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The name comes from lua_tostring, so a Lua number such as 5 is stored as the string
            // "5".
            obj.backgroundSprite = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_highlightSprite(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // highlightSprite is pushed as a string, like backgroundSprite.
            LuaDLL.lua_pushstring(L, obj.highlightSprite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_highlightSprite(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A numeric argument is converted to its string form by lua_tostring before being
            // stored.
            obj.highlightSprite = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_position(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The UIPopupList.Position enum is exposed as an int.
            LuaDLL.lua_pushinteger(L, (int)obj.position);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_position(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The raw integer becomes a UIPopupList.Position, and the cast performs no range
            // check.
            obj.position = (UIPopupList.Position)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_alignment(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // NGUIText.Alignment crosses to Lua as its int value.
            LuaDLL.lua_pushinteger(L, (int)obj.alignment);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_alignment(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Any integer is accepted and cast to NGUIText.Alignment unchecked.
            obj.alignment = (NGUIText.Alignment)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_items(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Each call builds a new Lua array, so changing it in Lua does not alter items until
            // set_items is called. A null list yields an empty table, not nil.
            LuaDLL.lua_newtable(L);
            // Strings are stored at keys 1..n in list order. For the items ["A", "B"], the table
            // is {[1]="A", [2]="B"}.
            if (obj.items != null) { int n = 0; foreach (var e in obj.items) { LuaDLL.lua_pushstring(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_items(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The list stays null unless slot 2 is a table. Passing nil therefore sets items to
            // null, whereas an empty table sets an empty list.
            List<string> v = null;
            // Reads indices 1 through lua_objlen. Each value is pushed, converted with
            // lua_tostring and popped, so the stack returns to its level after every element.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<string>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add(LuaDLL.lua_tostring(L, -1)); LuaDLL.lua_pop(L, 1); } }
            // The new list replaces the old one wholesale, and no entries are merged.
            obj.items = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_padding(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Vector2 has its own writer, LuaStatic.WriteVector2ToLua, instead of the generic
            // object wrapper.
            LuaStatic.WriteVector2ToLua(L, obj.padding);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_padding(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The padding is decoded from slot 2 by LuaStatic.ReadVector2FromLua.
            obj.padding = LuaStatic.ReadVector2FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_textColor(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // UnityEngine.Color is a struct and can never be null, so it is handed to
            // addGameObject2Lua without a null check.
            LuaStatic.addGameObject2Lua(L, obj.textColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_textColor(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A missing or nil argument resets the color to default(Color), where all four
            // channels are 0. Otherwise the object from GetObj is unboxed, and a non-Color value
            // throws InvalidCastException.
            obj.textColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_backgroundColor(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // backgroundColor is wrapped as "Color" with no null branch, because Color is a value
            // type.
            LuaStatic.addGameObject2Lua(L, obj.backgroundColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_backgroundColor(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Passing nil or nothing sets backgroundColor to (0,0,0,0). Any other value must unbox
            // as a Color.
            obj.backgroundColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_highlightColor(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // highlightColor is a struct value and is pushed as "Color" directly.
            LuaStatic.addGameObject2Lua(L, obj.highlightColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_highlightColor(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Following the other color setters, nil resets highlightColor to (0,0,0,0), and any
            // other value must be a boxed Color.
            obj.highlightColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isAnimated(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // isAnimated maps straight to a Lua boolean.
            LuaDLL.lua_pushboolean(L, obj.isAnimated);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isAnimated(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Only nil or false disable animation; a Lua 0 counts as true.
            obj.isAnimated = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isLocalized(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // isLocalized is returned as a Lua boolean.
            LuaDLL.lua_pushboolean(L, obj.isLocalized);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isLocalized(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Follows Lua truthiness, so an omitted argument sets isLocalized to false.
            obj.isLocalized = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_onChange(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new table is built per call, and a null onChange list gives an empty table.
            LuaDLL.lua_newtable(L);
            // Delegates are stored at 1..n in list order, and a null delegate leaves its slot as
            // nil. For the list [a, null, c], Lua sees t[1]=a and t[3]=c, with key 2 absent.
            if (obj.onChange != null) { int n = 0; foreach (var e in obj.onChange) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "EventDelegate"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_onChange(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            List<EventDelegate> v = null;
            // Reads a table argument's first lua_objlen entries, casting each to EventDelegate. A
            // non-table argument leaves v null, which clears onChange.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new List<EventDelegate>(); for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v.Add((EventDelegate)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.onChange = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            // Reads the static UIPopupList.current without taking an instance, and a null value
            // becomes nil.
            if (UIPopupList.current == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, UIPopupList.current, "UIPopupList");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_current(IntPtr L)
        {
            // The new static value is read from slot 1, not slot 2. An object that is not a
            // UIPopupList makes the cast throw.
            UIPopupList.current = (UIPopupList)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_ambigiousFont(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The wrapper's type name comes from the runtime type via GetType().Name. A UIFont is
            // therefore pushed as "UIFont" and a Font as "Font".
            if (obj.ambigiousFont == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.ambigiousFont, obj.ambigiousFont.GetType().Name);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_ambigiousFont(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Accepts any UnityEngine.Object, via the alias at the top of the file. A null result
            // clears the field.
            obj.ambigiousFont = (Object)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isOpen(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // isOpen is registered read-only: there is no set_isOpen.
            LuaDLL.lua_pushboolean(L, obj.isOpen);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_value(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // value is pushed as a Lua string.
            LuaDLL.lua_pushstring(L, obj.value);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_value(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The string from lua_tostring is assigned to the value property, and a number
            // argument arrives in string form.
            obj.value = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_selection(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // selection is pushed as a Lua string.
            LuaDLL.lua_pushstring(L, obj.selection);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_selection(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Assigns the string from slot 2 to selection. Any effect beyond storing it depends on
            // UIPopupList's property setter.
            obj.selection = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_selectIndex(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // selectIndex is an int and is passed to Lua as-is.
            LuaDLL.lua_pushinteger(L, obj.selectIndex);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_selectIndex(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // No bounds check is made here, so an index outside the item list is passed straight
            // to the property.
            obj.selectIndex = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIPopupList obj = Funcs.GetObj(L, 1) as UIPopupList;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Every dump gets a fresh dictionary and depth 0 above a newly pushed table. The top
            // of the stack after DumpValue is the single result.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIPopupList", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // An address missing from objs reports true. A hit is checked with UIPopupList's ==
            // against null, which for UnityEngine.Object types also reports destroyed instances as
            // null.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIPopupList)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // While this table sits at -2, each pushed function is popped into it under its key by
            // lua_setfield. Accessor keys carry the get_ or set_ prefix.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_atlas); LuaDLL.lua_setfield(L, -2, "get_atlas");
            LuaDLL.lua_pushstdcallcfunction(L, set_atlas); LuaDLL.lua_setfield(L, -2, "set_atlas");
            LuaDLL.lua_pushstdcallcfunction(L, get_bitmapFont); LuaDLL.lua_setfield(L, -2, "get_bitmapFont");
            LuaDLL.lua_pushstdcallcfunction(L, set_bitmapFont); LuaDLL.lua_setfield(L, -2, "set_bitmapFont");
            LuaDLL.lua_pushstdcallcfunction(L, get_trueTypeFont); LuaDLL.lua_setfield(L, -2, "get_trueTypeFont");
            LuaDLL.lua_pushstdcallcfunction(L, set_trueTypeFont); LuaDLL.lua_setfield(L, -2, "set_trueTypeFont");
            LuaDLL.lua_pushstdcallcfunction(L, get_fontSize); LuaDLL.lua_setfield(L, -2, "get_fontSize");
            LuaDLL.lua_pushstdcallcfunction(L, set_fontSize); LuaDLL.lua_setfield(L, -2, "set_fontSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_fontStyle); LuaDLL.lua_setfield(L, -2, "get_fontStyle");
            LuaDLL.lua_pushstdcallcfunction(L, set_fontStyle); LuaDLL.lua_setfield(L, -2, "set_fontStyle");
            LuaDLL.lua_pushstdcallcfunction(L, get_backgroundSprite); LuaDLL.lua_setfield(L, -2, "get_backgroundSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_backgroundSprite); LuaDLL.lua_setfield(L, -2, "set_backgroundSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_highlightSprite); LuaDLL.lua_setfield(L, -2, "get_highlightSprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_highlightSprite); LuaDLL.lua_setfield(L, -2, "set_highlightSprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_position); LuaDLL.lua_setfield(L, -2, "get_position");
            LuaDLL.lua_pushstdcallcfunction(L, set_position); LuaDLL.lua_setfield(L, -2, "set_position");
            LuaDLL.lua_pushstdcallcfunction(L, get_alignment); LuaDLL.lua_setfield(L, -2, "get_alignment");
            LuaDLL.lua_pushstdcallcfunction(L, set_alignment); LuaDLL.lua_setfield(L, -2, "set_alignment");
            LuaDLL.lua_pushstdcallcfunction(L, get_items); LuaDLL.lua_setfield(L, -2, "get_items");
            LuaDLL.lua_pushstdcallcfunction(L, set_items); LuaDLL.lua_setfield(L, -2, "set_items");
            LuaDLL.lua_pushstdcallcfunction(L, get_padding); LuaDLL.lua_setfield(L, -2, "get_padding");
            LuaDLL.lua_pushstdcallcfunction(L, set_padding); LuaDLL.lua_setfield(L, -2, "set_padding");
            LuaDLL.lua_pushstdcallcfunction(L, get_textColor); LuaDLL.lua_setfield(L, -2, "get_textColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_textColor); LuaDLL.lua_setfield(L, -2, "set_textColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_backgroundColor); LuaDLL.lua_setfield(L, -2, "get_backgroundColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_backgroundColor); LuaDLL.lua_setfield(L, -2, "set_backgroundColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_highlightColor); LuaDLL.lua_setfield(L, -2, "get_highlightColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_highlightColor); LuaDLL.lua_setfield(L, -2, "set_highlightColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_isAnimated); LuaDLL.lua_setfield(L, -2, "get_isAnimated");
            LuaDLL.lua_pushstdcallcfunction(L, set_isAnimated); LuaDLL.lua_setfield(L, -2, "set_isAnimated");
            LuaDLL.lua_pushstdcallcfunction(L, get_isLocalized); LuaDLL.lua_setfield(L, -2, "get_isLocalized");
            LuaDLL.lua_pushstdcallcfunction(L, set_isLocalized); LuaDLL.lua_setfield(L, -2, "set_isLocalized");
            LuaDLL.lua_pushstdcallcfunction(L, get_onChange); LuaDLL.lua_setfield(L, -2, "get_onChange");
            LuaDLL.lua_pushstdcallcfunction(L, set_onChange); LuaDLL.lua_setfield(L, -2, "set_onChange");
            LuaDLL.lua_pushstdcallcfunction(L, get_current); LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, set_current); LuaDLL.lua_setfield(L, -2, "set_current");
            LuaDLL.lua_pushstdcallcfunction(L, get_ambigiousFont); LuaDLL.lua_setfield(L, -2, "get_ambigiousFont");
            LuaDLL.lua_pushstdcallcfunction(L, set_ambigiousFont); LuaDLL.lua_setfield(L, -2, "set_ambigiousFont");
            // Only a getter is registered for isOpen, so the method table holds no set_isOpen key.
            LuaDLL.lua_pushstdcallcfunction(L, get_isOpen); LuaDLL.lua_setfield(L, -2, "get_isOpen");
            LuaDLL.lua_pushstdcallcfunction(L, get_value); LuaDLL.lua_setfield(L, -2, "get_value");
            LuaDLL.lua_pushstdcallcfunction(L, set_value); LuaDLL.lua_setfield(L, -2, "set_value");
            LuaDLL.lua_pushstdcallcfunction(L, get_selection); LuaDLL.lua_setfield(L, -2, "get_selection");
            LuaDLL.lua_pushstdcallcfunction(L, set_selection); LuaDLL.lua_setfield(L, -2, "set_selection");
            LuaDLL.lua_pushstdcallcfunction(L, get_selectIndex); LuaDLL.lua_setfield(L, -2, "get_selectIndex");
            LuaDLL.lua_pushstdcallcfunction(L, set_selectIndex); LuaDLL.lua_setfield(L, -2, "set_selectIndex");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to LuaStatic.removeGameObjectFrameCache rather than to a method of this
            // class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The method table is copied so that setglobal can consume the copy as mtUIPopupList.
            // A proxy is built with __index pointing back to it and published as mtpUIPopupList.
            // The last pop restores the entry stack height.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIPopupList");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIPopupList");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Pops mtpUIWidgetContainer into the metatable of mtUIPopupList, so names not defined
            // here resolve through that proxy. If the UIWidgetContainer binding is not registered
            // yet, getglobal pushes nil and no link is made.
            LuaDLL.lua_getglobal(L, "mtUIPopupList");
            LuaDLL.lua_getglobal(L, "mtpUIWidgetContainer");
            LuaDLL.lua_setmetatable(L, -2);
            // This hook table collects name, __gc and __towatch and is stored as the global
            // UIPopupList at the end.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIPopupList");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // The stack holds the method table, the hook table, the new table and createcstable.
            // Three pushvalue(-4) calls copy the first three in order, so createcstable receives
            // (mtUIPopupList, hook table, new table) and returns nothing.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the new table into the hook table's metatable. setglobal then stores the hook
            // table as UIPopupList, and the final pop drops mtUIPopupList.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIPopupList");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
