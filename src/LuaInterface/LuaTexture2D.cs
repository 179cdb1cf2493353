/*
 * Exposes UnityEngine.Texture2D to Lua through static callbacks: instance callbacks read the
 * target texture from stack slot 1, reject it with a Lua error when it is missing or of another
 * type, convert the remaining Lua arguments to C# values, call the matching Texture2D member and
 * push any result back. Structs and objects return to Lua through LuaStatic.addGameObject2Lua with
 * a type name, and arrays become 1-based Lua tables. Register gathers the callbacks into one
 * table, publishes it as mtTexture2D and publishes mtpTexture2D, whose __index points at it.
 * SetMtLink must run after Register and after mtpTexture exists: it chains mtTexture2D to
 * mtpTexture and builds the global Texture2D through the Lua function createcstable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Texture2D: method table mtTexture2D (accessors get_/set_, methods, get_isnil, unbind) and the global "Texture2D".
    /// </summary>
    public class LuaTexture2D
    {
        /// <summary>
        /// The initializer stores a reference, so this is the same dictionary instance as
        /// LuaStatic.objs rather than a copy; get_isnil looks it up with the Lua userdata address
        /// converted to a long.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_format(IntPtr L)
        {
            // The as-cast turns any non-Texture2D value into null, and because obj is typed
            // Texture2D the comparison below uses UnityEngine.Object's equality, which also
            // reports a destroyed texture as null, so all three cases take the error path.
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            // Writes a traceback tagged "nullobj call" and raises a Lua error instead of touching
            // obj.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // TextureFormat is pushed as its underlying integer; Resize_2 and _New_2 cast integers
            // from Lua back to TextureFormat in the same encoding, so a value read here can be
            // passed to them unchanged.
            LuaDLL.lua_pushinteger(L, (int)obj.format);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mipmapCount(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.mipmapCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_width(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.width);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_width(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 holds the new value; lua_tointeger yields 0 for nil or a non-numeric
            // argument, and that 0 is what the setter receives.
            obj.width = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_height(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.height);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_height(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.height = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_whiteTexture(IntPtr L)
        {
            // Static property: no stack slot is read, so any arguments Lua passes are ignored, and
            // a null texture is pushed as nil instead of a wrapper.
            if (Texture2D.whiteTexture == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, Texture2D.whiteTexture, "Texture2D");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_blackTexture(IntPtr L)
        {
            if (Texture2D.blackTexture == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, Texture2D.blackTexture, "Texture2D");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetPixel(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            int a2 = LuaDLL.lua_tointeger(L, 3);
            // A nil or absent slot 4 gives default(Color), all four channels 0 (transparent
            // black); any other value must be a boxed Color, because the explicit cast unboxes and
            // throws InvalidCastException for anything else.
            Color a3 = (LuaDLL.lua_isnoneornil(L, 4) ? default(Color) : (Color)Funcs.GetObj(L, 4));
            obj.SetPixel(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetPixel(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            int a2 = LuaDLL.lua_tointeger(L, 3);
            Color r = obj.GetPixel(a1, a2);
            // The Color struct goes back through addGameObject2Lua tagged "Color", the same tag
            // GetPixels uses for its elements.
            LuaStatic.addGameObject2Lua(L, r, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetPixelBilinear(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Lua numbers are doubles and the cast narrows them to float, so 0.1 arrives as the
            // nearest float; Unity reads these as normalized texture coordinates.
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            Color r = obj.GetPixelBilinear(a1, a2);
            LuaStatic.addGameObject2Lua(L, r, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetPixels(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color[] r = obj.GetPixels();
            // The result table is pushed before the loop so that it sits under every Color pushed
            // inside it; lua_rawseti(-2) pops that Color into the table at ++n, so a 2x2 texture
            // fills keys 1 to 4 in the order GetPixels returned them.
            LuaDLL.lua_newtable(L);
            // A null array still returns the empty table pushed above, never nil.
            if (r != null) { int n = 0; foreach (var e in r) { LuaStatic.addGameObject2Lua(L, e, "Color"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetPixels(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color[] a1 = null;
            // Only a table in slot 2 is converted; otherwise a1 stays null and goes to SetPixels
            // as null. n comes from lua_objlen, and each element is pushed by rawgeti(k + 1),
            // converted and popped, so the stack depth is unchanged afterwards. For {c1, c2}: n =
            // 2, a1[0] = c1, a1[1] = c2; nil elements become default(Color).
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); a1 = new Color[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); a1[k] = (LuaDLL.lua_isnoneornil(L, -1) ? default(Color) : (Color)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.SetPixels(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetPixels32(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same construction as GetPixels, with each Color32 wrapper tagged "Color32".
            Color32[] r = obj.GetPixels32();
            LuaDLL.lua_newtable(L);
            if (r != null) { int n = 0; foreach (var e in r) { LuaStatic.addGameObject2Lua(L, e, "Color32"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetPixels32_2(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is the mip level handed to GetPixels32(int); a missing argument reads as 0,
            // the full-size level.
            int a1 = LuaDLL.lua_tointeger(L, 2);
            Color32[] r = obj.GetPixels32(a1);
            LuaDLL.lua_newtable(L);
            if (r != null) { int n = 0; foreach (var e in r) { LuaStatic.addGameObject2Lua(L, e, "Color32"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetPixels32(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color32[] a1 = null;
            // Mirrors the SetPixels conversion for Color32: non-table input stays null, and nil
            // elements become default(Color32), all four bytes 0.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); a1 = new Color32[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); a1[k] = (LuaDLL.lua_isnoneornil(L, -1) ? default(Color32) : (Color32)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            obj.SetPixels32(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetPixels32_2(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Color32[] a1 = null;
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); a1 = new Color32[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); a1[k] = (LuaDLL.lua_isnoneornil(L, -1) ? default(Color32) : (Color32)Funcs.GetObj(L, -1)); LuaDLL.lua_pop(L, 1); } }
            // The mip level is read after the table walk; that walk pops everything it pushes, so
            // slot 3 still refers to the caller's third argument.
            int a2 = LuaDLL.lua_tointeger(L, 3);
            obj.SetPixels32(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Apply(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unity keeps SetPixel/SetPixels/SetPixels32 edits on the CPU copy until Apply uploads
            // them, so drawing code sees no change before one of the Apply callbacks runs.
            obj.Apply();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Apply_2(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean treats only nil and false as false, so an omitted argument is false
            // and the number 0 is true.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.Apply(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Apply_3(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            // Slot 2 feeds Unity's updateMipmaps and slot 3 makeNoLongerReadable; both read as
            // false when left out.
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            obj.Apply(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Compress(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The flag is Unity's highQuality switch for Compress.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.Compress(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Resize(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            int a2 = LuaDLL.lua_tointeger(L, 3);
            // Resize's success flag is returned to Lua as a boolean.
            bool r = obj.Resize(a1, a2);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Resize_2(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            int a1 = LuaDLL.lua_tointeger(L, 2);
            int a2 = LuaDLL.lua_tointeger(L, 3);
            // The format uses the integer encoding get_format produces; slot 5 becomes the mipmap
            // flag of Resize(int, int, TextureFormat, bool).
            TextureFormat a3 = (TextureFormat)LuaDLL.lua_tointeger(L, 4);
            bool a4 = LuaDLL.lua_toboolean(L, 5);
            bool r = obj.Resize(a1, a2, a3, a4);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadPixels(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // LuaStatic.ReadRectFromLua decodes the source rectangle from slot 2; slots 3 and 4
            // are the destination x and y inside this texture.
            Rect a1 = LuaStatic.ReadRectFromLua(L, 2);
            int a2 = LuaDLL.lua_tointeger(L, 3);
            int a3 = LuaDLL.lua_tointeger(L, 4);
            obj.ReadPixels(a1, a2, a3);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReadPixels_2(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Rect a1 = LuaStatic.ReadRectFromLua(L, 2);
            int a2 = LuaDLL.lua_tointeger(L, 3);
            int a3 = LuaDLL.lua_tointeger(L, 4);
            // Slot 5 is the recalculateMipMaps flag of the four-argument ReadPixels.
            bool a4 = LuaDLL.lua_toboolean(L, 5);
            obj.ReadPixels(a1, a2, a3, a4);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetRawTextureData(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            byte[] r = obj.GetRawTextureData();
            // lua_pushlstring with the array length keeps zero bytes inside the binary data, where
            // a push that stops at the first zero would cut it short; a null array becomes nil.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaDLL.lua_pushlstring(L, r, r.Length);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int EncodeToPNG(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            byte[] r = obj.EncodeToPNG();
            // Same push rule: the PNG bytes reach Lua as one string of exactly r.Length bytes.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaDLL.lua_pushlstring(L, r, r.Length);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int LoadImage(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The image bytes come from the Lua string in slot 2 through lua_tolstring;
            // LoadImage's success flag is the single return value.
            byte[] a1 = LuaDLL.lua_tolstring(L, 2);
            bool r = obj.LoadImage(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New(IntPtr L)
        {
            // Constructors have no self, so width and height sit in slots 1 and 2.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            Texture2D r = new Texture2D(a1, a2);
            // An optional string in the slot after the constructor arguments replaces the
            // "Texture2D" tag: _New(64, 64) tags "Texture2D", _New(64, 64, "X") tags "X".
            // lua_isstring also accepts numbers, which lua_tostring converts.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "Texture2D");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New_2(IntPtr L)
        {
            int a1 = LuaDLL.lua_tointeger(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            TextureFormat a3 = (TextureFormat)LuaDLL.lua_tointeger(L, 3);
            bool a4 = LuaDLL.lua_toboolean(L, 4);
            Texture2D r = new Texture2D(a1, a2, a3, a4);
            // The optional tag moves to slot 5 here and to slot 6 in _New_3, one past each
            // overload's constructor arguments.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 5) ? LuaDLL.lua_tostring(L, 5) : "Texture2D");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New_3(IntPtr L)
        {
            int a1 = LuaDLL.lua_tointeger(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            TextureFormat a3 = (TextureFormat)LuaDLL.lua_tointeger(L, 3);
            bool a4 = LuaDLL.lua_toboolean(L, 4);
            bool a5 = LuaDLL.lua_toboolean(L, 5);
            Texture2D r = new Texture2D(a1, a2, a3, a4, a5);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 6) ? LuaDLL.lua_tostring(L, 6) : "Texture2D");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            Texture2D obj = Funcs.GetObj(L, 1) as Texture2D;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary per call is handed to LuaDump.DumpValue, so entries recorded
            // during one dump never carry into the next.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The table is pushed before DumpValue runs and the method returns 1, so Lua receives
            // the value on top of the stack once the dump finishes.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Texture2D", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // An address missing from objs yields true. For a found entry the cast to Texture2D
            // makes == null use UnityEngine.Object's equality, so isnil is also true for a texture
            // destroyed on the C# side while its Lua wrapper lives on.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (Texture2D)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The new table stays at -1 for the whole block, which is why every setfield targets
            // -2: the function just pushed is at -1 and setfield pops it into the table under its
            // name.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_format); LuaDLL.lua_setfield(L, -2, "get_format");
            LuaDLL.lua_pushstdcallcfunction(L, get_mipmapCount); LuaDLL.lua_setfield(L, -2, "get_mipmapCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_width); LuaDLL.lua_setfield(L, -2, "get_width");
            LuaDLL.lua_pushstdcallcfunction(L, set_width); LuaDLL.lua_setfield(L, -2, "set_width");
            LuaDLL.lua_pushstdcallcfunction(L, get_height); LuaDLL.lua_setfield(L, -2, "get_height");
            LuaDLL.lua_pushstdcallcfunction(L, set_height); LuaDLL.lua_setfield(L, -2, "set_height");
            LuaDLL.lua_pushstdcallcfunction(L, get_whiteTexture); LuaDLL.lua_setfield(L, -2, "get_whiteTexture");
            LuaDLL.lua_pushstdcallcfunction(L, get_blackTexture); LuaDLL.lua_setfield(L, -2, "get_blackTexture");
            LuaDLL.lua_pushstdcallcfunction(L, SetPixel); LuaDLL.lua_setfield(L, -2, "SetPixel");
            LuaDLL.lua_pushstdcallcfunction(L, GetPixel); LuaDLL.lua_setfield(L, -2, "GetPixel");
            LuaDLL.lua_pushstdcallcfunction(L, GetPixelBilinear); LuaDLL.lua_setfield(L, -2, "GetPixelBilinear");
            LuaDLL.lua_pushstdcallcfunction(L, GetPixels); LuaDLL.lua_setfield(L, -2, "GetPixels");
            LuaDLL.lua_pushstdcallcfunction(L, SetPixels); LuaDLL.lua_setfield(L, -2, "SetPixels");
            LuaDLL.lua_pushstdcallcfunction(L, GetPixels32); LuaDLL.lua_setfield(L, -2, "GetPixels32");
            LuaDLL.lua_pushstdcallcfunction(L, GetPixels32_2); LuaDLL.lua_setfield(L, -2, "GetPixels32_2");
            LuaDLL.lua_pushstdcallcfunction(L, SetPixels32); LuaDLL.lua_setfield(L, -2, "SetPixels32");
            LuaDLL.lua_pushstdcallcfunction(L, SetPixels32_2); LuaDLL.lua_setfield(L, -2, "SetPixels32_2");
            LuaDLL.lua_pushstdcallcfunction(L, Apply); LuaDLL.lua_setfield(L, -2, "Apply");
            LuaDLL.lua_pushstdcallcfunction(L, Apply_2); LuaDLL.lua_setfield(L, -2, "Apply_2");
            LuaDLL.lua_pushstdcallcfunction(L, Apply_3); LuaDLL.lua_setfield(L, -2, "Apply_3");
            LuaDLL.lua_pushstdcallcfunction(L, Compress); LuaDLL.lua_setfield(L, -2, "Compress");
            LuaDLL.lua_pushstdcallcfunction(L, Resize); LuaDLL.lua_setfield(L, -2, "Resize");
            LuaDLL.lua_pushstdcallcfunction(L, Resize_2); LuaDLL.lua_setfield(L, -2, "Resize_2");
            LuaDLL.lua_pushstdcallcfunction(L, ReadPixels); LuaDLL.lua_setfield(L, -2, "ReadPixels");
            LuaDLL.lua_pushstdcallcfunction(L, ReadPixels_2); LuaDLL.lua_setfield(L, -2, "ReadPixels_2");
            LuaDLL.lua_pushstdcallcfunction(L, GetRawTextureData); LuaDLL.lua_setfield(L, -2, "GetRawTextureData");
            LuaDLL.lua_pushstdcallcfunction(L, EncodeToPNG); LuaDLL.lua_setfield(L, -2, "EncodeToPNG");
            LuaDLL.lua_pushstdcallcfunction(L, LoadImage); LuaDLL.lua_setfield(L, -2, "LoadImage");
            // Constructors are stored under the class name and numbered suffixes, so an overload
            // is picked by key rather than by argument types: "Texture2D" takes (w, h),
            // "Texture2D_2" adds format and mipmap, "Texture2D_3" adds one more flag.
            LuaDLL.lua_pushstdcallcfunction(L, _New); LuaDLL.lua_setfield(L, -2, "Texture2D");
            LuaDLL.lua_pushstdcallcfunction(L, _New_2); LuaDLL.lua_setfield(L, -2, "Texture2D_2");
            LuaDLL.lua_pushstdcallcfunction(L, _New_3); LuaDLL.lua_setfield(L, -2, "Texture2D_3");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind is LuaStatic.removeGameObjectFrameCache, the same callback LuaTransform
            // registers under that key.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The method table is duplicated so setglobal consumes the copy and the original stays
            // on the stack for the next step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtTexture2D");
            // A second table gets __index = method table: pushvalue(-2) reaches the method table
            // under it, setfield pops that copy, and setglobal pops the second table into
            // mtpTexture2D.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpTexture2D");
            // Pops the method table, returning the stack to its depth before Register.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Needs mtTexture2D from Register and mtpTexture already defined; setmetatable pops
            // mtpTexture and makes it the metatable of mtTexture2D, so keys absent from
            // mtTexture2D are looked up through it.
            LuaDLL.lua_getglobal(L, "mtTexture2D");
            LuaDLL.lua_getglobal(L, "mtpTexture");
            LuaDLL.lua_setmetatable(L, -2);
            // This table becomes the global Texture2D and carries the name plus the __gc and
            // __towatch handlers.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Texture2D");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack is now mtTexture2D, named table, empty table, createcstable; each
            // pushvalue(-4) reaches three values below the top, so the three pushes copy
            // mtTexture2D, the named table and the empty table in that order as the call's
            // arguments.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // pcall asks for no results, consuming createcstable and its three arguments.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the third table and installs it as the named table's metatable; setglobal then
            // publishes the named table as Texture2D and the final pop removes mtTexture2D,
            // leaving the stack as it was on entry.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Texture2D");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
