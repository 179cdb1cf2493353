/*
 * Exposes SpriteRenderer's sprite and color to Lua; each getter and setter resolves argument 1 to
 * a SpriteRenderer and raises a "nullobj call" error when that fails. Unlike the component
 * bindings that chain to mtpMonoBehaviour, SetMtLink chains mtSpriteRenderer to mtpRenderer, so
 * members not bound here are looked up through the Renderer binding. That binding's Register must
 * therefore run before this SetMtLink.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for SpriteRenderer: method table mtSpriteRenderer (accessors get_/set_, methods, get_isnil, unbind) and the global "SpriteRenderer".
    /// </summary>
    public class LuaSpriteRenderer
    {
        /// <summary>
        /// Shared with LuaStatic.objs; get_isnil looks up userdata addresses in it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sprite(IntPtr L)
        {
            SpriteRenderer obj = Funcs.GetObj(L, 1) as SpriteRenderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null sprite becomes nil; otherwise the sprite is wrapped under the Lua class name
            // "Sprite".
            if (obj.sprite == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.sprite, "Sprite");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sprite(IntPtr L)
        {
            SpriteRenderer obj = Funcs.GetObj(L, 1) as SpriteRenderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.sprite = (Sprite)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_color(IntPtr L)
        {
            SpriteRenderer obj = Funcs.GetObj(L, 1) as SpriteRenderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // There is no null branch because Color is a value type; the value is wrapped under
            // the class name "Color".
            LuaStatic.addGameObject2Lua(L, obj.color, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_color(IntPtr L)
        {
            SpriteRenderer obj = Funcs.GetObj(L, 1) as SpriteRenderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // None or nil yields default(Color), with all four components 0; any other argument is
            // taken from the bound object and cast to Color.
            obj.color = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            SpriteRenderer obj = Funcs.GetObj(L, 1) as SpriteRenderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The table is pushed before DumpValue runs, and one result is reported.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "SpriteRenderer", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // An unknown userdata counts as nil; a known one is compared with null after the cast.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (SpriteRenderer)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_sprite); LuaDLL.lua_setfield(L, -2, "get_sprite");
            LuaDLL.lua_pushstdcallcfunction(L, set_sprite); LuaDLL.lua_setfield(L, -2, "set_sprite");
            LuaDLL.lua_pushstdcallcfunction(L, get_color); LuaDLL.lua_setfield(L, -2, "get_color");
            LuaDLL.lua_pushstdcallcfunction(L, set_color); LuaDLL.lua_setfield(L, -2, "set_color");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicates the table: one copy becomes mtSpriteRenderer, the other the __index of
            // mtpSpriteRenderer.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtSpriteRenderer");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpSpriteRenderer");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtSpriteRenderer");
            // Renderer, not MonoBehaviour, is the fallback for lookups missing from
            // mtSpriteRenderer.
            LuaDLL.lua_getglobal(L, "mtpRenderer");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "SpriteRenderer");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Passes mtSpriteRenderer, the class table and the new table to createcstable.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The new table becomes the class table's metatable before the class table is stored
            // as the global SpriteRenderer.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "SpriteRenderer");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
