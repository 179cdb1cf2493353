/*
 * Exposes NGUIText's static text settings and two of its text helpers to Lua as stateless
 * callbacks. Each callback reads its arguments from the Lua stack, calls into NGUIText and pushes
 * any result back. Each get_ callback pushes the current value, and each set_ callback writes its
 * argument straight into the static member, so every script shares one set of settings. Register
 * builds the callback table and publishes it as the global mtNGUIText, along with mtpNGUIText,
 * whose __index points at that table. SetMtLink must run after Register, because it reads
 * mtNGUIText back to build the global NGUIText.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for NGUIText: method table mtNGUIText (accessors get_/set_, methods, get_isnil, unbind) and the global "NGUIText".
    /// </summary>
    public class LuaNGUIText
    {
        /// <summary>
        /// Holds the same dictionary instance as LuaStatic.objs, so an entry stored under either
        /// name is visible through the other.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Every callback returns how many values it left on the Lua stack as results: 1 for each
        /// getter and helper, 0 for each setter.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fontSize(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, NGUIText.fontSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fontSize(IntPtr L)
        {
            // The new value is read from slot 1, so the caller passes it as the first and only
            // argument, with no receiver before it.
            NGUIText.fontSize = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fontScale(IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, NGUIText.fontScale);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fontScale(IntPtr L)
        {
            // lua_tonumber yields a double, and the cast narrows it to float, so a Lua 0.1 is
            // stored as the nearest float, about 0.100000001.
            NGUIText.fontScale = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fontStyle(IntPtr L)
        {
            // The enum crosses to Lua as its underlying integer, so scripts compare against
            // numbers, not names.
            LuaDLL.lua_pushinteger(L, (int)NGUIText.fontStyle);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fontStyle(IntPtr L)
        {
            // The integer is cast to UnityEngine.FontStyle with no range check: 1 becomes Bold,
            // while an integer outside the enum is stored as an undefined FontStyle value instead
            // of being rejected.
            NGUIText.fontStyle = (FontStyle)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_alignment(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, (int)NGUIText.alignment);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_alignment(IntPtr L)
        {
            // Uses the same unchecked integer-to-enum cast as set_fontStyle, here into
            // NGUIText.Alignment.
            NGUIText.alignment = (NGUIText.Alignment)LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_tint(IntPtr L)
        {
            // The string "Color" is passed as the Lua-side type name under which the tint value is
            // pushed.
            LuaStatic.addGameObject2Lua(L, NGUIText.tint, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_tint(IntPtr L)
        {
            // A missing or nil argument resets the tint to default(Color), with all four channels
            // at 0 (transparent black). Any other argument is fetched through Funcs.GetObj and
            // cast to Color.
            NGUIText.tint = (LuaDLL.lua_isnoneornil(L, 1) ? default(Color) : (Color)Funcs.GetObj(L, 1));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_rectWidth(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, NGUIText.rectWidth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_rectWidth(IntPtr L)
        {
            NGUIText.rectWidth = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_rectHeight(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, NGUIText.rectHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_rectHeight(IntPtr L)
        {
            NGUIText.rectHeight = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_maxLines(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, NGUIText.maxLines);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_maxLines(IntPtr L)
        {
            NGUIText.maxLines = LuaDLL.lua_tointeger(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_encoding(IntPtr L)
        {
            // The value is pushed as a Lua boolean, not as 0 or 1.
            LuaDLL.lua_pushboolean(L, NGUIText.encoding);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_encoding(IntPtr L)
        {
            // Follows Lua truthiness: only nil and false give false, so passing 0 or an empty
            // string sets encoding to true.
            NGUIText.encoding = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_spacingX(IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, NGUIText.spacingX);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_spacingX(IntPtr L)
        {
            NGUIText.spacingX = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_spacingY(IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, NGUIText.spacingY);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_spacingY(IntPtr L)
        {
            NGUIText.spacingY = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int StripSymbols(IntPtr L)
        {
            // Takes the text from slot 1 and pushes the processed string as the single result.
            string a1 = LuaDLL.lua_tostring(L, 1);
            string r = NGUIText.StripSymbols(a1);
            LuaDLL.lua_pushstring(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CalculatePrintedSize(IntPtr L)
        {
            // Only the text is passed, so the size depends on whatever the setters above last
            // wrote into NGUIText's static members. Scripts set font size, spacing and the rest
            // before calling this.
            string a1 = LuaDLL.lua_tostring(L, 1);
            Vector2 r = NGUIText.CalculatePrintedSize(a1);
            // The Vector2 goes back through LuaStatic.WriteVector2ToLua, and the callback reports
            // it as one returned value.
            LuaStatic.WriteVector2ToLua(L, r);
            return 1;
        }
        /// <summary>
        /// Builds one table mapping each exposed name to its callback, then publishes it twice. It
        /// goes in directly as mtNGUIText, and as the __index of the new table mtpNGUIText. The
        /// stack is empty again on return.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_fontSize); LuaDLL.lua_setfield(L, -2, "get_fontSize");
            LuaDLL.lua_pushstdcallcfunction(L, set_fontSize); LuaDLL.lua_setfield(L, -2, "set_fontSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_fontScale); LuaDLL.lua_setfield(L, -2, "get_fontScale");
            LuaDLL.lua_pushstdcallcfunction(L, set_fontScale); LuaDLL.lua_setfield(L, -2, "set_fontScale");
            LuaDLL.lua_pushstdcallcfunction(L, get_fontStyle); LuaDLL.lua_setfield(L, -2, "get_fontStyle");
            LuaDLL.lua_pushstdcallcfunction(L, set_fontStyle); LuaDLL.lua_setfield(L, -2, "set_fontStyle");
            LuaDLL.lua_pushstdcallcfunction(L, get_alignment); LuaDLL.lua_setfield(L, -2, "get_alignment");
            LuaDLL.lua_pushstdcallcfunction(L, set_alignment); LuaDLL.lua_setfield(L, -2, "set_alignment");
            LuaDLL.lua_pushstdcallcfunction(L, get_tint); LuaDLL.lua_setfield(L, -2, "get_tint");
            LuaDLL.lua_pushstdcallcfunction(L, set_tint); LuaDLL.lua_setfield(L, -2, "set_tint");
            LuaDLL.lua_pushstdcallcfunction(L, get_rectWidth); LuaDLL.lua_setfield(L, -2, "get_rectWidth");
            LuaDLL.lua_pushstdcallcfunction(L, set_rectWidth); LuaDLL.lua_setfield(L, -2, "set_rectWidth");
            LuaDLL.lua_pushstdcallcfunction(L, get_rectHeight); LuaDLL.lua_setfield(L, -2, "get_rectHeight");
            LuaDLL.lua_pushstdcallcfunction(L, set_rectHeight); LuaDLL.lua_setfield(L, -2, "set_rectHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_maxLines); LuaDLL.lua_setfield(L, -2, "get_maxLines");
            LuaDLL.lua_pushstdcallcfunction(L, set_maxLines); LuaDLL.lua_setfield(L, -2, "set_maxLines");
            LuaDLL.lua_pushstdcallcfunction(L, get_encoding); LuaDLL.lua_setfield(L, -2, "get_encoding");
            LuaDLL.lua_pushstdcallcfunction(L, set_encoding); LuaDLL.lua_setfield(L, -2, "set_encoding");
            LuaDLL.lua_pushstdcallcfunction(L, get_spacingX); LuaDLL.lua_setfield(L, -2, "get_spacingX");
            LuaDLL.lua_pushstdcallcfunction(L, set_spacingX); LuaDLL.lua_setfield(L, -2, "set_spacingX");
            LuaDLL.lua_pushstdcallcfunction(L, get_spacingY); LuaDLL.lua_setfield(L, -2, "get_spacingY");
            LuaDLL.lua_pushstdcallcfunction(L, set_spacingY); LuaDLL.lua_setfield(L, -2, "set_spacingY");
            LuaDLL.lua_pushstdcallcfunction(L, StripSymbols); LuaDLL.lua_setfield(L, -2, "StripSymbols");
            LuaDLL.lua_pushstdcallcfunction(L, CalculatePrintedSize); LuaDLL.lua_setfield(L, -2, "CalculatePrintedSize");
            // unbind maps to LuaStatic.removeGameObjectFrameCache, a callback shared with the
            // other bindings instead of one defined in this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicates the method table so setglobal can consume one copy while the other stays
            // on the stack for building mtpNGUIText.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtNGUIText");
            // Stack is now method table, new table. pushvalue(-2) copies the method table, and
            // setfield stores it as the new table's __index, so key lookups on mtpNGUIText fall
            // through to the callbacks.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpNGUIText");
            // Pops the method table still left from the duplicate, so the stack depth matches the
            // depth on entry.
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Builds the global NGUIText: a table whose name field is "NGUIText" and whose __gc is
        /// LuaStatic.GameObjectGC, with a fresh metatable passed to createcstable together with
        /// mtNGUIText. It reads the global set by Register, so Register must have run on the same
        /// state first.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtNGUIText");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "NGUIText");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_newtable(L);
            // Stack is now method table, NGUIText table, metatable, createcstable. Each
            // pushvalue(-4) copies one of the first three in turn, because every push moves the
            // same three items one slot further from the top.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable(method table, NGUIText table, metatable) in protected mode with
            // no results kept. The three copies and the function are popped, and the original
            // three remain.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Attaches the metatable only after createcstable has received it, so whatever that
            // function stored in it applies from this point.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "NGUIText");
            // Pops the mtNGUIText copy fetched at the start, leaving the stack balanced.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
