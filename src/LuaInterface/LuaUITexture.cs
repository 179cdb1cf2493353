/*
 * Exposes a UITexture component to Lua as a set of C callbacks. Register builds a method table of
 * get_/set_ accessors, MakePixelPerfect, get_isnil and unbind. It publishes that table as the
 * global mtUITexture, plus a proxy mtpUITexture whose __index points at it. SetMtLink later chains
 * the table to mtpUIBasicSprite and builds the "UITexture" global through the Lua function
 * createcstable. Every instance callback takes the wrapped object from stack slot 1, raises a Lua
 * error when it is missing, and then either pushes one result or reads the new value from slot 2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UITexture: method table mtUITexture (accessors get_/set_, methods, get_isnil, unbind) and the global "UITexture".
    /// </summary>
    public class LuaUITexture
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, keyed by a userdata address as a long;
        /// get_isnil looks wrapped objects up here.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mainTexture(IntPtr L)
        {
            // Slot 1 is self; the as-cast yields null both when no object is found and when it has
            // another type, so both cases take the error path below.
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            // Builds a traceback for the nullobj call and raises it as a Lua error.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null texture, which under Unity's overloaded == includes a destroyed one, becomes
            // Lua nil; otherwise it is wrapped under the type name "Texture".
            if (obj.mainTexture == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.mainTexture, "Texture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mainTexture(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Direct cast: a null from slot 2 passes through and clears the texture, while an
            // object of another type throws InvalidCastException.
            obj.mainTexture = (Texture)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_material(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same nil-or-wrap rule as get_mainTexture, with the type name "Material".
            if (obj.material == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.material, "Material");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_material(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same cast rule as set_mainTexture: null clears the material, another type throws.
            obj.material = (Material)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_shader(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Same nil-or-wrap rule, with the type name "Shader".
            if (obj.shader == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.shader, "Shader");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_shader(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.shader = (Shader)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_premultipliedAlpha(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only from Lua: Register stores no set_premultipliedAlpha.
            LuaDLL.lua_pushboolean(L, obj.premultipliedAlpha);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_border(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The LuaStatic helper writes the Vector4; returning 1 hands Lua the top stack value.
            LuaStatic.WriteVector4ToLua(L, obj.border);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_border(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Slot 2 is converted by LuaStatic.ReadVector4FromLua before the assignment.
            obj.border = LuaStatic.ReadVector4FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_uvRect(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Rect uses its own helper pair, mirrored by ReadRectFromLua in set_uvRect.
            LuaStatic.WriteRectToLua(L, obj.uvRect);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_uvRect(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.uvRect = LuaStatic.ReadRectFromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_drawingDimensions(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Read-only: Register stores no setter for drawingDimensions.
            LuaStatic.WriteVector4ToLua(L, obj.drawingDimensions);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MakePixelPerfect(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Takes only self and pushes nothing, so the callback returns 0.
            obj.MakePixelPerfect();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UITexture obj = Funcs.GetObj(L, 1) as UITexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new map is created on each call, so tracking of already-dumped objects starts
            // empty for every dump.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // Pushed before LuaDump.DumpValue runs at depth 0; return 1 hands Lua whatever is on
            // top of the stack afterwards.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UITexture", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The cast to UITexture makes the comparison use Unity's overloaded ==, so a destroyed
            // component reports true while its entry is still in objs; an address not in objs also
            // reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UITexture)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // Method table: each callback below is pushed and stored under its Lua name while the
            // table sits at -2.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_mainTexture); LuaDLL.lua_setfield(L, -2, "get_mainTexture");
            LuaDLL.lua_pushstdcallcfunction(L, set_mainTexture); LuaDLL.lua_setfield(L, -2, "set_mainTexture");
            LuaDLL.lua_pushstdcallcfunction(L, get_material); LuaDLL.lua_setfield(L, -2, "get_material");
            LuaDLL.lua_pushstdcallcfunction(L, set_material); LuaDLL.lua_setfield(L, -2, "set_material");
            LuaDLL.lua_pushstdcallcfunction(L, get_shader); LuaDLL.lua_setfield(L, -2, "get_shader");
            LuaDLL.lua_pushstdcallcfunction(L, set_shader); LuaDLL.lua_setfield(L, -2, "set_shader");
            LuaDLL.lua_pushstdcallcfunction(L, get_premultipliedAlpha); LuaDLL.lua_setfield(L, -2, "get_premultipliedAlpha");
            LuaDLL.lua_pushstdcallcfunction(L, get_border); LuaDLL.lua_setfield(L, -2, "get_border");
            LuaDLL.lua_pushstdcallcfunction(L, set_border); LuaDLL.lua_setfield(L, -2, "set_border");
            LuaDLL.lua_pushstdcallcfunction(L, get_uvRect); LuaDLL.lua_setfield(L, -2, "get_uvRect");
            LuaDLL.lua_pushstdcallcfunction(L, set_uvRect); LuaDLL.lua_setfield(L, -2, "set_uvRect");
            LuaDLL.lua_pushstdcallcfunction(L, get_drawingDimensions); LuaDLL.lua_setfield(L, -2, "get_drawingDimensions");
            LuaDLL.lua_pushstdcallcfunction(L, MakePixelPerfect); LuaDLL.lua_setfield(L, -2, "MakePixelPerfect");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to the shared LuaStatic.removeGameObjectFrameCache.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // setglobal consumes this copy, so the original stays on the stack for building the
            // proxy.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUITexture");
            LuaDLL.lua_newtable(L);
            // mtpUITexture is a fresh table whose only field is __index = mtUITexture.
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUITexture");
            // Pops the method table, so the stack ends as it began.
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            // Reads both tables back from globals, so Register must already have run for this
            // class and for UIBasicSprite; a nil parent would leave mtUITexture with no metatable.
            LuaDLL.lua_getglobal(L, "mtUITexture");
            LuaDLL.lua_getglobal(L, "mtpUIBasicSprite");
            // mtpUIBasicSprite becomes the metatable of mtUITexture, so names missing here are
            // looked up in the parent's method table through its __index.
            LuaDLL.lua_setmetatable(L, -2);
            // This table carries the class name, the __gc hook and the __towatch callback.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UITexture");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack is now mtUITexture, the name table and this new table, which createcstable
            // receives in that order.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue at -4 reaches one slot deeper as the stack grows, copying
            // mtUITexture, then the name table, then the new table.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Three arguments and no results kept; on success only the three tables remain.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the table createcstable got third and makes it the metatable of the name table.
            LuaDLL.lua_setmetatable(L, -2);
            // The name table, not the method table, becomes the global UITexture.
            LuaDLL.lua_setglobal(L, "UITexture");
            // Pops mtUITexture.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
