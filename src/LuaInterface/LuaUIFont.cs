/*
 * Exposes a UIFont to Lua through static callbacks that each take the font from stack slot 1, then
 * read or write one property or call one method on it, returning the count of values pushed. Value
 * types cross as Lua primitives: integers, booleans, strings, and an integer for the FontStyle
 * enum. Rect goes through LuaStatic's rect helpers, and Unity objects are wrapped by
 * LuaStatic.addGameObject2Lua under a type-name string. Register gathers the callbacks into the
 * global method table mtUIFont and an __index wrapper, mtpUIFont; SetMtLink then chains mtUIFont
 * to mtpMonoBehaviour and builds the global UIFont. Apart from get_isnil, CheckIfRelated is the
 * only callback without the slot 1 null check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIFont: method table mtUIFont (accessors get_/set_, methods, get_isnil, unbind) and the global "UIFont".
    /// </summary>
    public class LuaUIFont
    {
        /// <summary>
        /// This holds a reference to LuaStatic.objs itself, so entries added or removed through
        /// LuaStatic are what get_isnil sees here.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bmFont(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            // Any non-UIFont in slot 1, nil included, ends in a Lua error labelled nullobj call;
            // the return after lua_error is not reached when the error is raised.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.bmFont == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.bmFont, "BMFont");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_bmFont(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is cast directly, so any object other than a BMFont or null throws
            // InvalidCastException instead of reaching Lua as an error.
            obj.bmFont = (BMFont)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_texWidth(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.texWidth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_texWidth(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Per the Lua API, lua_tointeger yields 0 for a value that is neither a number nor a
            // numeric string, so a bad argument stores a width of 0 rather than raising.
            obj.texWidth = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_texHeight(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.texHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_texHeight(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.texHeight = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hasSymbols(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Only a getter is registered for hasSymbols, as for symbols,
            // premultipliedAlphaShader, packedFontShader, texture, isValid, sprite and isDynamic,
            // so Register binds no setter for these from Lua.
            LuaDLL.lua_pushboolean(L, obj.hasSymbols);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_symbols(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new table is pushed even when symbols is null, so Lua always receives a table,
            // possibly empty, never nil.
            LuaDLL.lua_newtable(L);
            // Elements fill a 1-based array in enumeration order, and a null element is stored
            // with rawseti as nil while n still advances. For example, [a, null, b] gives t[1]=a
            // and t[3]=b with no t[2], so the length operator may report 1 or 3.
            if (obj.symbols != null) { int n = 0; foreach (var e in obj.symbols) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "BMSymbol"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_atlas(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.atlas == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.atlas, "UIAtlas");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_atlas(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.atlas = (UIAtlas)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_material(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.material == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.material, "Material");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_material(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.material = (Material)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_premultipliedAlphaShader(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.premultipliedAlphaShader);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_packedFontShader(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.packedFontShader);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_texture(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The texture is wrapped with the type name Texture2D, and a null texture comes back
            // as nil.
            if (obj.texture == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.texture, "Texture2D");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_uvRect(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // set_uvRect reads slot 2 back through LuaStatic.ReadRectFromLua, so WriteRectToLua
            // and ReadRectFromLua together define the Lua form of a Rect.
            LuaStatic.WriteRectToLua(L, obj.uvRect);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_uvRect(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.uvRect = LuaStatic.ReadRectFromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_spriteName(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.spriteName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_spriteName(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Per the Lua API, a number in slot 2 is converted to its text form before being
            // stored as the sprite name.
            obj.spriteName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isValid(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isValid);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_size(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.size);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_size(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Uses the same integer conversion as set_texWidth, so a non-numeric slot 2 stores 0.
            obj.size = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_defaultSize(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.defaultSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_defaultSize(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.defaultSize = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sprite(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.sprite == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.sprite, "UISpriteData");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_replacement(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The replacement is wrapped as a UIFont itself, so a chain of replacements can be
            // walked from Lua one get_replacement call at a time.
            if (obj.replacement == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.replacement, "UIFont");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_replacement(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.replacement = (UIFont)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isDynamic(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isDynamic);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_dynamicFont(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.dynamicFont == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.dynamicFont, "Font");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_dynamicFont(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.dynamicFont = (Font)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_dynamicFontStyle(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The enum crosses as its underlying integer; in Unity, Normal is 0, Bold 1, Italic 2
            // and BoldAndItalic 3, so reading 2 means Italic.
            LuaDLL.lua_pushinteger(L, (int)obj.dynamicFontStyle);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_dynamicFontStyle(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer is cast to FontStyle without a range check, so any number is stored as
            // given.
            obj.dynamicFontStyle = (FontStyle)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CheckIfRelated(IntPtr L)
        {
            // Both fonts come from slots 1 and 2 by direct cast and go to the static
            // UIFont.CheckIfRelated; called as font:CheckIfRelated(other), the receiver is the
            // first argument. There is no nullobj check, so whatever the slots resolve to is
            // passed on.
            UIFont a1 = (UIFont)Funcs.GetObj(L, 1);
            UIFont a2 = (UIFont)Funcs.GetObj(L, 2);
            bool r = UIFont.CheckIfRelated(a1, a2);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MarkAsChanged(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Forwards to UIFont.MarkAsChanged and pushes nothing back, hence the 0.
            obj.MarkAsChanged();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int AddSymbol(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            string a2 = LuaDLL.lua_tostring(L, 3);
            BMSymbol r = obj.AddSymbol(a1, a2);
            // A null symbol returns nil. Otherwise slot 4, if lua_isstring accepts it (strings and
            // numbers), overrides the wrapper type name, which defaults to BMSymbol:
            // font:AddSymbol(s1, s2) wraps as BMSymbol, while font:AddSymbol(s1, s2, 'X') wraps
            // under X.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "BMSymbol");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RemoveSymbol(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            string a1 = LuaDLL.lua_tostring(L, 2);
            // Removes by the string in slot 2 and returns no values, so Lua gets no indication
            // whether a symbol matched.
            obj.RemoveSymbol(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIFont obj = Funcs.GetObj(L, 1) as UIFont;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            // The dump starts from the root label UIFont at depth argument 0 with an empty visited
            // dictionary, and the one value returned is whatever sits on top of the stack after
            // DumpValue.
            LuaDump.DumpValue(L, obj, "UIFont", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // An address absent from objs reads as nil; a present entry is cast to UIFont before
            // the == null test, so the test uses whatever equality UIFont defines or inherits
            // rather than a plain reference check.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIFont)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The table gets every accessor, the four methods CheckIfRelated, MarkAsChanged,
            // AddSymbol and RemoveSymbol, get_isnil, and unbind, which maps to
            // LuaStatic.removeGameObjectFrameCache; __towatch is not placed here but on the UIFont
            // global in SetMtLink.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_bmFont); LuaDLL.lua_setfield(L, -2, "get_bmFont");
            LuaDLL.lua_pushstdcallcfunction(L, set_bmFont); LuaDLL.lua_setfield(L, -2, "set_bmFont");
            LuaDLL.lua_pushstdcallcfunction(L, get_texWidth); LuaDLL.lua_setfield(L, -2, "get_texWidth");
            LuaDLL.lua_pushstdcallcfunction(L, set_texWidth); LuaDLL.lua_setfield(L, -2, "set_texWidth");
            LuaDLL.lua_pushstdcallcfunction(L, get_texHeight); LuaDLL.lua_setfield(L, -2, "get_texHeight");
            LuaDLL.lua_pushstdcallcfunction(L, set_texHeight); LuaDLL.lua_setfield(L, -2, "set_texHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_hasSymbols); LuaDLL.lua_setfield(L, -2, "get_hasSymbols");
            LuaDLL.lua_pushstdcallcfunction(L, get_symbols); LuaDLL.lua_setfield(L, -2, "get_symbols");
            LuaDLL.lua_pushstdcallcfunction(L, get_atlas); LuaDLL.lua_setfield(L, -2, "get_atlas");
            LuaDLL.lua_pushstdcallcfunction(L, set_atlas); LuaDLL.lua_setfield(L, -2, "set_atlas");
            LuaDLL.lua_pushstdcallcfunction(L, get_material); LuaDLL.lua_setfield(L, -2, "get_material");
            LuaDLL.lua_pushstdcallcfunction(L, set_material); LuaDLL.lua_setfield(L, -2, "set_material");
            LuaDLL.lua_pushstdcallcfunction(L, get_premultipliedAlphaShader); LuaDLL.lua_setfield(L, -2, "get_premultipliedAlphaShader");
            LuaDLL.lua_pushstdcallcfunction(L, get_packedFontShader); LuaDLL.lua_setfield(L, -2, "get_packedFontShader");
            LuaDLL.lua_pushstdcallcfunction(L, get_texture); LuaDLL.lua_setfield(L, -2, "get_texture");
            LuaDLL.lua_pushstdcallcfunction(L, get_uvRect); LuaDLL.lua_setfield(L, -2, "get_uvRect");
            LuaDLL.lua_pushstdcallcfunction(L, set_uvRect); LuaDLL.lua_setfield(L, -2, "set_uvRect");
            LuaDLL.lua_pushstdcallcfunction(L, get_spriteName); LuaDLL.lua_setfield(L, -2, "get_spriteName");
            LuaDLL.lua_pushstdcallcfunction(L, set_spriteName); LuaDLL.lua_setfield(L, -2, "set_spriteName");
            LuaDLL.lua_pushstdcallcfunction(L, get_isValid); LuaDLL.lua_setfield(L, -2, "get_isValid");
            LuaDLL.lua_pushstdcallcfunction(L, get_size); LuaDLL.lua_setfield(L, -2, "get_size");
            LuaDLL.lua_pushstdcallcfunction(L, set_size); LuaDLL.lua_setfield(L, -2, "set_size");
            LuaDLL.lua_pushstdcallcfunction(L, get_defaultSize); LuaDLL.lua_setfield(L, -2, "get_defaultSize");
            LuaDLL.lua_pushstdcallcfunction(L, set_defaultSize); LuaDLL.lua_setfield(L, -2, "set_defaultSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_sprite); LuaDLL.lua_setfield(L, -2, "get_sprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_replacement); LuaDLL.lua_setfield(L, -2, "get_replacement");
            LuaDLL.lua_pushstdcallcfunction(L, set_replacement); LuaDLL.lua_setfield(L, -2, "set_replacement");
            LuaDLL.lua_pushstdcallcfunction(L, get_isDynamic); LuaDLL.lua_setfield(L, -2, "get_isDynamic");
            LuaDLL.lua_pushstdcallcfunction(L, get_dynamicFont); LuaDLL.lua_setfield(L, -2, "get_dynamicFont");
            LuaDLL.lua_pushstdcallcfunction(L, set_dynamicFont); LuaDLL.lua_setfield(L, -2, "set_dynamicFont");
            LuaDLL.lua_pushstdcallcfunction(L, get_dynamicFontStyle); LuaDLL.lua_setfield(L, -2, "get_dynamicFontStyle");
            LuaDLL.lua_pushstdcallcfunction(L, set_dynamicFontStyle); LuaDLL.lua_setfield(L, -2, "set_dynamicFontStyle");
            LuaDLL.lua_pushstdcallcfunction(L, CheckIfRelated); LuaDLL.lua_setfield(L, -2, "CheckIfRelated");
            LuaDLL.lua_pushstdcallcfunction(L, MarkAsChanged); LuaDLL.lua_setfield(L, -2, "MarkAsChanged");
            LuaDLL.lua_pushstdcallcfunction(L, AddSymbol); LuaDLL.lua_setfield(L, -2, "AddSymbol");
            LuaDLL.lua_pushstdcallcfunction(L, RemoveSymbol); LuaDLL.lua_setfield(L, -2, "RemoveSymbol");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // setglobal consumes this copy, leaving the method table on the stack to become the
            // __index of mtpUIFont; the closing pop gives Register a net stack effect of zero.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIFont");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIFont");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Setting mtpMonoBehaviour as the metatable of mtUIFont lets lookups that miss here
            // continue there, so mtpMonoBehaviour must be published before this runs.
            LuaDLL.lua_getglobal(L, "mtUIFont");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            // This table becomes the global UIFont; it holds the name string,
            // LuaStatic.GameObjectGC as __gc and this class's __towatch.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIFont");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // Stack before the call: mtUIFont, UIFont table, new empty table, createcstable. Each
            // pushvalue at -4 reaches three below the top, so the arguments are mtUIFont, the
            // UIFont table and the empty table in that order, and lua_pcall pops the function and
            // its arguments, keeping no results.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Makes the third table, as createcstable left it, the metatable of the UIFont table;
            // the UIFont table is then published and mtUIFont popped, restoring the stack as it
            // was on entry.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIFont");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
