/*
 * Exposes UnityEngine.Renderer to Lua as callbacks that each resolve a renderer from argument 1
 * through Funcs.GetObj, read or write one property and push the result. Scalars cross as Lua
 * integers, booleans and strings. Vector4 values go through LuaStatic's read and write helpers,
 * other Unity objects and structs are wrapped by addGameObject2Lua under a type name, and material
 * arrays become 1-based Lua tables and back again. Register publishes the callbacks as mtRenderer
 * plus the __index proxy mtpRenderer. SetMtLink later chains mtRenderer to mtpComponent and builds
 * the global Renderer through createcstable, so the Component binding's Register must already have
 * run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Renderer: method table mtRenderer (accessors get_/set_, methods, get_isnil, unbind) and the global "Renderer".
    /// </summary>
    public class LuaRenderer
    {
        /// <summary>
        /// Refers to the same dictionary as LuaStatic.objs, not a copy; get_isnil reads it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_castShadows(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            // A missing, wrongly typed or destroyed renderer fails either the as-cast or Unity's
            // null comparison and raises a Lua error after a traceback; every instance callback
            // here uses this guard.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.castShadows);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_castShadows(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The value is at index 2 because index 1 is the renderer. Lua truthiness applies, so
            // any value except nil and false, 0 included, counts as true.
            obj.castShadows = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_receiveShadows(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.receiveShadows);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_receiveShadows(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.receiveShadows = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_lightmapIndex(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.lightmapIndex);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_lightmapIndex(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lightmapIndex takes whatever integer is read from index 2; this binding applies no
            // range check of its own.
            obj.lightmapIndex = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_lightmapTilingOffset(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Vector4 is pushed by LuaStatic.WriteVector4ToLua rather than wrapped by
            // addGameObject2Lua, and the setter reads it back with ReadVector4FromLua from index
            // 2.
            LuaStatic.WriteVector4ToLua(L, obj.lightmapTilingOffset);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_lightmapTilingOffset(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.lightmapTilingOffset = LuaStatic.ReadVector4FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_useLightProbes(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.useLightProbes);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_useLightProbes(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.useLightProbes = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_lightProbeAnchor(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Unity's null comparison turns a missing or destroyed anchor into nil rather than a
            // wrapped Transform.
            if (obj.lightProbeAnchor == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.lightProbeAnchor, "Transform");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_lightProbeAnchor(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Explicit cast: an object of another type at index 2 throws InvalidCastException
            // instead of raising the nullobj Lua error.
            obj.lightProbeAnchor = (Transform)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sortingOrder(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.sortingOrder);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sortingOrder(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.sortingOrder = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sortingLayerID(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.sortingLayerID);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sortingLayerID(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.sortingLayerID = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sortingLayerName(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The sorting layer name crosses as a plain Lua string, and the setter reads it back
            // from index 2.
            LuaDLL.lua_pushstring(L, obj.sortingLayerName);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sortingLayerName(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.sortingLayerName = LuaDLL.lua_tostring(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_enabled(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.enabled);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_enabled(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.enabled = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isPartOfStaticBatch(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // isPartOfStaticBatch and isVisible have getters only; no setters are registered for
            // them.
            LuaDLL.lua_pushboolean(L, obj.isPartOfStaticBatch);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isVisible(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isVisible);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localToWorldMatrix(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Matrix4x4 is a struct, boxed as a copy when it is passed, so the Lua value does not
            // follow later transform changes.
            LuaStatic.addGameObject2Lua(L, obj.localToWorldMatrix, "Matrix4x4");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_worldToLocalMatrix(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.worldToLocalMatrix, "Matrix4x4");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_bounds(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Bounds is also a struct and reaches Lua as a boxed snapshot.
            LuaStatic.addGameObject2Lua(L, obj.bounds, "Bounds");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sharedMaterial(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null or destroyed material pushes nil rather than a wrapped object.
            if (obj.sharedMaterial == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.sharedMaterial, "Material");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sharedMaterial(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.sharedMaterial = (Material)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sharedMaterials(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // Builds a 1-based array table, placing the Unity array's k-th entry at t[k]. A null
            // entry stores nil and leaves a gap, so [m1, null, m3] yields a table holding only
            // t[1] and t[3]. A null or empty array yields an empty table.
            if (obj.sharedMaterials != null) { int n = 0; foreach (var e in obj.sharedMaterials) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "Material"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sharedMaterials(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Material[] v = null;
            // A table at index 2 becomes a Material array sized by lua_objlen. Each element is
            // pushed with rawgeti, resolved at -1 and popped, so the stack stays level. A table
            // with gaps can report a shorter length, which drops entries past a gap. Any
            // non-table, nil included, leaves v null, and null is then assigned.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new Material[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = (Material)Funcs.GetObj(L, -1); LuaDLL.lua_pop(L, 1); } }
            obj.sharedMaterials = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_material(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The material property is read twice, once for the null test and once to wrap the
            // result.
            if (obj.material == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.material, "Material");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_material(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.material = (Material)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_materials(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // Same table layout as get_sharedMaterials; obj.materials is read once for the null
            // test and again for the loop.
            if (obj.materials != null) { int n = 0; foreach (var e in obj.materials) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "Material"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_materials(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Material[] v = null;
            // Same conversion as set_sharedMaterials: array length comes from lua_objlen, and a
            // non-table value leaves v null.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new Material[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = (Material)Funcs.GetObj(L, -1); LuaDLL.lua_pop(L, 1); } }
            obj.materials = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            Renderer obj = Funcs.GetObj(L, 1) as Renderer;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new dictionary is created for each call, and a new table is pushed before
            // DumpValue works on the stack, so nothing carries over between watches.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Renderer", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // Casting to Renderer brings in Unity's null operator, so a destroyed renderer answers
            // true, and a userdata with no entry in objs also answers true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (Renderer)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Stores every callback under its Lua name in a new table, publishes it as mtRenderer,
        /// wraps it in mtpRenderer through __index, and finally pops it so the stack is unchanged.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_castShadows); LuaDLL.lua_setfield(L, -2, "get_castShadows");
            LuaDLL.lua_pushstdcallcfunction(L, set_castShadows); LuaDLL.lua_setfield(L, -2, "set_castShadows");
            LuaDLL.lua_pushstdcallcfunction(L, get_receiveShadows); LuaDLL.lua_setfield(L, -2, "get_receiveShadows");
            LuaDLL.lua_pushstdcallcfunction(L, set_receiveShadows); LuaDLL.lua_setfield(L, -2, "set_receiveShadows");
            LuaDLL.lua_pushstdcallcfunction(L, get_lightmapIndex); LuaDLL.lua_setfield(L, -2, "get_lightmapIndex");
            LuaDLL.lua_pushstdcallcfunction(L, set_lightmapIndex); LuaDLL.lua_setfield(L, -2, "set_lightmapIndex");
            LuaDLL.lua_pushstdcallcfunction(L, get_lightmapTilingOffset); LuaDLL.lua_setfield(L, -2, "get_lightmapTilingOffset");
            LuaDLL.lua_pushstdcallcfunction(L, set_lightmapTilingOffset); LuaDLL.lua_setfield(L, -2, "set_lightmapTilingOffset");
            LuaDLL.lua_pushstdcallcfunction(L, get_useLightProbes); LuaDLL.lua_setfield(L, -2, "get_useLightProbes");
            LuaDLL.lua_pushstdcallcfunction(L, set_useLightProbes); LuaDLL.lua_setfield(L, -2, "set_useLightProbes");
            LuaDLL.lua_pushstdcallcfunction(L, get_lightProbeAnchor); LuaDLL.lua_setfield(L, -2, "get_lightProbeAnchor");
            LuaDLL.lua_pushstdcallcfunction(L, set_lightProbeAnchor); LuaDLL.lua_setfield(L, -2, "set_lightProbeAnchor");
            LuaDLL.lua_pushstdcallcfunction(L, get_sortingOrder); LuaDLL.lua_setfield(L, -2, "get_sortingOrder");
            LuaDLL.lua_pushstdcallcfunction(L, set_sortingOrder); LuaDLL.lua_setfield(L, -2, "set_sortingOrder");
            LuaDLL.lua_pushstdcallcfunction(L, get_sortingLayerID); LuaDLL.lua_setfield(L, -2, "get_sortingLayerID");
            LuaDLL.lua_pushstdcallcfunction(L, set_sortingLayerID); LuaDLL.lua_setfield(L, -2, "set_sortingLayerID");
            LuaDLL.lua_pushstdcallcfunction(L, get_sortingLayerName); LuaDLL.lua_setfield(L, -2, "get_sortingLayerName");
            LuaDLL.lua_pushstdcallcfunction(L, set_sortingLayerName); LuaDLL.lua_setfield(L, -2, "set_sortingLayerName");
            LuaDLL.lua_pushstdcallcfunction(L, get_enabled); LuaDLL.lua_setfield(L, -2, "get_enabled");
            LuaDLL.lua_pushstdcallcfunction(L, set_enabled); LuaDLL.lua_setfield(L, -2, "set_enabled");
            LuaDLL.lua_pushstdcallcfunction(L, get_isPartOfStaticBatch); LuaDLL.lua_setfield(L, -2, "get_isPartOfStaticBatch");
            LuaDLL.lua_pushstdcallcfunction(L, get_isVisible); LuaDLL.lua_setfield(L, -2, "get_isVisible");
            LuaDLL.lua_pushstdcallcfunction(L, get_localToWorldMatrix); LuaDLL.lua_setfield(L, -2, "get_localToWorldMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, get_worldToLocalMatrix); LuaDLL.lua_setfield(L, -2, "get_worldToLocalMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, get_bounds); LuaDLL.lua_setfield(L, -2, "get_bounds");
            LuaDLL.lua_pushstdcallcfunction(L, get_sharedMaterial); LuaDLL.lua_setfield(L, -2, "get_sharedMaterial");
            LuaDLL.lua_pushstdcallcfunction(L, set_sharedMaterial); LuaDLL.lua_setfield(L, -2, "set_sharedMaterial");
            LuaDLL.lua_pushstdcallcfunction(L, get_sharedMaterials); LuaDLL.lua_setfield(L, -2, "get_sharedMaterials");
            LuaDLL.lua_pushstdcallcfunction(L, set_sharedMaterials); LuaDLL.lua_setfield(L, -2, "set_sharedMaterials");
            LuaDLL.lua_pushstdcallcfunction(L, get_material); LuaDLL.lua_setfield(L, -2, "get_material");
            LuaDLL.lua_pushstdcallcfunction(L, set_material); LuaDLL.lua_setfield(L, -2, "set_material");
            LuaDLL.lua_pushstdcallcfunction(L, get_materials); LuaDLL.lua_setfield(L, -2, "get_materials");
            LuaDLL.lua_pushstdcallcfunction(L, set_materials); LuaDLL.lua_setfield(L, -2, "set_materials");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind reuses the shared LuaStatic.removeGameObjectFrameCache callback.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtRenderer");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpRenderer");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtRenderer");
            // mtpComponent must already exist. Otherwise nil is pushed, mtRenderer is left without
            // a metatable, and lookups no longer fall through to mtpComponent.
            LuaDLL.lua_getglobal(L, "mtpComponent");
            LuaDLL.lua_setmetatable(L, -2);
            // This table becomes the global Renderer and carries the name, __gc and __towatch
            // fields.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Renderer");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Each pushvalue(-4) copies the next of mtRenderer, the name table and this new table
            // as the stack grows, so createcstable receives them in that order.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the table passed to createcstable and sets it as the metatable of the table
            // that becomes the global Renderer.
            LuaDLL.lua_setmetatable(L, -2);
            // Pops that table into the global Renderer; the following pop removes mtRenderer and
            // restores the stack.
            LuaDLL.lua_setglobal(L, "Renderer");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
