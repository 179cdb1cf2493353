/*
 * Gives Lua scripts access to a UISprite's properties and methods through static callbacks. Each
 * callback takes the sprite from Lua stack slot 1 and raises a Lua error with a traceback when
 * that slot does not resolve to a UISprite. Otherwise a getter pushes one result and returns 1,
 * and a setter reads slot 2 into the property and returns 0. Register packs the callbacks into a
 * table published as the global mtUISprite and wraps it as the __index of a second global,
 * mtpUISprite. SetMtLink reads mtUISprite and mtpUIBasicSprite, so both must be set before it
 * runs; it chains the two tables and publishes the global UISprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UISprite: method table mtUISprite (accessors get_/set_, methods, get_isnil, unbind) and the global "UISprite".
    /// </summary>
    public class LuaUISprite
    {
        /// <summary>
        /// Refers to the same dictionary instance as LuaStatic.objs, because Dictionary is a
        /// reference type. get_isnil looks handles up in it by their userdata address, used as a
        /// 64-bit key.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isCustomUV(IntPtr L)
        {
            // Funcs.GetObj's result is filtered with as, so a missing object and an object of
            // another type both give null here; every callback below opens with this same pair of
            // lines.
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            // lua_error raises the traceback message; the return 1 after it only gives C# the
            // return value it requires.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A getter leaves exactly one value on the stack and returns 1, so Lua receives that
            // value as the single result.
            LuaDLL.lua_pushboolean(L, obj.isCustomUV);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isCustomUV(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Standard Lua truthiness applies: nil and false give false, and any other value,
            // including 0, gives true. A setter returns 0 because it pushes nothing.
            obj.isCustomUV = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_customUOffset(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.customUOffset);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_customUOffset(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // As in the Lua C API, lua_tonumber yields 0 for a value Lua cannot turn into a
            // number. The result is narrowed to float, so 0.1 is stored as the nearest float,
            // about 0.100000001.
            obj.customUOffset = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_customUScale(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.customUScale);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_customUScale(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.customUScale = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_customVOffset(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.customVOffset);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_customVOffset(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.customVOffset = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_customVScale(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.customVScale);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_customVScale(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.customVScale = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_material(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Material is a Unity Object, and its == also treats a destroyed object as null, so a
            // destroyed material is pushed as nil. Otherwise the object is wrapped under the type
            // name "Material".
            if (obj.material == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.material, "Material");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_material(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is cast directly rather than with as. An object of another type therefore
            // throws InvalidCastException, while null casts cleanly and clears the material.
            obj.material = (Material)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mainTexture(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Follows the same nil-or-wrap rule as get_material, with the type name "Texture".
            if (obj.mainTexture == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.mainTexture, "Texture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mainTexture(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.mainTexture = (Texture)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_atlas(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null atlas yields nil; otherwise the atlas is wrapped under "UIAtlas".
            if (obj.atlas == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.atlas, "UIAtlas");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_atlas(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.atlas = (UIAtlas)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_spriteName(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.spriteName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_spriteName(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Assigns whatever lua_tostring returns for slot 2 straight to spriteName, with no
            // check on the type of slot 2.
            obj.spriteName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isValid(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // isValid, pixelSize, premultipliedAlpha, minWidth, minHeight and drawingDimensions
            // have getters only. Register adds no set_ entry for any of them, so this table lets
            // Lua read them but not assign them.
            LuaDLL.lua_pushboolean(L, obj.isValid);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_border(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // border is a Vector4 and crosses into Lua through LuaStatic's Vector4 writer.
            // set_border reads it back from slot 2 with the matching reader.
            LuaStatic.WriteVector4ToLua(L, obj.border);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_border(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.border = LuaStatic.ReadVector4FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pixelSize(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.pixelSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_premultipliedAlpha(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.premultipliedAlpha);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_minWidth(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // minWidth and minHeight go out through lua_pushinteger, while the float properties
            // above use lua_pushnumber.
            LuaDLL.lua_pushinteger(L, obj.minWidth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_minHeight(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.minHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_drawingDimensions(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector4ToLua(L, obj.drawingDimensions);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetAtlasSprite(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            UISpriteData r = obj.GetAtlasSprite();
            // An optional string in slot 2 replaces the type name used to wrap the result. For
            // example, sprite:GetAtlasSprite() wraps it as "UISpriteData", and
            // sprite:GetAtlasSprite("Foo") wraps it as "Foo". A null result becomes nil whatever
            // slot 2 holds.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "UISpriteData");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MakePixelPerfect(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Returns 0, so the Lua call receives no result.
            obj.MakePixelPerfect();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UISprite obj = Funcs.GetObj(L, 1) as UISprite;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A fresh dictionary is created on each call and handed to LuaDump.DumpValue for the
            // whole dump of this sprite. Nothing recorded by an earlier dump carries over.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            // Dumps the sprite under the label "UISprite". Whatever value sits on top of the stack
            // afterwards becomes the single result.
            LuaDump.DumpValue(L, obj, "UISprite", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Unlike the other callbacks, this one does not raise an error on a stale handle. The
            // userdata address in slot 1 is the key into objs, and a missing key gives true. A
            // found entry is cast to UISprite, so the comparison uses UISprite's == rather than
            // object reference equality. For example, a handle whose entry has been removed from
            // objs reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UISprite)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Builds the method table at the top of the stack. Each line pushes a callback, and
            // lua_setfield(L, -2, name) stores it in the table under that name and pops it, so the
            // table stays at -1 throughout.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_isCustomUV); LuaDLL.lua_setfield(L, -2, "get_isCustomUV");
            LuaDLL.lua_pushstdcallcfunction(L, set_isCustomUV); LuaDLL.lua_setfield(L, -2, "set_isCustomUV");
            LuaDLL.lua_pushstdcallcfunction(L, get_customUOffset); LuaDLL.lua_setfield(L, -2, "get_customUOffset");
            LuaDLL.lua_pushstdcallcfunction(L, set_customUOffset); LuaDLL.lua_setfield(L, -2, "set_customUOffset");
            LuaDLL.lua_pushstdcallcfunction(L, get_customUScale); LuaDLL.lua_setfield(L, -2, "get_customUScale");
            LuaDLL.lua_pushstdcallcfunction(L, set_customUScale); LuaDLL.lua_setfield(L, -2, "set_customUScale");
            LuaDLL.lua_pushstdcallcfunction(L, get_customVOffset); LuaDLL.lua_setfield(L, -2, "get_customVOffset");
            LuaDLL.lua_pushstdcallcfunction(L, set_customVOffset); LuaDLL.lua_setfield(L, -2, "set_customVOffset");
            LuaDLL.lua_pushstdcallcfunction(L, get_customVScale); LuaDLL.lua_setfield(L, -2, "get_customVScale");
            LuaDLL.lua_pushstdcallcfunction(L, set_customVScale); LuaDLL.lua_setfield(L, -2, "set_customVScale");
            LuaDLL.lua_pushstdcallcfunction(L, get_material); LuaDLL.lua_setfield(L, -2, "get_material");
            LuaDLL.lua_pushstdcallcfunction(L, set_material); LuaDLL.lua_setfield(L, -2, "set_material");
            LuaDLL.lua_pushstdcallcfunction(L, get_mainTexture); LuaDLL.lua_setfield(L, -2, "get_mainTexture");
            LuaDLL.lua_pushstdcallcfunction(L, set_mainTexture); LuaDLL.lua_setfield(L, -2, "set_mainTexture");
            LuaDLL.lua_pushstdcallcfunction(L, get_atlas); LuaDLL.lua_setfield(L, -2, "get_atlas");
            LuaDLL.lua_pushstdcallcfunction(L, set_atlas); LuaDLL.lua_setfield(L, -2, "set_atlas");
            LuaDLL.lua_pushstdcallcfunction(L, get_spriteName); LuaDLL.lua_setfield(L, -2, "get_spriteName");
            LuaDLL.lua_pushstdcallcfunction(L, set_spriteName); LuaDLL.lua_setfield(L, -2, "set_spriteName");
            LuaDLL.lua_pushstdcallcfunction(L, get_isValid); LuaDLL.lua_setfield(L, -2, "get_isValid");
            LuaDLL.lua_pushstdcallcfunction(L, get_border); LuaDLL.lua_setfield(L, -2, "get_border");
            LuaDLL.lua_pushstdcallcfunction(L, set_border); LuaDLL.lua_setfield(L, -2, "set_border");
            LuaDLL.lua_pushstdcallcfunction(L, get_pixelSize); LuaDLL.lua_setfield(L, -2, "get_pixelSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_premultipliedAlpha); LuaDLL.lua_setfield(L, -2, "get_premultipliedAlpha");
            LuaDLL.lua_pushstdcallcfunction(L, get_minWidth); LuaDLL.lua_setfield(L, -2, "get_minWidth");
            LuaDLL.lua_pushstdcallcfunction(L, get_minHeight); LuaDLL.lua_setfield(L, -2, "get_minHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_drawingDimensions); LuaDLL.lua_setfield(L, -2, "get_drawingDimensions");
            LuaDLL.lua_pushstdcallcfunction(L, GetAtlasSprite); LuaDLL.lua_setfield(L, -2, "GetAtlasSprite");
            LuaDLL.lua_pushstdcallcfunction(L, MakePixelPerfect); LuaDLL.lua_setfield(L, -2, "MakePixelPerfect");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind is bound to LuaStatic.removeGameObjectFrameCache rather than to a callback of
            // this class.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy lets setglobal consume one reference while the method table stays on the
            // stack for the steps below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUISprite");
            // The stack is now method table, new table. Pushing the method table again and storing
            // it as __index makes mtpUISprite a table whose lookups fall through to mtUISprite.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUISprite");
            // setglobal has already popped the mtpUISprite table, so this pop removes the method
            // table and leaves the stack as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // After the two reads the stack is mtUISprite, mtpUIBasicSprite. setmetatable pops the
            // second and makes it the first's metatable, so a name missing from mtUISprite is
            // looked up through mtpUIBasicSprite's __index.
            LuaDLL.lua_getglobal(L, "mtUISprite");
            LuaDLL.lua_getglobal(L, "mtpUIBasicSprite");
            LuaDLL.lua_setmetatable(L, -2);
            // The stack is now mtUISprite, N, where N is the new table that receives the name,
            // __gc and __towatch fields.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UISprite");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // The stack becomes mtUISprite, N, G, and then the createcstable function. Each
            // pushvalue(-4) reaches one slot further up than the last, because every push shifts
            // the stack by one. The three copies are therefore mtUISprite, N and G, in that order.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable(mtUISprite, N, G) and asks for no results. The call consumes the
            // function and its three arguments, leaving mtUISprite, N, G.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops G and makes it N's metatable. setglobal then pops N and publishes it as the
            // global UISprite.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UISprite");
            // Pops mtUISprite, leaving the stack as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
