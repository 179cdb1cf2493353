/*
 * Exposes UnityEngine.Material to Lua as a set of native callbacks, each taking the Lua state L,
 * reading its arguments from the Lua stack with the target Material in slot 1, calling the
 * matching Material member and returning how many values it pushed back. Register builds one table
 * holding all these callbacks and publishes it as the global mtMaterial, plus a global mtpMaterial
 * whose __index points at that table so it can act as a metatable. SetMtLink must run after
 * Register and after the global mtpObject exists: it chains mtMaterial to mtpObject and builds the
 * global Material table through the Lua function createcstable. The objs field shares LuaStatic's
 * map from userdata addresses to C# objects, which get_isnil reads to tell whether a Lua handle
 * still refers to a live Material.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
namespace LuaInterface
{
    /// <summary>
    /// Holds only static callbacks and registration code; every instance callback has the same
    /// shape: resolve slot 1 to a Material, raise a Lua error with a traceback when that fails,
    /// convert the remaining slots, call into Unity and push any result.
    /// </summary>
    public class LuaMaterial
    {
        public LuaMaterial()
        {
        }
        /// <summary>
        /// Refers to the same dictionary object as LuaStatic.objs, so entries added or removed
        /// there are seen here; get_isnil looks up userdata pointers in it, keyed by the pointer
        /// value as a long.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// MonoPInvokeCallback lets native Lua code call this static method when the runtime
        /// compiles ahead of time; get_color returns the color through addGameObject2Lua under the
        /// name "Color" rather than as separate numbers, so Lua gets whatever LuaStatic builds for
        /// that type name.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_color(IntPtr L)
        {
            // The as-cast turns both a missing object and an object of another type into null, so
            // either case takes the error branch below.
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                // The traceback message is produced before lua_error raises the error; the return
                // after it only gives the method a value on every path.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.addGameObject2Lua(L, obj.color, "Color");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_color(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A nil or missing second argument sets the color to default(Color), which has all
            // four channels at zero, i.e. (0,0,0,0), fully transparent black; anything else is
            // unboxed straight to Color.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.color = (Color)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.color = new Color();
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mainTexture(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A material without a main texture pushes null with an empty type name, so Lua
            // receives an empty value instead of a typed Texture wrapper.
            if (obj.mainTexture == null)
            {
                LuaStatic.addGameObject2Lua(L, null, String.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj.mainTexture, "Texture");
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mainTexture(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Nil or a missing argument clears the main texture; otherwise slot 2 must resolve to
            // a Texture for the cast to hold.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.mainTexture = (Texture)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.mainTexture = null;
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mainTextureOffset(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Offsets travel as Vector2 through WriteVector2ToLua, a different path from the
            // color, which goes through addGameObject2Lua.
            LuaStatic.WriteVector2ToLua(L, obj.mainTextureOffset);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mainTextureOffset(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Vector2 v = new Vector2();
            // The value is read from stack slot 2 by ReadVector2FromLua; the Vector2 made on the
            // line before is replaced by this result.
            v = LuaStatic.ReadVector2FromLua(L, 2);
            obj.mainTextureOffset = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mainTextureScale(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector2ToLua(L, obj.mainTextureScale);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mainTextureScale(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Vector2 v = new Vector2();
            // Same conversion as set_mainTextureOffset: slot 2 is read as a Vector2 and written to
            // the scale.
            v = LuaStatic.ReadVector2FromLua(L, 2);
            obj.mainTextureScale = v;
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_passCount(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // passCount has only a getter here; Register publishes no setter for it.
            LuaDLL.lua_pushinteger(L, obj.passCount);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_renderQueue(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaDLL.lua_pushinteger(L, obj.renderQueue);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_renderQueue(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // The queue value is read from slot 2 with lua_tointeger and passed to Unity without
            // any range check in this method.
            obj.renderQueue = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_shader(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // As with mainTexture, a missing shader is pushed as null with an empty type name.
            if (obj.shader == null)
            {
                LuaStatic.addGameObject2Lua(L, null, String.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj.shader, "Shader");
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_shader(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Nil clears the shader; otherwise slot 2 is cast to Shader.
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.shader = (Shader)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.shader = null;
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_shaderKeywords(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // ci starts at 0 and is increased before each push, so the first keyword lands at key
            // 1, matching Lua's 1-based arrays: keywords {"A","B"} become {[1]="A",[2]="B"}.
            int ci = 0;
            LuaDLL.lua_newtable(L);
            foreach (var c in obj.shaderKeywords)
            {
                // Stack during one step: [table, keyword], then [table, keyword, ci]; lua_insert
                // at -2 swaps to [table, ci, keyword], and lua_settable at -3 stores table[ci] =
                // keyword and pops both, leaving only the table to return.
                LuaDLL.lua_pushstring(L, c);
                ci++;
                LuaDLL.lua_pushnumber(L, ci);
                LuaDLL.lua_insert(L, -2);
                LuaDLL.lua_settable(L, -3);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_shaderKeywords(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Converts a Lua array in slot 2 into a string array; an empty table gives length 0
            // and so assigns an empty array, which removes every keyword.
            List<System.String> list_c = new List<System.String>();
            // lua_objlen gives the array length of the table, so the loop reads keys 1 through
            // length.
            int length = LuaDLL.lua_objlen(L, 2);
            for (int i = 0; i < length; i++)
            {
                System.String element;
                // Pushing i + 1 and calling lua_gettable on slot 2 replaces the key with table[i +
                // 1] on top; the pop afterwards keeps the stack at its starting height for the
                // next step.
                LuaDLL.lua_pushinteger(L, i + 1);
                LuaDLL.lua_gettable(L, 2);
                element = LuaDLL.lua_tostring(L, -1);
                LuaDLL.lua_pop(L, 1);
                list_c.Add(element);
            }
            obj.shaderKeywords = list_c.ToArray();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int CopyPropertiesFromMaterial(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // A nil or missing source passes null on to Unity's CopyPropertiesFromMaterial; no
            // check is made here.
            Material Mat = null;
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                Mat = (Material)Funcs.GetObj(L, 2);
            }
            else
            {
                Mat = null;
            }
            obj.CopyPropertiesFromMaterial(Mat);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int DisableKeyword(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string keyword = null;
            // The keyword name comes from slot 2 as a string.
            keyword = LuaDLL.lua_tostring(L, 2);
            obj.DisableKeyword(keyword);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int EnableKeyword(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string keyword = null;
            // Same conversion as DisableKeyword: slot 2 gives the keyword name passed to Unity.
            keyword = LuaDLL.lua_tostring(L, 2);
            obj.EnableKeyword(keyword);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetColor(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string propertyName = null;
            // Reads the color property named in slot 2.
            propertyName = LuaDLL.lua_tostring(L, 2);
            Color o = obj.GetColor(propertyName);
            // The type name defaults to the runtime name of Color, "Color"; a string in slot 3
            // overrides it, and because lua_isstring also accepts numbers, a number there
            // overrides it too, as its string form.
            string typename = o.GetType().Name;
            if (LuaDLL.lua_isstring(L, 3))
            {
                typename = LuaDLL.lua_tostring(L, 3);
            }
            LuaStatic.addGameObject2Lua(L, o, typename);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetFloat(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string propertyName = null;
            propertyName = LuaDLL.lua_tostring(L, 2);
            // The float result is pushed as a Lua number.
            float ret = obj.GetFloat(propertyName);
            LuaDLL.lua_pushnumber(L, ret);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetInt(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string propertyName = null;
            propertyName = LuaDLL.lua_tostring(L, 2);
            // The int result is pushed as a Lua integer.
            int ret = obj.GetInt(propertyName);
            LuaDLL.lua_pushinteger(L, ret);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetMatrix(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string propertyName = null;
            propertyName = LuaDLL.lua_tostring(L, 2);
            Matrix4x4 o = obj.GetMatrix(propertyName);
            // Works like GetColor: the default type name is "Matrix4x4" unless slot 3 holds a
            // string or number.
            string typename = o.GetType().Name;
            if (LuaDLL.lua_isstring(L, 3))
            {
                typename = LuaDLL.lua_tostring(L, 3);
            }
            LuaStatic.addGameObject2Lua(L, o, typename);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTag(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string tag = null;
            tag = LuaDLL.lua_tostring(L, 2);
            // lua_toboolean makes nil, a missing argument and false into false and any other value
            // into true, so searchFallbacks is off unless slot 3 is given.
            bool searchFallbacks = false;
            searchFallbacks = LuaDLL.lua_toboolean(L, 3);
            string defaultValue = null;
            // The default value from slot 4 is passed on to GetTag as it comes from lua_tostring.
            defaultValue = LuaDLL.lua_tostring(L, 4);
            string ret = obj.GetTag(tag, searchFallbacks, defaultValue);
            LuaDLL.lua_pushstring(L, ret);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTexture(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string propertyName = null;
            propertyName = LuaDLL.lua_tostring(L, 2);
            Texture o = obj.GetTexture(propertyName);
            // The default name is taken from the texture's runtime type, e.g. "Texture2D" for a 2D
            // texture, so Lua receives the most derived wrapper unless slot 3 overrides it.
            string typename = o == null ? String.Empty : o.GetType().Name;
            if (LuaDLL.lua_isstring(L, 3))
            {
                typename = LuaDLL.lua_tostring(L, 3);
            }
            // When no texture is set the override is ignored and null goes out with an empty type
            // name.
            if (o == null)
            {
                LuaStatic.addGameObject2Lua(L, null, String.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, o, typename);
            }
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTextureOffset(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string propertyName = null;
            propertyName = LuaDLL.lua_tostring(L, 2);
            // The offset for the texture property named in slot 2 is pushed as a Vector2.
            Vector2 ret = obj.GetTextureOffset(propertyName);
            LuaStatic.WriteVector2ToLua(L, ret);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTextureScale(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string propertyName = null;
            propertyName = LuaDLL.lua_tostring(L, 2);
            // Same as GetTextureOffset but for the texture's scale.
            Vector2 ret = obj.GetTextureScale(propertyName);
            LuaStatic.WriteVector2ToLua(L, ret);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetVector(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string propertyName = null;
            propertyName = LuaDLL.lua_tostring(L, 2);
            // Vector4 values use WriteVector4ToLua, the four-component counterpart of the Vector2
            // writer.
            Vector4 ret = obj.GetVector(propertyName);
            LuaStatic.WriteVector4ToLua(L, ret);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int HasProperty(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string name = null;
            name = LuaDLL.lua_tostring(L, 2);
            // The result is pushed as a Lua boolean.
            bool ret = obj.HasProperty(name);
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Lerp(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            // Slots 2 and 3 hold the two source materials; nil in either passes null to Unity's
            // Lerp.
            Material a = null;
            if (!LuaDLL.lua_isnoneornil(L, 2))
            {
                a = (Material)Funcs.GetObj(L, 2);
            }
            else
            {
                a = null;
            }
            Material b = null;
            if (!LuaDLL.lua_isnoneornil(L, 3))
            {
                b = (Material)Funcs.GetObj(L, 3);
            }
            else
            {
                b = null;
            }
            float t = 0;
            // The blend factor comes from slot 4 as a double and is narrowed to float.
            t = (float)LuaDLL.lua_tonumber(L, 4);
            obj.Lerp(a, b, (float)t);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetBuffer(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string propertyName = null;
            propertyName = LuaDLL.lua_tostring(L, 2);
            ComputeBuffer buffer = null;
            // Nil or missing slot 3 passes a null buffer to SetBuffer for the name in slot 2.
            if (!LuaDLL.lua_isnoneornil(L, 3))
            {
                buffer = (ComputeBuffer)Funcs.GetObj(L, 3);
            }
            else
            {
                buffer = null;
            }
            obj.SetBuffer(propertyName, buffer);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetColor(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string name = null;
            name = LuaDLL.lua_tostring(L, 2);
            Color __params = new Color();
            // As in set_color, nil in slot 3 writes default(Color), all channels zero.
            if (!LuaDLL.lua_isnoneornil(L, 3))
            {
                __params = (Color)Funcs.GetObj(L, 3);
            }
            else
            {
                __params = new Color();
            }
            obj.SetColor(name, __params);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetFloat(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string name = null;
            name = LuaDLL.lua_tostring(L, 2);
            float value = 0;
            // The Lua number is a double and is narrowed to float before SetFloat.
            value = (float)LuaDLL.lua_tonumber(L, 3);
            obj.SetFloat(name, (float)value);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetInt(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string name = null;
            name = LuaDLL.lua_tostring(L, 2);
            int value = 0;
            // Slot 3 is read with lua_tointeger.
            value = LuaDLL.lua_tointeger(L, 3);
            obj.SetInt(name, value);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetMatrix(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string name = null;
            name = LuaDLL.lua_tostring(L, 2);
            Matrix4x4 __params = new Matrix4x4();
            // Nil in slot 3 writes default(Matrix4x4), whose sixteen entries are all zero; this is
            // not the identity matrix.
            if (!LuaDLL.lua_isnoneornil(L, 3))
            {
                __params = (Matrix4x4)Funcs.GetObj(L, 3);
            }
            else
            {
                __params = new Matrix4x4();
            }
            obj.SetMatrix(name, __params);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetPass(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            int pass = 0;
            // The pass index comes from slot 2, and SetPass's boolean result is returned to Lua.
            pass = LuaDLL.lua_tointeger(L, 2);
            bool ret = obj.SetPass(pass);
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetTexture(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string name = null;
            name = LuaDLL.lua_tostring(L, 2);
            Texture __params = null;
            // Nil in slot 3 clears the texture property named in slot 2.
            if (!LuaDLL.lua_isnoneornil(L, 3))
            {
                __params = (Texture)Funcs.GetObj(L, 3);
            }
            else
            {
                __params = null;
            }
            obj.SetTexture(name, __params);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetTextureOffset(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string name = null;
            name = LuaDLL.lua_tostring(L, 2);
            Vector2 value = new Vector2();
            Vector2 value2 = new Vector2();
            // Slot 3 is read as a Vector2 and passed as the offset for the property named in slot
            // 2.
            value2 = LuaStatic.ReadVector2FromLua(L, 3);
            value = value2;
            obj.SetTextureOffset(name, value);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetTextureScale(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string name = null;
            name = LuaDLL.lua_tostring(L, 2);
            Vector2 value = new Vector2();
            Vector2 value2 = new Vector2();
            // Same reading as SetTextureOffset, applied to the scale.
            value2 = LuaStatic.ReadVector2FromLua(L, 3);
            value = value2;
            obj.SetTextureScale(name, value);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetVector(IntPtr L)
        {
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            string name = null;
            name = LuaDLL.lua_tostring(L, 2);
            Vector4 value = new Vector4();
            Vector4 value2 = new Vector4();
            // Slot 3 is read through ReadVector4FromLua and written to the vector property named
            // in slot 2.
            value2 = LuaStatic.ReadVector4FromLua(L, 3);
            value = value2;
            obj.SetVector(name, value);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Material(IntPtr L)
        {
            Shader shader = null;
            if (!LuaDLL.lua_isnoneornil(L, 1))
            {
                shader = (Shader)Funcs.GetObj(L, 1);
            }
            else
            {
                shader = null;
            }
            Material ret = new Material(shader);
            // The new material is pushed under the type name "Material", so Lua receives the same
            // kind of wrapper as the getters return.
            LuaStatic.addGameObject2Lua(L, ret, "Material");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Material2(IntPtr L)
        {
            string scriptContents = null;
            scriptContents = LuaDLL.lua_tostring(L, 1);
            Material ret = new Material(scriptContents);
            LuaStatic.addGameObject2Lua(L, ret, "Material");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            // Builds a table for inspecting the material; each call gets a new empty cache
            // dictionary, so nothing carries over from one dump to the next.
            Material obj = Funcs.GetObj(L, 1) as Material;
            if (obj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            Dictionary<object, bool> cache = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "Material", 0, cache);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Reports whether the userdata in slot 1 still refers to a usable Material: its
            // pointer value is the key into the shared objs map.
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            Material obj = null;
            object o = null;
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                // Because obj is typed Material, == uses UnityEngine.Object's overloaded operator,
                // which also reports true for a destroyed object, so a handle to a destroyed
                // material reads as nil.
                obj = (Material)o;
                LuaDLL.lua_pushboolean(L, obj == null);
            }
            else
            {
                // A pointer with no entry in objs is reported as nil as well.
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }
        /// <summary>
        /// Leaves the stack as it found it: the callback table stays on top while it is filled, is
        /// kept as mtMaterial, wrapped by mtpMaterial, and popped at the end.
        /// </summary>
        public static void Register(IntPtr L)
        {
            // Each pushstdcallcfunction/setfield pair below stores one callback in the table at -2
            // under the name Lua will use, then pops the function so the table is back on top.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_color));
            LuaDLL.lua_setfield(L, -2, "get_color");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_color));
            LuaDLL.lua_setfield(L, -2, "set_color");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_mainTexture));
            LuaDLL.lua_setfield(L, -2, "get_mainTexture");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_mainTexture));
            LuaDLL.lua_setfield(L, -2, "set_mainTexture");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_mainTextureOffset));
            LuaDLL.lua_setfield(L, -2, "get_mainTextureOffset");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_mainTextureOffset));
            LuaDLL.lua_setfield(L, -2, "set_mainTextureOffset");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_mainTextureScale));
            LuaDLL.lua_setfield(L, -2, "get_mainTextureScale");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_mainTextureScale));
            LuaDLL.lua_setfield(L, -2, "set_mainTextureScale");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_passCount));
            LuaDLL.lua_setfield(L, -2, "get_passCount");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_renderQueue));
            LuaDLL.lua_setfield(L, -2, "get_renderQueue");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_renderQueue));
            LuaDLL.lua_setfield(L, -2, "set_renderQueue");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_shader));
            LuaDLL.lua_setfield(L, -2, "get_shader");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_shader));
            LuaDLL.lua_setfield(L, -2, "set_shader");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_shaderKeywords));
            LuaDLL.lua_setfield(L, -2, "get_shaderKeywords");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_shaderKeywords));
            LuaDLL.lua_setfield(L, -2, "set_shaderKeywords");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(CopyPropertiesFromMaterial));
            LuaDLL.lua_setfield(L, -2, "CopyPropertiesFromMaterial");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(DisableKeyword));
            LuaDLL.lua_setfield(L, -2, "DisableKeyword");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(EnableKeyword));
            LuaDLL.lua_setfield(L, -2, "EnableKeyword");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetColor));
            LuaDLL.lua_setfield(L, -2, "GetColor");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetFloat));
            LuaDLL.lua_setfield(L, -2, "GetFloat");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetInt));
            LuaDLL.lua_setfield(L, -2, "GetInt");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetMatrix));
            LuaDLL.lua_setfield(L, -2, "GetMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetTag));
            LuaDLL.lua_setfield(L, -2, "GetTag");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetTexture));
            LuaDLL.lua_setfield(L, -2, "GetTexture");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetTextureOffset));
            LuaDLL.lua_setfield(L, -2, "GetTextureOffset");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetTextureScale));
            LuaDLL.lua_setfield(L, -2, "GetTextureScale");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(GetVector));
            LuaDLL.lua_setfield(L, -2, "GetVector");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(HasProperty));
            LuaDLL.lua_setfield(L, -2, "HasProperty");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Lerp));
            LuaDLL.lua_setfield(L, -2, "Lerp");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetBuffer));
            LuaDLL.lua_setfield(L, -2, "SetBuffer");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetColor));
            LuaDLL.lua_setfield(L, -2, "SetColor");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetFloat));
            LuaDLL.lua_setfield(L, -2, "SetFloat");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetInt));
            LuaDLL.lua_setfield(L, -2, "SetInt");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetMatrix));
            LuaDLL.lua_setfield(L, -2, "SetMatrix");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetPass));
            LuaDLL.lua_setfield(L, -2, "SetPass");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetTexture));
            LuaDLL.lua_setfield(L, -2, "SetTexture");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetTextureOffset));
            LuaDLL.lua_setfield(L, -2, "SetTextureOffset");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetTextureScale));
            LuaDLL.lua_setfield(L, -2, "SetTextureScale");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetVector));
            LuaDLL.lua_setfield(L, -2, "SetVector");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Material));
            LuaDLL.lua_setfield(L, -2, "Material");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Material2));
            LuaDLL.lua_setfield(L, -2, "Material2");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // "unbind" maps to LuaStatic.removeGameObjectFrameCache rather than to a method of
            // this class.
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
            LuaDLL.lua_setfield(L, -2, "unbind");
            // The copy is consumed by setglobal, so the original table stays on the stack for the
            // steps below.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtMaterial");
            // Stack becomes [methods, new]; the pushvalue copies the methods table so setfield can
            // make it the new table's __index.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            // Setting the global pops the __index table, and the final pop removes the methods
            // table, returning the stack to its height on entry.
            LuaDLL.lua_setglobal(L, "mtpMaterial");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Requires that Register has already set mtMaterial and that the global mtpObject exists.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtMaterial");
            // Stack [mtMaterial, mtpObject]; setmetatable pops mtpObject and makes it the
            // metatable of mtMaterial, so lookups that miss in mtMaterial go on through mtpObject.
            LuaDLL.lua_getglobal(L, "mtpObject");
            LuaDLL.lua_setmetatable(L, -2);
            // This table becomes the Material global; it carries the name, the __gc hook through
            // LuaStatic.GameObjectGC and the __towatch hook.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Material");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // Stack is now [mtMaterial, t1, t2, createcstable]; each pushvalue -4 reaches one slot
            // further along because the previous push shifted the stack by one, so the three
            // pushes copy mtMaterial, t1 and t2 in that order.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable(mtMaterial, t1, t2) with no results, which pops the function and
            // its three arguments and leaves [mtMaterial, t1, t2].
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // t2 becomes the metatable of t1 and is popped; t1 is then stored as the global
            // Material, and the final pop removes mtMaterial, balancing the stack.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Material");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
