/*
 * Exposes UIWidget instances to Lua as static callbacks that read self from stack index 1 and
 * report the count of values pushed. Getters push one value each. Setters and methods read
 * arguments from index 2 onward, convert them with the Lua to* functions, and call the matching
 * UIWidget member. Register collects every callback into the global mtUIWidget and publishes
 * mtpUIWidget with __index pointing at it. SetMtLink, run afterwards, chains mtUIWidget to
 * mtpUIRect and builds the global UIWidget table through createcstable. Liveness checks go through
 * LuaStatic's shared objs dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for UIWidget: method table mtUIWidget (accessors get_/set_, methods, get_isnil, unbind) and the global "UIWidget".
    /// </summary>
    public class LuaUIWidget
    {
        /// <summary>
        /// This shares LuaStatic.objs by reference, so entries added or removed elsewhere are seen
        /// immediately by get_isnil.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_autoResizeBoxCollider(IntPtr L)
        {
            // Every callback in this class starts with the same guard. If index 1 does not resolve
            // to a UIWidget, it raises a Lua error with a "nullobj call" traceback instead of
            // reading or writing anything.
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.autoResizeBoxCollider);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_autoResizeBoxCollider(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean follows Lua truthiness: only nil and false give false. So passing 0 or
            // an empty string enables the flag, and omitting the argument disables it.
            obj.autoResizeBoxCollider = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hideIfOffScreen(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.hideIfOffScreen);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_hideIfOffScreen(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.hideIfOffScreen = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_keepAspectRatio(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The enum travels to Lua as its underlying integer. The same number read here can be
            // passed back to set_keepAspectRatio to restore the setting.
            LuaDLL.lua_pushinteger(L, (int)obj.keepAspectRatio);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_keepAspectRatio(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer is cast straight to the enum type. A non-number argument converts to 0
            // through lua_tointeger, so the widget then gets the enum member whose value is 0.
            obj.keepAspectRatio = (UIWidget.KeepAspectRatio)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_aspectRatio(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.aspectRatio);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_aspectRatio(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The Lua double is narrowed to float, and a missing argument gives 0.
            obj.aspectRatio = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_panel(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Reference-typed members are null-checked first, so Lua receives nil rather than a
            // wrapper around nothing. The type name passed, here UIPanel, selects the Lua-side
            // type of the wrapper.
            if (obj.panel == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.panel, "UIPanel");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_panel(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This is a direct cast: nil detaches the panel, and an object of another type throws
            // InvalidCastException rather than being ignored. The geometry, drawCall,
            // modelGameObject, material, mainTexture and shader setters below behave the same way.
            obj.panel = (UIPanel)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_geometry(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.geometry == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.geometry, "UIGeometry");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_geometry(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.geometry = (UIGeometry)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_fillGeometry(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.fillGeometry);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_fillGeometry(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.fillGeometry = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_drawCall(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.drawCall == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.drawCall, "UIDrawCall");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_drawCall(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.drawCall = (UIDrawCall)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_modelGameObject(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.modelGameObject == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.modelGameObject, "GameObject");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_modelGameObject(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.modelGameObject = (GameObject)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsLayerChanglable(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // There is only a getter for this member; Register installs no matching set_ entry.
            LuaDLL.lua_pushboolean(L, obj.IsLayerChanglable);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_drawRegion(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A Vector4 is handed to LuaStatic's writer instead of addGameObject2Lua, and the
            // return value of 1 relies on that writer leaving exactly one value.
            LuaStatic.WriteVector4ToLua(L, obj.drawRegion);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_drawRegion(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The vector is rebuilt by LuaStatic's reader from whatever sits at index 2. The
            // getter and setter use the paired writer and reader, so a value read can be written
            // back unchanged.
            obj.drawRegion = LuaStatic.ReadVector4FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pivotOffset(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector2ToLua(L, obj.pivotOffset);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_width(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Width is pushed as a Lua integer, not a float.
            LuaDLL.lua_pushinteger(L, obj.width);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_width(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_tointeger gives 0 for a missing or non-numeric argument, so a call without a
            // value asks the widget for width 0.
            obj.width = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_height(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.height);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_height(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.height = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_color(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Color is a struct, so there is no null check: it is boxed and always wrapped under
            // the type name Color.
            LuaStatic.addGameObject2Lua(L, obj.color, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_color(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // nil or no argument stores default(Color), whose channels are all 0. Any other value
            // must unbox as a Color, otherwise the cast throws InvalidCastException.
            obj.color = (LuaDLL.lua_isnoneornil(L, 2) ? default(Color) : (Color)Funcs.GetObj(L, 2));
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_alpha(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushnumber(L, obj.alpha);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_alpha(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.alpha = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isVisible(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isVisible);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hasVertices(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.hasVertices);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_rawPivot(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // rawPivot and pivot are separate members with their own getter and setter pairs, and
            // both cross to Lua as integers.
            LuaDLL.lua_pushinteger(L, (int)obj.rawPivot);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_rawPivot(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The same integer cast as set_pivot, but it writes rawPivot instead.
            obj.rawPivot = (UIWidget.Pivot)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pivot(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, (int)obj.pivot);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pivot(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.pivot = (UIWidget.Pivot)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_depth(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.depth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_depth(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.depth = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_raycastDepth(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // raycastDepth is read-only from Lua, unlike depth above, which has a setter.
            LuaDLL.lua_pushinteger(L, obj.raycastDepth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localCorners(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // This always returns a table. A null array gives an empty one instead of nil. Entries
            // are stored with rawseti at 1-based keys in array order, so a three-element array
            // becomes keys 1, 2 and 3.
            if (obj.localCorners != null) { int n = 0; foreach (var e in obj.localCorners) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localSize(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector2ToLua(L, obj.localSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_localCenter(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.localCenter);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_worldCorners(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_newtable(L);
            // This builds the same 1-based table as get_localCorners, but from worldCorners.
            if (obj.worldCorners != null) { int n = 0; foreach (var e in obj.worldCorners) { LuaStatic.WriteVector3ToLua(L, e); LuaDLL.lua_rawseti(L, -2, ++n); } }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_worldCenter(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector3ToLua(L, obj.worldCenter);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_drawingDimensions(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Like drawRegion, this returns a Vector4 through LuaStatic's writer, but no setter is
            // registered for it.
            LuaStatic.WriteVector4ToLua(L, obj.drawingDimensions);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_material(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A null material gives nil. The mainTexture and shader getters below follow the same
            // pattern with their own type names.
            if (obj.material == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.material, "Material");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_material(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.material = (Material)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mainTexture(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.mainTexture == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.mainTexture, "Texture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mainTexture(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.mainTexture = (Texture)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_shader(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            if (obj.shader == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, obj.shader, "Shader");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_shader(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.shader = (Shader)Funcs.GetObj(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_relativeSize(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // relativeSize, hasBoxCollider, minWidth and minHeight are getter-only here.
            LuaStatic.WriteVector2ToLua(L, obj.relativeSize);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_hasBoxCollider(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.hasBoxCollider);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_minWidth(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.minWidth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_minHeight(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.minHeight);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_border(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaStatic.WriteVector4ToLua(L, obj.border);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_border(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // This reads the Vector4 at index 2 with the same reader as set_drawRegion.
            obj.border = LuaStatic.ReadVector4FromLua(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetDimensions(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Missing or non-numeric arguments become 0, so SetDimensions(w) with only one value
            // passes 0 as the second dimension.
            int a1 = LuaDLL.lua_tointeger(L, 2);
            int a2 = LuaDLL.lua_tointeger(L, 3);
            obj.SetDimensions(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetRect(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The four values come from indices 2 through 5 in order, each defaulting to 0 when
            // absent. For example, SetRect(w, 10, 20) passes (10, 20, 0, 0).
            float a1 = (float)LuaDLL.lua_tonumber(L, 2);
            float a2 = (float)LuaDLL.lua_tonumber(L, 3);
            float a3 = (float)LuaDLL.lua_tonumber(L, 4);
            float a4 = (float)LuaDLL.lua_tonumber(L, 5);
            obj.SetRect(a1, a2, a3, a4);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ResizeCollider(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // There are no arguments and no return value; the call is forwarded as is.
            obj.ResizeCollider();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CalculateBounds(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Bounds is a struct, so the result is boxed and always wrapped as Bounds, never nil.
            Bounds r = obj.CalculateBounds();
            LuaStatic.addGameObject2Lua(L, r, "Bounds");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CalculateBounds_2(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A Lua table holds one function per key, so the overload taking a Transform is
            // registered under its own name, CalculateBounds_2. A nil argument passes a null
            // Transform straight to UIWidget.
            Transform a1 = (Transform)Funcs.GetObj(L, 2);
            Bounds r = obj.CalculateBounds(a1);
            LuaStatic.addGameObject2Lua(L, r, "Bounds");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetDirty(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.SetDirty();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MarkAsChanged(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.MarkAsChanged();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CalculateFinalAlpha(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The argument is truncated to an integer by lua_tointeger, and a missing argument
            // gives 0. The float result is returned as a Lua number.
            int a1 = LuaDLL.lua_tointeger(L, 2);
            float r = obj.CalculateFinalAlpha(a1);
            LuaDLL.lua_pushnumber(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Invalidate(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A missing argument is read as false by lua_toboolean.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            obj.Invalidate(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CreatePanel(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            UIPanel r = obj.CreatePanel();
            // An optional second argument overrides the wrapper's type name, and the default is
            // UIPanel. lua_isstring also accepts numbers, so passing 5 would wrap the panel under
            // the name "5". A null result is pushed as nil whatever the second argument is.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 2) ? LuaDLL.lua_tostring(L, 2) : "UIPanel");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int RemoveFromPanel(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.RemoveFromPanel();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CheckLayer(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.CheckLayer();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ParentHasChanged(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.ParentHasChanged();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MakePixelPerfect(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.MakePixelPerfect();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UIWidget obj = Funcs.GetObj(L, 1) as UIWidget;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Each call gets a fresh dictionary, so a dump does not inherit what an earlier dump
            // recorded.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UIWidget", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The key is the userdata's address, so only a wrapper registered in objs can report
            // false. The cast makes the comparison use UIWidget's own == operator rather than
            // reference equality, and an address that is missing reads as nil.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (UIWidget)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        public static void Register(IntPtr L)
        {
            // The table is filled in place: each push followed by setfield at -2 stores one
            // callback and leaves only the table on the stack. Members exposed without a setter,
            // such as isVisible and localCorners, get only a get_ key.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_autoResizeBoxCollider); LuaDLL.lua_setfield(L, -2, "get_autoResizeBoxCollider");
            LuaDLL.lua_pushstdcallcfunction(L, set_autoResizeBoxCollider); LuaDLL.lua_setfield(L, -2, "set_autoResizeBoxCollider");
            LuaDLL.lua_pushstdcallcfunction(L, get_hideIfOffScreen); LuaDLL.lua_setfield(L, -2, "get_hideIfOffScreen");
            LuaDLL.lua_pushstdcallcfunction(L, set_hideIfOffScreen); LuaDLL.lua_setfield(L, -2, "set_hideIfOffScreen");
            LuaDLL.lua_pushstdcallcfunction(L, get_keepAspectRatio); LuaDLL.lua_setfield(L, -2, "get_keepAspectRatio");
            LuaDLL.lua_pushstdcallcfunction(L, set_keepAspectRatio); LuaDLL.lua_setfield(L, -2, "set_keepAspectRatio");
            LuaDLL.lua_pushstdcallcfunction(L, get_aspectRatio); LuaDLL.lua_setfield(L, -2, "get_aspectRatio");
            LuaDLL.lua_pushstdcallcfunction(L, set_aspectRatio); LuaDLL.lua_setfield(L, -2, "set_aspectRatio");
            LuaDLL.lua_pushstdcallcfunction(L, get_panel); LuaDLL.lua_setfield(L, -2, "get_panel");
            LuaDLL.lua_pushstdcallcfunction(L, set_panel); LuaDLL.lua_setfield(L, -2, "set_panel");
            LuaDLL.lua_pushstdcallcfunction(L, get_geometry); LuaDLL.lua_setfield(L, -2, "get_geometry");
            LuaDLL.lua_pushstdcallcfunction(L, set_geometry); LuaDLL.lua_setfield(L, -2, "set_geometry");
            LuaDLL.lua_pushstdcallcfunction(L, get_fillGeometry); LuaDLL.lua_setfield(L, -2, "get_fillGeometry");
            LuaDLL.lua_pushstdcallcfunction(L, set_fillGeometry); LuaDLL.lua_setfield(L, -2, "set_fillGeometry");
            LuaDLL.lua_pushstdcallcfunction(L, get_drawCall); LuaDLL.lua_setfield(L, -2, "get_drawCall");
            LuaDLL.lua_pushstdcallcfunction(L, set_drawCall); LuaDLL.lua_setfield(L, -2, "set_drawCall");
            LuaDLL.lua_pushstdcallcfunction(L, get_modelGameObject); LuaDLL.lua_setfield(L, -2, "get_modelGameObject");
            LuaDLL.lua_pushstdcallcfunction(L, set_modelGameObject); LuaDLL.lua_setfield(L, -2, "set_modelGameObject");
            LuaDLL.lua_pushstdcallcfunction(L, get_IsLayerChanglable); LuaDLL.lua_setfield(L, -2, "get_IsLayerChanglable");
            LuaDLL.lua_pushstdcallcfunction(L, get_drawRegion); LuaDLL.lua_setfield(L, -2, "get_drawRegion");
            LuaDLL.lua_pushstdcallcfunction(L, set_drawRegion); LuaDLL.lua_setfield(L, -2, "set_drawRegion");
            LuaDLL.lua_pushstdcallcfunction(L, get_pivotOffset); LuaDLL.lua_setfield(L, -2, "get_pivotOffset");
            LuaDLL.lua_pushstdcallcfunction(L, get_width); LuaDLL.lua_setfield(L, -2, "get_width");
            LuaDLL.lua_pushstdcallcfunction(L, set_width); LuaDLL.lua_setfield(L, -2, "set_width");
            LuaDLL.lua_pushstdcallcfunction(L, get_height); LuaDLL.lua_setfield(L, -2, "get_height");
            LuaDLL.lua_pushstdcallcfunction(L, set_height); LuaDLL.lua_setfield(L, -2, "set_height");
            LuaDLL.lua_pushstdcallcfunction(L, get_color); LuaDLL.lua_setfield(L, -2, "get_color");
            LuaDLL.lua_pushstdcallcfunction(L, set_color); LuaDLL.lua_setfield(L, -2, "set_color");
            LuaDLL.lua_pushstdcallcfunction(L, get_alpha); LuaDLL.lua_setfield(L, -2, "get_alpha");
            LuaDLL.lua_pushstdcallcfunction(L, set_alpha); LuaDLL.lua_setfield(L, -2, "set_alpha");
            LuaDLL.lua_pushstdcallcfunction(L, get_isVisible); LuaDLL.lua_setfield(L, -2, "get_isVisible");
            LuaDLL.lua_pushstdcallcfunction(L, get_hasVertices); LuaDLL.lua_setfield(L, -2, "get_hasVertices");
            LuaDLL.lua_pushstdcallcfunction(L, get_rawPivot); LuaDLL.lua_setfield(L, -2, "get_rawPivot");
            LuaDLL.lua_pushstdcallcfunction(L, set_rawPivot); LuaDLL.lua_setfield(L, -2, "set_rawPivot");
            LuaDLL.lua_pushstdcallcfunction(L, get_pivot); LuaDLL.lua_setfield(L, -2, "get_pivot");
            LuaDLL.lua_pushstdcallcfunction(L, set_pivot); LuaDLL.lua_setfield(L, -2, "set_pivot");
            LuaDLL.lua_pushstdcallcfunction(L, get_depth); LuaDLL.lua_setfield(L, -2, "get_depth");
            LuaDLL.lua_pushstdcallcfunction(L, set_depth); LuaDLL.lua_setfield(L, -2, "set_depth");
            LuaDLL.lua_pushstdcallcfunction(L, get_raycastDepth); LuaDLL.lua_setfield(L, -2, "get_raycastDepth");
            LuaDLL.lua_pushstdcallcfunction(L, get_localCorners); LuaDLL.lua_setfield(L, -2, "get_localCorners");
            LuaDLL.lua_pushstdcallcfunction(L, get_localSize); LuaDLL.lua_setfield(L, -2, "get_localSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_localCenter); LuaDLL.lua_setfield(L, -2, "get_localCenter");
            LuaDLL.lua_pushstdcallcfunction(L, get_worldCorners); LuaDLL.lua_setfield(L, -2, "get_worldCorners");
            LuaDLL.lua_pushstdcallcfunction(L, get_worldCenter); LuaDLL.lua_setfield(L, -2, "get_worldCenter");
            LuaDLL.lua_pushstdcallcfunction(L, get_drawingDimensions); LuaDLL.lua_setfield(L, -2, "get_drawingDimensions");
            LuaDLL.lua_pushstdcallcfunction(L, get_material); LuaDLL.lua_setfield(L, -2, "get_material");
            LuaDLL.lua_pushstdcallcfunction(L, set_material); LuaDLL.lua_setfield(L, -2, "set_material");
            LuaDLL.lua_pushstdcallcfunction(L, get_mainTexture); LuaDLL.lua_setfield(L, -2, "get_mainTexture");
            LuaDLL.lua_pushstdcallcfunction(L, set_mainTexture); LuaDLL.lua_setfield(L, -2, "set_mainTexture");
            LuaDLL.lua_pushstdcallcfunction(L, get_shader); LuaDLL.lua_setfield(L, -2, "get_shader");
            LuaDLL.lua_pushstdcallcfunction(L, set_shader); LuaDLL.lua_setfield(L, -2, "set_shader");
            LuaDLL.lua_pushstdcallcfunction(L, get_relativeSize); LuaDLL.lua_setfield(L, -2, "get_relativeSize");
            LuaDLL.lua_pushstdcallcfunction(L, get_hasBoxCollider); LuaDLL.lua_setfield(L, -2, "get_hasBoxCollider");
            LuaDLL.lua_pushstdcallcfunction(L, get_minWidth); LuaDLL.lua_setfield(L, -2, "get_minWidth");
            LuaDLL.lua_pushstdcallcfunction(L, get_minHeight); LuaDLL.lua_setfield(L, -2, "get_minHeight");
            LuaDLL.lua_pushstdcallcfunction(L, get_border); LuaDLL.lua_setfield(L, -2, "get_border");
            LuaDLL.lua_pushstdcallcfunction(L, set_border); LuaDLL.lua_setfield(L, -2, "set_border");
            // Methods are stored under their plain names, while accessors use get_ and set_
            // prefixes, so Lua callers can tell the two apart by key.
            LuaDLL.lua_pushstdcallcfunction(L, SetDimensions); LuaDLL.lua_setfield(L, -2, "SetDimensions");
            LuaDLL.lua_pushstdcallcfunction(L, SetRect); LuaDLL.lua_setfield(L, -2, "SetRect");
            LuaDLL.lua_pushstdcallcfunction(L, ResizeCollider); LuaDLL.lua_setfield(L, -2, "ResizeCollider");
            LuaDLL.lua_pushstdcallcfunction(L, CalculateBounds); LuaDLL.lua_setfield(L, -2, "CalculateBounds");
            LuaDLL.lua_pushstdcallcfunction(L, CalculateBounds_2); LuaDLL.lua_setfield(L, -2, "CalculateBounds_2");
            LuaDLL.lua_pushstdcallcfunction(L, SetDirty); LuaDLL.lua_setfield(L, -2, "SetDirty");
            LuaDLL.lua_pushstdcallcfunction(L, MarkAsChanged); LuaDLL.lua_setfield(L, -2, "MarkAsChanged");
            LuaDLL.lua_pushstdcallcfunction(L, CalculateFinalAlpha); LuaDLL.lua_setfield(L, -2, "CalculateFinalAlpha");
            LuaDLL.lua_pushstdcallcfunction(L, Invalidate); LuaDLL.lua_setfield(L, -2, "Invalidate");
            LuaDLL.lua_pushstdcallcfunction(L, CreatePanel); LuaDLL.lua_setfield(L, -2, "CreatePanel");
            LuaDLL.lua_pushstdcallcfunction(L, RemoveFromPanel); LuaDLL.lua_setfield(L, -2, "RemoveFromPanel");
            LuaDLL.lua_pushstdcallcfunction(L, CheckLayer); LuaDLL.lua_setfield(L, -2, "CheckLayer");
            LuaDLL.lua_pushstdcallcfunction(L, ParentHasChanged); LuaDLL.lua_setfield(L, -2, "ParentHasChanged");
            LuaDLL.lua_pushstdcallcfunction(L, MakePixelPerfect); LuaDLL.lua_setfield(L, -2, "MakePixelPerfect");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind uses the shared LuaStatic handler rather than a UIWidget-specific one.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // The duplicate is consumed by setglobal, keeping the method table on the stack. The
            // new table then takes it as __index and is published as mtpUIWidget, and the final
            // pop restores the caller's stack.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtUIWidget");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpUIWidget");
            LuaDLL.lua_pop(L, 1);
        }
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtUIWidget");
            // mtpUIRect must already be published, because its __index is what resolves keys
            // missing from mtUIWidget. If that global is nil, setmetatable clears the link instead
            // of setting it.
            LuaDLL.lua_getglobal(L, "mtpUIRect");
            LuaDLL.lua_setmetatable(L, -2);
            // This info table becomes the global UIWidget. Its __gc entry points at LuaStatic's
            // shared collector, and its __towatch entry points at this class's dump callback.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIWidget");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue at -4 reaches one slot deeper than the last because the stack grows
            // by one. The three copies are therefore the method table, the info table and the
            // empty table, in that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // createcstable is called with three arguments and zero results, so afterwards the
            // stack is again the method table, the info table and the now-filled third table.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The filled third table is popped and set as the info table's metatable. The info
            // table is then popped into the global UIWidget, and the last pop removes the method
            // table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIWidget");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
