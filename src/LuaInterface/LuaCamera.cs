/*
 * Exposes UnityEngine.Camera to Lua through get_/set_ accessor pairs, instance methods and static
 * queries held in one method table. Instance callbacks resolve argument 1 with Funcs.GetObj and an
 * as-cast, and raise a "nullobj call" Lua error for a wrong type or a destroyed camera. Vectors
 * and rects cross through LuaStatic helpers, enums as integer codes, and Color, Matrix4x4, Ray and
 * textures as boxed values tagged with a type name. Register publishes mtCamera and mtpCamera;
 * SetMtLink, after every Register call, chains to mtpBehaviour and creates the global Camera.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for Camera: method table mtCamera (accessors get_/set_, methods, get_isnil, unbind) and the global "Camera".
    /// </summary>
    public class LuaCamera
    {
        /// <summary>
        /// Alias of the shared LuaStatic.objs registry. Only get_isnil reads it, because changes to
        /// a Camera land on the live object and need no write-back.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Pushes the field of view as a Lua number and returns 1, the count of values pushed; the
        /// other scalar getters follow the same pattern.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fieldOfView(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.fieldOfView);
            return 1;
        }
        /// <summary>
        /// lua_tonumber yields a double, or 0 when argument 2 is not numeric, and the value is
        /// narrowed to float before assignment. Setters return 0 because they push nothing.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fieldOfView(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            // Unity's overloaded == also treats a destroyed camera as null, so a wrong-type
            // argument and a destroyed camera take the same error path; every instance callback
            // below repeats this guard.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.fieldOfView = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_nearClipPlane(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.nearClipPlane);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_nearClipPlane(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.nearClipPlane = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_farClipPlane(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.farClipPlane);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_farClipPlane(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.farClipPlane = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_orthographic(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.orthographic);
            return 1;
        }
        /// <summary>
        /// lua_toboolean follows Lua truthiness: only nil and false give false, so passing the
        /// number 0 switches the camera to orthographic.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_orthographic(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.orthographic = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_orthographicSize(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.orthographicSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_orthographicSize(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.orthographicSize = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_depth(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.depth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_depth(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.depth = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        /// <summary>
        /// The layer mask crosses as a plain integer. Example: layers 0 and 3 give 1 + 8 = 9.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cullingMask(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.cullingMask);
            return 1;
        }
        /// <summary>
        /// lua_tointeger turns argument 2 into an int mask. Passing -1 sets every bit and so
        /// selects every layer.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_cullingMask(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.cullingMask = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_eventMask(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.eventMask);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_eventMask(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.eventMask = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// The enum is pushed as its integer code, so Lua code compares against numbers rather than
        /// names.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_clearFlags(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.clearFlags);
            return 1;
        }
        /// <summary>
        /// The integer is cast straight to CameraClearFlags. C# accepts any int in such a cast, so
        /// the value passes on to Unity unchanged.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_clearFlags(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.clearFlags = (CameraClearFlags)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// The Color struct is boxed and tagged "Color" by addGameObject2Lua, so Lua receives a
        /// handle to a copy rather than a table of components.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_backgroundColor(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.backgroundColor, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_backgroundColor(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A nil or missing argument 2 falls back to default(Color). Any other value is unboxed
            // as a Color.
            obj.backgroundColor = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        /// <summary>
        /// The viewport rect goes through WriteRectToLua, a dedicated helper, rather than the
        /// boxed-object path used for Color.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_rect(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteRectToLua(L, obj.rect);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_rect(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.rect = LuaStatic.ReadRectFromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_targetTexture(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The check uses Unity's ==, so a missing or destroyed texture is returned as nil
            // rather than as a handle.
            if (obj.targetTexture == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.targetTexture, "RenderTexture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_targetTexture(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The reference cast lets a null from Funcs.GetObj pass through, and assigning null
            // clears the camera's target texture.
            obj.targetTexture = (RenderTexture)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_renderingPath(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.renderingPath);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_renderingPath(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.renderingPath = (RenderingPath)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        /// <summary>
        /// depthTextureMode is a flags enum, so combined modes travel as the bitwise OR of their
        /// codes.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_depthTextureMode(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.depthTextureMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_depthTextureMode(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.depthTextureMode = (DepthTextureMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hdr(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.hdr);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hdr(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.hdr = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_useOcclusionCulling(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.useOcclusionCulling);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_useOcclusionCulling(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.useOcclusionCulling = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Copies the per-layer distances into a new Lua table with indices from 1. A null array
        /// yields an empty table rather than nil.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_layerCullDistances(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // The pre-increment ++n makes the first element land at index 1, matching Lua array
            // convention.
            if (obj.layerCullDistances != null) { int n = 0; foreach (var e in obj.layerCullDistances) { LuaDLL.lua_pushnumber(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_layerCullDistances(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            float[] v = null;
            // Example: {50, 100} gives n = 2 and v = [50f, 100f]. Each rawgeti push is popped at
            // once, so the stack is unchanged afterwards. Non-numeric entries read as 0f through
            // lua_tonumber. When argument 2 is not a table, v stays null and null is assigned.
            if (LuaDLL.lua_istable(L, 2)) { int n = LuaDLL.lua_objlen(L, 2); v = new float[n]; for (int k = 0; k < n; k++) { LuaDLL.lua_rawgeti(L, 2, k + 1); v[k] = (float)LuaDLL.lua_tonumber(L, -1); LuaDLL.lua_pop(L, 1); } }
            obj.layerCullDistances = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_layerCullSpherical(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.layerCullSpherical);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_layerCullSpherical(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.layerCullSpherical = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_transparencySortMode(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.transparencySortMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_transparencySortMode(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.transparencySortMode = (TransparencySortMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_stereoConvergence(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.stereoConvergence);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_stereoConvergence(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.stereoConvergence = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_stereoSeparation(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.stereoSeparation);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_stereoSeparation(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.stereoSeparation = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        /// <summary>
        /// Read-only: stereoEnabled has no set_ entry in the method table.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_stereoEnabled(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.stereoEnabled);
            return 1;
        }
        /// <summary>
        /// Read-only: the velocity is written out as a Vector3 and has no setter here.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_velocity(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.velocity);
            return 1;
        }
        /// <summary>
        /// Pushes nil when Unity's == finds no replacement shader. Otherwise the shader is boxed
        /// under the tag "Shader". Lua changes it only through SetReplacementShader and
        /// ResetReplacementShader.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_replacementShader(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.replacementShader == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.replacementShader, "Shader");
            return 1;
        }
        /// <summary>
        /// The tag string is pushed through lua_pushstring and has no setter in this binding.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_replacementTag(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushstring(L, obj.replacementTag);
            return 1;
        }
        /// <summary>
        /// isOrthoGraphic is a second accessor for the orthographic flag and uses the same
        /// Lua-truthiness rule when set.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isOrthoGraphic(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isOrthoGraphic);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isOrthoGraphic(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.isOrthoGraphic = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        /// <summary>
        /// Read-only rendering path as an integer code; it can differ from renderingPath when the
        /// requested path is not available.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_actualRenderingPath(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.actualRenderingPath);
            return 1;
        }
        /// <summary>
        /// Static query: argument 1 is ignored, so Camera.get_main works with or without an
        /// instance. Camera.main is looked up again on every call, and nil is pushed when none
        /// exists.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_main(IntPtr L)
        {
            if (Camera.main == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, Camera.main, "Camera");
            return 1;
        }
        /// <summary>
        /// Static like get_main. Pushes nil whenever Unity reports no camera currently rendering.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_current(IntPtr L)
        {
            if (Camera.current == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, Camera.current, "Camera");
            return 1;
        }
        /// <summary>
        /// Static: builds a fresh 1-based table from Camera.allCameras on each call. A null element
        /// is stored as nil, which leaves a hole that makes the # operator unreliable.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_allCameras(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            if (Camera.allCameras != null) { int n = 0; foreach (var e in Camera.allCameras) { if (e == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, e, "Camera"); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        /// <summary>
        /// Static: pushes the camera count as an integer without building the array that
        /// get_allCameras creates.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_allCamerasCount(IntPtr L)
        {
            LuaDLL.lua_pushinteger(L, Camera.allCamerasCount);
            return 1;
        }
        /// <summary>
        /// The pixel-space rect uses the same Rect helpers as get_rect/set_rect.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pixelRect(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteRectToLua(L, obj.pixelRect);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pixelRect(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.pixelRect = LuaStatic.ReadRectFromLua(L, 2);
            return 0;
        }
        /// <summary>
        /// Width in whole pixels as an integer. It is read-only, with get_pixelHeight as its
        /// partner.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pixelWidth(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.pixelWidth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pixelHeight(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.pixelHeight);
            return 1;
        }
        /// <summary>
        /// aspect is width divided by height. Example: a 1920 by 1080 view gives about 1.778.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_aspect(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.aspect);
            return 1;
        }
        /// <summary>
        /// The assigned aspect replaces the one derived from the view size until ResetAspect is
        /// called.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_aspect(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.aspect = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        /// <summary>
        /// The Matrix4x4 struct is boxed as a copy tagged "Matrix4x4". Editing that copy in Lua
        /// changes nothing until it is passed back through set_worldToCameraMatrix.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_worldToCameraMatrix(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.worldToCameraMatrix, "Matrix4x4");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_worldToCameraMatrix(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A nil or missing argument 2 assigns default(Matrix4x4). Any other value is unboxed
            // as a Matrix4x4.
            obj.worldToCameraMatrix = (LuaDLL.lua_isnoneornil(L, 2) ? default(Matrix4x4) : (Matrix4x4)Funcs.GetObj(L, 2));
            return 0;
        }
        /// <summary>
        /// Read-only. The result is a boxed copy just like the world-to-camera matrix.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_cameraToWorldMatrix(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.cameraToWorldMatrix, "Matrix4x4");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_projectionMatrix(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.addGameObject2Lua(L, obj.projectionMatrix, "Matrix4x4");
            return 1;
        }
        /// <summary>
        /// Once a matrix is assigned, Unity keeps using it instead of one built from field of view
        /// and clip planes, until ResetProjectionMatrix is called.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_projectionMatrix(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.projectionMatrix = (LuaDLL.lua_isnoneornil(L, 2) ? default(Matrix4x4) : (Matrix4x4)Funcs.GetObj(L, 2));
            return 0;
        }
        /// <summary>
        /// Returns the aspect to the value derived from the view size, undoing set_aspect. Nothing
        /// is pushed, so it returns 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ResetAspect(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ResetAspect();
            return 0;
        }
        /// <summary>
        /// Undoes set_worldToCameraMatrix so the view matrix follows the camera's transform again.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ResetWorldToCameraMatrix(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ResetWorldToCameraMatrix();
            return 0;
        }
        /// <summary>
        /// Undoes set_projectionMatrix so changes to field of view, clip planes and similar
        /// settings take effect again.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ResetProjectionMatrix(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ResetProjectionMatrix();
            return 0;
        }
        /// <summary>
        /// Reads a world point from argument 2 and pushes the viewport point. x and y run from 0 to
        /// 1 across the view, and z is the distance in world units from the camera.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WorldToViewportPoint(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Vector3 r = obj.WorldToViewportPoint(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        /// <summary>
        /// Inverse of WorldToViewportPoint. The z of argument 2 sets how far in front of the camera
        /// the returned world point lies.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ViewportToWorldPoint(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Vector3 r = obj.ViewportToWorldPoint(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        /// <summary>
        /// Example: on a full-screen 1920 by 1080 camera, viewport (0.5,0.5,0) maps to screen
        /// (960,540,0).
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ViewportToScreenPoint(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Vector3 r = obj.ViewportToScreenPoint(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ScreenToViewportPoint(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Vector3 r = obj.ScreenToViewportPoint(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WorldToScreenPoint(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Vector3 r = obj.WorldToScreenPoint(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        /// <summary>
        /// The z of argument 2 is the distance in front of the camera. With z 0, a perspective
        /// camera maps every screen point to its own position.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ScreenToWorldPoint(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Vector3 r = obj.ScreenToWorldPoint(a1);
            LuaStatic.WriteVector3ToLua(L, r);
            return 1;
        }
        /// <summary>
        /// The ray struct is boxed and tagged "Ray", so it can be passed straight to bindings that
        /// unbox a Ray, such as Bounds.IntersectRay.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ViewportPointToRay(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Ray r = obj.ViewportPointToRay(a1);
            LuaStatic.addGameObject2Lua(L, r, "Ray");
            return 1;
        }
        /// <summary>
        /// Same as ViewportPointToRay, but argument 2 is in screen pixels.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ScreenPointToRay(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Vector3 a1 = LuaStatic.ReadVector3FromLua(L, 2);
            Ray r = obj.ScreenPointToRay(a1);
            LuaStatic.addGameObject2Lua(L, r, "Ray");
            return 1;
        }
        /// <summary>
        /// Argument 2 is cast directly to Camera, and all of its settings are copied onto the
        /// camera in argument 1.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CopyFrom(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Camera a1 = (Camera)Funcs.GetObj(L, 2);
            obj.CopyFrom(a1);
            return 0;
        }
        /// <summary>
        /// Renders the camera immediately with its current settings; nothing is pushed, so it
        /// returns 0.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Render(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.Render();
            return 0;
        }
        /// <summary>
        /// Argument 2 is the shader and argument 3 the replacement tag, read with lua_tostring; the
        /// render happens once, without changing the camera's stored replacement shader.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RenderWithShader(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Shader a1 = (Shader)Funcs.GetObj(L, 2);
            string a2 = LuaDLL.lua_tostring(L, 3);
            obj.RenderWithShader(a1, a2);
            return 0;
        }
        /// <summary>
        /// Stores the shader and tag on the camera so later renders use them, until
        /// ResetReplacementShader is called.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetReplacementShader(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Shader a1 = (Shader)Funcs.GetObj(L, 2);
            string a2 = LuaDLL.lua_tostring(L, 3);
            obj.SetReplacementShader(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ResetReplacementShader(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ResetReplacementShader();
            return 0;
        }
        /// <summary>
        /// The Cubemap overload. Lua reaches the RenderTexture one under RenderToCubemap_2, because
        /// overloads are told apart only by key name. Unity's success flag is pushed as a boolean.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RenderToCubemap(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Cubemap a1 = (Cubemap)Funcs.GetObj(L, 2);
            bool r = obj.RenderToCubemap(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RenderToCubemap_2(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            RenderTexture a1 = (RenderTexture)Funcs.GetObj(L, 2);
            bool r = obj.RenderToCubemap(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        /// <summary>
        /// Each nil or missing argument becomes default(RenderBuffer). Otherwise arguments 2 and 3
        /// are unboxed as the colour and depth buffers.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetTargetBuffers(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            RenderBuffer a1 = (LuaDLL.lua_isnoneornil(L, 2) ? default(RenderBuffer) : (RenderBuffer)Funcs.GetObj(L, 2));
            RenderBuffer a2 = (LuaDLL.lua_isnoneornil(L, 3) ? default(RenderBuffer) : (RenderBuffer)Funcs.GetObj(L, 3));
            obj.SetTargetBuffers(a1, a2);
            return 0;
        }
        /// <summary>
        /// Pushes a fresh table that LuaDump.DumpValue fills under the label "Camera", with a new
        /// dumped dictionary for each call.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            Camera obj = Funcs.GetObj(L, 1) as Camera;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Camera", 0, dumped);
            return 1;
        }
        /// <summary>
        /// Reports true when no entry exists for the userdata address, or when the stored Camera
        /// compares equal to null under Unity's ==, as a destroyed camera does.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (Camera)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Instance accessors, static queries and methods share the one method table. There is no
        /// constructor entry, so Lua cannot create a Camera through this table. The table is
        /// duplicated into mtCamera and wrapped by mtpCamera, whose __index is the method table,
        /// and the final pop balances the stack.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_fieldOfView); LuaDLL.lua_setfield(L, -2, "get_fieldOfView");
            LuaDLL.lua_pushstdcallcfunction(L, set_fieldOfView); LuaDLL.lua_setfield(L, -2, "set_fieldOfView");
            LuaDLL.lua_pushstdcallcfunction(L, get_nearClipPlane); LuaDLL.lua_setfield(L, -2, "get_nearClipPlane");
            LuaDLL.lua_pushstdcallcfunction(L, set_nearClipPlane); LuaDLL.lua_setfield(L, -2, "set_nearClipPlane");
            LuaDLL.lua_pushstdcallcfunction(L, get_farClipPlane); LuaDLL.lua_setfield(L, -2, "get_farClipPlane");
            LuaDLL.lua_pushstdcallcfunction(L, set_farClipPlane); LuaDLL.lua_setfield(L, -2, "set_farClipPlane");
            LuaDLL.lua_pushstdcallcfunction(L, get_orthographic); LuaDLL.lua_setfield(L, -2, "get_orthographic");
            LuaDLL.lua_pushstdcallcfunction(L, set_orthographic); LuaDLL.lua_setfield(L, -2, "set_orthographic");
            LuaDLL.lua_pushstdcallcfunction(L, get_orthographicSize); LuaDLL.lua_setfield(L, -2, "get_orthographicSize");
            LuaDLL.lua_pushstdcallcfunction(L, set_orthographicSize); LuaDLL.lua_setfield(L, -2, "set_orthographicSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_depth); LuaDLL.lua_setfield(L, -2, "get_depth");
            LuaDLL.lua_pushstdcallcfunction(L, set_depth); LuaDLL.lua_setfield(L, -2, "set_depth");
            LuaDLL.lua_pushstdcallcfunction(L, get_cullingMask); LuaDLL.lua_setfield(L, -2, "get_cullingMask");
            LuaDLL.lua_pushstdcallcfunction(L, set_cullingMask); LuaDLL.lua_setfield(L, -2, "set_cullingMask");
            LuaDLL.lua_pushstdcallcfunction(L, get_eventMask); LuaDLL.lua_setfield(L, -2, "get_eventMask");
            LuaDLL.lua_pushstdcallcfunction(L, set_eventMask); LuaDLL.lua_setfield(L, -2, "set_eventMask");
            LuaDLL.lua_pushstdcallcfunction(L, get_clearFlags); LuaDLL.lua_setfield(L, -2, "get_clearFlags");
            LuaDLL.lua_pushstdcallcfunction(L, set_clearFlags); LuaDLL.lua_setfield(L, -2, "set_clearFlags");
            LuaDLL.lua_pushstdcallcfunction(L, get_backgroundColor); LuaDLL.lua_setfield(L, -2, "get_backgroundColor");
            LuaDLL.lua_pushstdcallcfunction(L, set_backgroundColor); LuaDLL.lua_setfield(L, -2, "set_backgroundColor");
            LuaDLL.lua_pushstdcallcfunction(L, get_rect); LuaDLL.lua_setfield(L, -2, "get_rect");
            LuaDLL.lua_pushstdcallcfunction(L, set_rect); LuaDLL.lua_setfield(L, -2, "set_rect");
            LuaDLL.lua_pushstdcallcfunction(L, get_targetTexture); LuaDLL.lua_setfield(L, -2, "get_targetTexture");
            LuaDLL.lua_pushstdcallcfunction(L, set_targetTexture); LuaDLL.lua_setfield(L, -2, "set_targetTexture");
            LuaDLL.lua_pushstdcallcfunction(L, get_renderingPath); LuaDLL.lua_setfield(L, -2, "get_renderingPath");
            LuaDLL.lua_pushstdcallcfunction(L, set_renderingPath); LuaDLL.lua_setfield(L, -2, "set_renderingPath");
            LuaDLL.lua_pushstdcallcfunction(L, get_depthTextureMode); LuaDLL.lua_setfield(L, -2, "get_depthTextureMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_depthTextureMode); LuaDLL.lua_setfield(L, -2, "set_depthTextureMode");
            LuaDLL.lua_pushstdcallcfunction(L, get_hdr); LuaDLL.lua_setfield(L, -2, "get_hdr");
            LuaDLL.lua_pushstdcallcfunction(L, set_hdr); LuaDLL.lua_setfield(L, -2, "set_hdr");
            LuaDLL.lua_pushstdcallcfunction(L, get_useOcclusionCulling); LuaDLL.lua_setfield(L, -2, "get_useOcclusionCulling");
            LuaDLL.lua_pushstdcallcfunction(L, set_useOcclusionCulling); LuaDLL.lua_setfield(L, -2, "set_useOcclusionCulling");
            LuaDLL.lua_pushstdcallcfunction(L, get_layerCullDistances); LuaDLL.lua_setfield(L, -2, "get_layerCullDistances");
            LuaDLL.lua_pushstdcallcfunction(L, set_layerCullDistances); LuaDLL.lua_setfield(L, -2, "set_layerCullDistances");
            LuaDLL.lua_pushstdcallcfunction(L, get_layerCullSpherical); LuaDLL.lua_setfield(L, -2, "get_layerCullSpherical");
            LuaDLL.lua_pushstdcallcfunction(L, set_layerCullSpherical); LuaDLL.lua_setfield(L, -2, "set_layerCullSpherical");
            LuaDLL.lua_pushstdcallcfunction(L, get_transparencySortMode); LuaDLL.lua_setfield(L, -2, "get_transparencySortMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_transparencySortMode); LuaDLL.lua_setfield(L, -2, "set_transparencySortMode");
            LuaDLL.lua_pushstdcallcfunction(L, get_stereoConvergence); LuaDLL.lua_setfield(L, -2, "get_stereoConvergence");
            LuaDLL.lua_pushstdcallcfunction(L, set_stereoConvergence); LuaDLL.lua_setfield(L, -2, "set_stereoConvergence");
            LuaDLL.lua_pushstdcallcfunction(L, get_stereoSeparation); LuaDLL.lua_setfield(L, -2, "get_stereoSeparation");
            LuaDLL.lua_pushstdcallcfunction(L, set_stereoSeparation); LuaDLL.lua_setfield(L, -2, "set_stereoSeparation");
            LuaDLL.lua_pushstdcallcfunction(L, get_stereoEnabled); LuaDLL.lua_setfield(L, -2, "get_stereoEnabled");
            LuaDLL.lua_pushstdcallcfunction(L, get_velocity); LuaDLL.lua_setfield(L, -2, "get_velocity");
            LuaDLL.lua_pushstdcallcfunction(L, get_replacementShader); LuaDLL.lua_setfield(L, -2, "get_replacementShader");
            LuaDLL.lua_pushstdcallcfunction(L, get_replacementTag); LuaDLL.lua_setfield(L, -2, "get_replacementTag");
            LuaDLL.lua_pushstdcallcfunction(L, get_isOrthoGraphic); LuaDLL.lua_setfield(L, -2, "get_isOrthoGraphic");
            LuaDLL.lua_pushstdcallcfunction(L, set_isOrthoGraphic); LuaDLL.lua_setfield(L, -2, "set_isOrthoGraphic");
            LuaDLL.lua_pushstdcallcfunction(L, get_actualRenderingPath); LuaDLL.lua_setfield(L, -2, "get_actualRenderingPath");
            LuaDLL.lua_pushstdcallcfunction(L, get_main); LuaDLL.lua_setfield(L, -2, "get_main");
            LuaDLL.lua_pushstdcallcfunction(L, get_current); LuaDLL.lua_setfield(L, -2, "get_current");
            LuaDLL.lua_pushstdcallcfunction(L, get_allCameras); LuaDLL.lua_setfield(L, -2, "get_allCameras");
            LuaDLL.lua_pushstdcallcfunction(L, get_allCamerasCount); LuaDLL.lua_setfield(L, -2, "get_allCamerasCount");
            LuaDLL.lua_pushstdcallcfunction(L, get_pixelRect); LuaDLL.lua_setfield(L, -2, "get_pixelRect");
            LuaDLL.lua_pushstdcallcfunction(L, set_pixelRect); LuaDLL.lua_setfield(L, -2, "set_pixelRect");
            LuaDLL.lua_pushstdcallcfunction(L, get_pixelWidth); LuaDLL.lua_setfield(L, -2, "get_pixelWidth");
            LuaDLL.lua_pushstdcallcfunction(L, get_pixelHeight); LuaDLL.lua_setfield(L, -2, "get_pixelHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_aspect); LuaDLL.lua_setfield(L, -2, "get_aspect");
            LuaDLL.lua_pushstdcallcfunction(L, set_aspect); LuaDLL.lua_setfield(L, -2, "set_aspect");
            LuaDLL.lua_pushstdcallcfunction(L, get_worldToCameraMatrix); LuaDLL.lua_setfield(L, -2, "get_worldToCameraMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, set_worldToCameraMatrix); LuaDLL.lua_setfield(L, -2, "set_worldToCameraMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, get_cameraToWorldMatrix); LuaDLL.lua_setfield(L, -2, "get_cameraToWorldMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, get_projectionMatrix); LuaDLL.lua_setfield(L, -2, "get_projectionMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, set_projectionMatrix); LuaDLL.lua_setfield(L, -2, "set_projectionMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, ResetAspect); LuaDLL.lua_setfield(L, -2, "ResetAspect");
            LuaDLL.lua_pushstdcallcfunction(L, ResetWorldToCameraMatrix); LuaDLL.lua_setfield(L, -2, "ResetWorldToCameraMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, ResetProjectionMatrix); LuaDLL.lua_setfield(L, -2, "ResetProjectionMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, WorldToViewportPoint); LuaDLL.lua_setfield(L, -2, "WorldToViewportPoint");
            LuaDLL.lua_pushstdcallcfunction(L, ViewportToWorldPoint); LuaDLL.lua_setfield(L, -2, "ViewportToWorldPoint");
            LuaDLL.lua_pushstdcallcfunction(L, ViewportToScreenPoint); LuaDLL.lua_setfield(L, -2, "ViewportToScreenPoint");
            LuaDLL.lua_pushstdcallcfunction(L, ScreenToViewportPoint); LuaDLL.lua_setfield(L, -2, "ScreenToViewportPoint");
            LuaDLL.lua_pushstdcallcfunction(L, WorldToScreenPoint); LuaDLL.lua_setfield(L, -2, "WorldToScreenPoint");
            LuaDLL.lua_pushstdcallcfunction(L, ScreenToWorldPoint); LuaDLL.lua_setfield(L, -2, "ScreenToWorldPoint");
            LuaDLL.lua_pushstdcallcfunction(L, ViewportPointToRay); LuaDLL.lua_setfield(L, -2, "ViewportPointToRay");
            LuaDLL.lua_pushstdcallcfunction(L, ScreenPointToRay); LuaDLL.lua_setfield(L, -2, "ScreenPointToRay");
            LuaDLL.lua_pushstdcallcfunction(L, CopyFrom); LuaDLL.lua_setfield(L, -2, "CopyFrom");
            LuaDLL.lua_pushstdcallcfunction(L, Render); LuaDLL.lua_setfield(L, -2, "Render");
            LuaDLL.lua_pushstdcallcfunction(L, RenderWithShader); LuaDLL.lua_setfield(L, -2, "RenderWithShader");
            LuaDLL.lua_pushstdcallcfunction(L, SetReplacementShader); LuaDLL.lua_setfield(L, -2, "SetReplacementShader");
            LuaDLL.lua_pushstdcallcfunction(L, ResetReplacementShader); LuaDLL.lua_setfield(L, -2, "ResetReplacementShader");
            LuaDLL.lua_pushstdcallcfunction(L, RenderToCubemap); LuaDLL.lua_setfield(L, -2, "RenderToCubemap");
            LuaDLL.lua_pushstdcallcfunction(L, RenderToCubemap_2); LuaDLL.lua_setfield(L, -2, "RenderToCubemap_2");
            LuaDLL.lua_pushstdcallcfunction(L, SetTargetBuffers); LuaDLL.lua_setfield(L, -2, "SetTargetBuffers");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind maps to the shared LuaStatic.removeGameObjectFrameCache, as in the other
            // bindings.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtCamera");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpCamera");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Reads mtpBehaviour, so that binding's Register must already have run. Lookups that miss
        /// in mtCamera then continue through mtpBehaviour's __index.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtCamera");
            LuaDLL.lua_getglobal(L, "mtpBehaviour");
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Camera");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // As in the Bounds binding, the three pushvalue -4 calls pass the method table, the
            // class table and the fresh table to createcstable, with no results kept.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The fresh table becomes the class table's metatable. The class table is popped into
            // the global Camera, and the last pop removes mtCamera.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Camera");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
