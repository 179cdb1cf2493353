/*
 * Exposes UnityEngine.RenderTexture to Lua as callbacks that each read arguments from the Lua
 * stack, call the Unity member, push any result and return how many values they pushed. Instance
 * callbacks resolve argument 1 through Funcs.GetObj and raise a Lua error with a traceback when it
 * is not a live RenderTexture, while static members read their values from argument 1 onward.
 * Register collects every callback into a method table published as the global mtRenderTexture and
 * wraps it in mtpRenderTexture, whose __index points back at it. SetMtLink must run after the
 * Texture binding has registered mtpTexture, because it chains mtRenderTexture to that table
 * before building the global RenderTexture through the Lua function createcstable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace LuaInterface
{
    /// <summary>
    /// Lua binding for RenderTexture: method table mtRenderTexture (accessors get_/set_, methods, get_isnil, unbind) and the global "RenderTexture".
    /// </summary>
    public class LuaRenderTexture
    {
        /// <summary>
        /// Same dictionary instance as LuaStatic.objs, not a copy, so entries added or removed
        /// there are seen by get_isnil; its keys are userdata addresses converted to long.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_depth(IntPtr L)
        {
            // Argument 1 is the receiver. The as-cast turns a missing object, or one of another
            // type, into null, and because obj is typed as a Unity object the null test also
            // treats a destroyed texture as null, so all three cases end in the traceback and Lua
            // error below.
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            // traceback prepares the message and lua_error raises it into Lua; the return after it
            // only keeps the method complete. Every instance callback in this class repeats this
            // guard.
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Getters push exactly one value and return 1 so Lua receives that single result;
            // setters push nothing and return 0.
            LuaDLL.lua_pushinteger(L, obj.depth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_depth(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The new value is at index 2 because index 1 holds the texture itself, as in
            // tex:set_depth(24) or tex.set_depth(tex, 24).
            obj.depth = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_format(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The enum crosses to Lua as its underlying integer, so scripts compare format against
            // numeric values rather than names.
            LuaDLL.lua_pushinteger(L, (int)obj.format);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_format(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The integer from index 2 is cast straight to RenderTextureFormat; the C# cast itself
            // does not restrict it to the named members.
            obj.format = (RenderTextureFormat)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_antiAliasing(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.antiAliasing);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_antiAliasing(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.antiAliasing = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_enableRandomWrite(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.enableRandomWrite);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_enableRandomWrite(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // lua_toboolean follows Lua truthiness: only nil and false give false, so passing 0
            // turns the flag on.
            obj.enableRandomWrite = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_generateMips(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.generateMips);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_generateMips(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.generateMips = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_useMipMap(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.useMipMap);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_useMipMap(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.useMipMap = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isCubemap(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isCubemap);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isCubemap(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.isCubemap = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isVolume(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isVolume);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isVolume(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.isVolume = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_volumeDepth(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushinteger(L, obj.volumeDepth);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_volumeDepth(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.volumeDepth = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_enabled(IntPtr L)
        {
            // enabled is a static property, so no receiver is resolved and no nullobj guard is
            // needed.
            LuaDLL.lua_pushboolean(L, RenderTexture.enabled);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_enabled(IntPtr L)
        {
            // With no receiver, the new value is read from index 1, so this setter is called with
            // the value alone.
            RenderTexture.enabled = LuaDLL.lua_toboolean(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sRGB(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // sRGB has only a getter; no set_sRGB is registered, so Lua cannot write it through
            // this table.
            LuaDLL.lua_pushboolean(L, obj.sRGB);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isPowerOfTwo(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            LuaDLL.lua_pushboolean(L, obj.isPowerOfTwo);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_isPowerOfTwo(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.isPowerOfTwo = LuaDLL.lua_toboolean(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_colorBuffer(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // RenderBuffer is a struct, so it is boxed as a copy when handed to addGameObject2Lua
            // under the RenderBuffer type name, and no null check applies to it.
            LuaStatic.addGameObject2Lua(L, obj.colorBuffer, "RenderBuffer");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_depthBuffer(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Like colorBuffer, the depth buffer reaches Lua as a boxed copy wrapped under the
            // RenderBuffer name.
            LuaStatic.addGameObject2Lua(L, obj.depthBuffer, "RenderBuffer");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_active(IntPtr L)
        {
            // A null or destroyed active texture becomes nil rather than a wrapped object.
            if (RenderTexture.active == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, RenderTexture.active, "RenderTexture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_active(IntPtr L)
        {
            // Static setter: the texture to activate comes from index 1 through an explicit cast,
            // so an object of another type there throws InvalidCastException instead of raising
            // the nullobj Lua error used elsewhere.
            RenderTexture.active = (RenderTexture)Funcs.GetObj(L, 1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTemporary(IntPtr L)
        {
            // Width and height come from indexes 1 and 2. The overloads with more parameters are
            // separate Lua functions with _2, _3 and _4 suffixes, so the script picks one by name
            // rather than by argument count.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            RenderTexture r = RenderTexture.GetTemporary(a1, a2);
            // One extra argument after the Unity parameters names the Lua type the result is
            // wrapped as, defaulting to RenderTexture. lua_isstring is also true for numbers, so
            // GetTemporary(256, 256, 24) wraps the texture under the name 24 instead of requesting
            // a depth buffer; a depth value needs GetTemporary_2.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 3) ? LuaDLL.lua_tostring(L, 3) : "RenderTexture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTemporary_2(IntPtr L)
        {
            int a1 = LuaDLL.lua_tointeger(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            int a3 = LuaDLL.lua_tointeger(L, 3);
            RenderTexture r = RenderTexture.GetTemporary(a1, a2, a3);
            // Same layout shifted by one: depth at index 3 and the optional type name at index 4.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "RenderTexture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTemporary_3(IntPtr L)
        {
            int a1 = LuaDLL.lua_tointeger(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            int a3 = LuaDLL.lua_tointeger(L, 3);
            // The format arrives as an integer and is cast to the enum, which pushes the optional
            // type name to index 5.
            RenderTextureFormat a4 = (RenderTextureFormat)LuaDLL.lua_tointeger(L, 4);
            RenderTexture r = RenderTexture.GetTemporary(a1, a2, a3, a4);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 5) ? LuaDLL.lua_tostring(L, 5) : "RenderTexture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int GetTemporary_4(IntPtr L)
        {
            int a1 = LuaDLL.lua_tointeger(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            int a3 = LuaDLL.lua_tointeger(L, 3);
            RenderTextureFormat a4 = (RenderTextureFormat)LuaDLL.lua_tointeger(L, 4);
            // Format and read/write mode both arrive as integers cast to their enums, so the
            // optional type name moves to index 6.
            RenderTextureReadWrite a5 = (RenderTextureReadWrite)LuaDLL.lua_tointeger(L, 5);
            RenderTexture r = RenderTexture.GetTemporary(a1, a2, a3, a4, a5);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 6) ? LuaDLL.lua_tostring(L, 6) : "RenderTexture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReleaseTemporary(IntPtr L)
        {
            // Static call: the texture to hand back is argument 1, cast explicitly and passed on
            // without the nullobj guard.
            RenderTexture a1 = (RenderTexture)Funcs.GetObj(L, 1);
            RenderTexture.ReleaseTemporary(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Create(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // Create's success flag is pushed back as a Lua boolean.
            bool r = obj.Create();
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Release(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.Release();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int IsCreated(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            bool r = obj.IsCreated();
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int DiscardContents(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.DiscardContents();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int DiscardContents_2(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The two flags are read from indexes 2 and 3, after the receiver, and passed in that
            // order.
            bool a1 = LuaDLL.lua_toboolean(L, 2);
            bool a2 = LuaDLL.lua_toboolean(L, 3);
            obj.DiscardContents(a1, a2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MarkRestoreExpected(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            obj.MarkRestoreExpected();
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetGlobalShaderProperty(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // The shader property name is taken as a string from index 2.
            string a1 = LuaDLL.lua_tostring(L, 2);
            obj.SetGlobalShaderProperty(a1);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SupportsStencil(IntPtr L)
        {
            // Static query with the texture at index 1 and no nullobj guard.
            RenderTexture a1 = (RenderTexture)Funcs.GetObj(L, 1);
            bool r = RenderTexture.SupportsStencil(a1);
            LuaDLL.lua_pushboolean(L, r);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New(IntPtr L)
        {
            // _New is stored in the method table under the key RenderTexture, and _New_2 and
            // _New_3 under RenderTexture_2 and RenderTexture_3. The three integers at indexes 1 to
            // 3 go to the three-integer constructor in order.
            int a1 = LuaDLL.lua_tointeger(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            int a3 = LuaDLL.lua_tointeger(L, 3);
            RenderTexture r = new RenderTexture(a1, a2, a3);
            // As with GetTemporary, an optional string after the constructor arguments, here at
            // index 4, picks the Lua type name.
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 4) ? LuaDLL.lua_tostring(L, 4) : "RenderTexture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New_2(IntPtr L)
        {
            int a1 = LuaDLL.lua_tointeger(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            int a3 = LuaDLL.lua_tointeger(L, 3);
            RenderTextureFormat a4 = (RenderTextureFormat)LuaDLL.lua_tointeger(L, 4);
            RenderTexture r = new RenderTexture(a1, a2, a3, a4);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 5) ? LuaDLL.lua_tostring(L, 5) : "RenderTexture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int _New_3(IntPtr L)
        {
            int a1 = LuaDLL.lua_tointeger(L, 1);
            int a2 = LuaDLL.lua_tointeger(L, 2);
            int a3 = LuaDLL.lua_tointeger(L, 3);
            RenderTextureFormat a4 = (RenderTextureFormat)LuaDLL.lua_tointeger(L, 4);
            RenderTextureReadWrite a5 = (RenderTextureReadWrite)LuaDLL.lua_tointeger(L, 5);
            RenderTexture r = new RenderTexture(a1, a2, a3, a4, a5);
            if (r == null) LuaDLL.lua_pushnil(L); else LuaStatic.addGameObject2Lua(L, r, LuaDLL.lua_isstring(L, 6) ? LuaDLL.lua_tostring(L, 6) : "RenderTexture");
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            RenderTexture obj = Funcs.GetObj(L, 1) as RenderTexture;
            if (obj == null) { LuaStatic.traceback(L, "nullobj call"); LuaDLL.lua_error(L); return 1; }
            // A new dictionary is created for each call, so nothing DumpValue stores in it carries
            // over to the next watch.
            Dictionary<object, bool> dumped = new Dictionary<object, bool>();
            // The new table is pushed before DumpValue, which works on the Lua stack; the callback
            // then returns one value from the top of the stack.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "RenderTexture", 0, dumped);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            object o;
            // The userdata address at index 1 is the key into the shared objs map. Casting to
            // RenderTexture makes the comparison use Unity's null operator, so a destroyed texture
            // reports true, while a stored object of another type would make the cast throw. A
            // userdata with no entry also reports true.
            if (objs.TryGetValue(LuaDLL.lua_touserdata(L, 1).ToInt64(), out o)) LuaDLL.lua_pushboolean(L, (RenderTexture)o == null);
            else LuaDLL.lua_pushboolean(L, true);
            return 1;
        }
        /// <summary>
        /// Builds the method table for this class, publishes it twice under the global names
        /// mtRenderTexture and mtpRenderTexture, and leaves the Lua stack as it found it.
        /// </summary>
        public static void Register(IntPtr L)
        {
            LuaDLL.lua_newtable(L);
            // Each push and setfield pair stores one callback under its Lua name in the table at
            // -2; setfield pops the function, so the table is back on top for the next pair.
            LuaDLL.lua_pushstdcallcfunction(L, get_depth); LuaDLL.lua_setfield(L, -2, "get_depth");
            LuaDLL.lua_pushstdcallcfunction(L, set_depth); LuaDLL.lua_setfield(L, -2, "set_depth");
            LuaDLL.lua_pushstdcallcfunction(L, get_format); LuaDLL.lua_setfield(L, -2, "get_format");
            LuaDLL.lua_pushstdcallcfunction(L, set_format); LuaDLL.lua_setfield(L, -2, "set_format");
            LuaDLL.lua_pushstdcallcfunction(L, get_antiAliasing); LuaDLL.lua_setfield(L, -2, "get_antiAliasing");
            LuaDLL.lua_pushstdcallcfunction(L, set_antiAliasing); LuaDLL.lua_setfield(L, -2, "set_antiAliasing");
            LuaDLL.lua_pushstdcallcfunction(L, get_enableRandomWrite); LuaDLL.lua_setfield(L, -2, "get_enableRandomWrite");
            LuaDLL.lua_pushstdcallcfunction(L, set_enableRandomWrite); LuaDLL.lua_setfield(L, -2, "set_enableRandomWrite");
            LuaDLL.lua_pushstdcallcfunction(L, get_generateMips); LuaDLL.lua_setfield(L, -2, "get_generateMips");
            LuaDLL.lua_pushstdcallcfunction(L, set_generateMips); LuaDLL.lua_setfield(L, -2, "set_generateMips");
            LuaDLL.lua_pushstdcallcfunction(L, get_useMipMap); LuaDLL.lua_setfield(L, -2, "get_useMipMap");
            LuaDLL.lua_pushstdcallcfunction(L, set_useMipMap); LuaDLL.lua_setfield(L, -2, "set_useMipMap");
            LuaDLL.lua_pushstdcallcfunction(L, get_isCubemap); LuaDLL.lua_setfield(L, -2, "get_isCubemap");
            LuaDLL.lua_pushstdcallcfunction(L, set_isCubemap); LuaDLL.lua_setfield(L, -2, "set_isCubemap");
            LuaDLL.lua_pushstdcallcfunction(L, get_isVolume); LuaDLL.lua_setfield(L, -2, "get_isVolume");
            LuaDLL.lua_pushstdcallcfunction(L, set_isVolume); LuaDLL.lua_setfield(L, -2, "set_isVolume");
            LuaDLL.lua_pushstdcallcfunction(L, get_volumeDepth); LuaDLL.lua_setfield(L, -2, "get_volumeDepth");
            LuaDLL.lua_pushstdcallcfunction(L, set_volumeDepth); LuaDLL.lua_setfield(L, -2, "set_volumeDepth");
            LuaDLL.lua_pushstdcallcfunction(L, get_enabled); LuaDLL.lua_setfield(L, -2, "get_enabled");
            LuaDLL.lua_pushstdcallcfunction(L, set_enabled); LuaDLL.lua_setfield(L, -2, "set_enabled");
            LuaDLL.lua_pushstdcallcfunction(L, get_sRGB); LuaDLL.lua_setfield(L, -2, "get_sRGB");
            LuaDLL.lua_pushstdcallcfunction(L, get_isPowerOfTwo); LuaDLL.lua_setfield(L, -2, "get_isPowerOfTwo");
            LuaDLL.lua_pushstdcallcfunction(L, set_isPowerOfTwo); LuaDLL.lua_setfield(L, -2, "set_isPowerOfTwo");
            LuaDLL.lua_pushstdcallcfunction(L, get_colorBuffer); LuaDLL.lua_setfield(L, -2, "get_colorBuffer");
            LuaDLL.lua_pushstdcallcfunction(L, get_depthBuffer); LuaDLL.lua_setfield(L, -2, "get_depthBuffer");
            LuaDLL.lua_pushstdcallcfunction(L, get_active); LuaDLL.lua_setfield(L, -2, "get_active");
            LuaDLL.lua_pushstdcallcfunction(L, set_active); LuaDLL.lua_setfield(L, -2, "set_active");
            LuaDLL.lua_pushstdcallcfunction(L, GetTemporary); LuaDLL.lua_setfield(L, -2, "GetTemporary");
            LuaDLL.lua_pushstdcallcfunction(L, GetTemporary_2); LuaDLL.lua_setfield(L, -2, "GetTemporary_2");
            LuaDLL.lua_pushstdcallcfunction(L, GetTemporary_3); LuaDLL.lua_setfield(L, -2, "GetTemporary_3");
            LuaDLL.lua_pushstdcallcfunction(L, GetTemporary_4); LuaDLL.lua_setfield(L, -2, "GetTemporary_4");
            LuaDLL.lua_pushstdcallcfunction(L, ReleaseTemporary); LuaDLL.lua_setfield(L, -2, "ReleaseTemporary");
            LuaDLL.lua_pushstdcallcfunction(L, Create); LuaDLL.lua_setfield(L, -2, "Create");
            LuaDLL.lua_pushstdcallcfunction(L, Release); LuaDLL.lua_setfield(L, -2, "Release");
            LuaDLL.lua_pushstdcallcfunction(L, IsCreated); LuaDLL.lua_setfield(L, -2, "IsCreated");
            LuaDLL.lua_pushstdcallcfunction(L, DiscardContents); LuaDLL.lua_setfield(L, -2, "DiscardContents");
            LuaDLL.lua_pushstdcallcfunction(L, DiscardContents_2); LuaDLL.lua_setfield(L, -2, "DiscardContents_2");
            LuaDLL.lua_pushstdcallcfunction(L, MarkRestoreExpected); LuaDLL.lua_setfield(L, -2, "MarkRestoreExpected");
            LuaDLL.lua_pushstdcallcfunction(L, SetGlobalShaderProperty); LuaDLL.lua_setfield(L, -2, "SetGlobalShaderProperty");
            LuaDLL.lua_pushstdcallcfunction(L, SupportsStencil); LuaDLL.lua_setfield(L, -2, "SupportsStencil");
            // The constructors are stored under RenderTexture, RenderTexture_2 and RenderTexture_3
            // rather than under their C# names.
            LuaDLL.lua_pushstdcallcfunction(L, _New); LuaDLL.lua_setfield(L, -2, "RenderTexture");
            LuaDLL.lua_pushstdcallcfunction(L, _New_2); LuaDLL.lua_setfield(L, -2, "RenderTexture_2");
            LuaDLL.lua_pushstdcallcfunction(L, _New_3); LuaDLL.lua_setfield(L, -2, "RenderTexture_3");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil); LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind is the shared LuaStatic.removeGameObjectFrameCache callback, not one specific
            // to RenderTexture.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache); LuaDLL.lua_setfield(L, -2, "unbind");
            // Stack trace: setglobal consumes the duplicate of the method table, the new proxy
            // table gets __index pointing at the method table, setglobal consumes the proxy, and
            // the final pop removes the original method table.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtRenderTexture");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpRenderTexture");
            LuaDLL.lua_pop(L, 1);
        }
        /// <summary>
        /// Reads globals created by the Register calls, mtRenderTexture here and mtpTexture from
        /// the Texture binding, so every Register call must come first.
        /// </summary>
        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtRenderTexture");
            LuaDLL.lua_getglobal(L, "mtpTexture");
            // Pops mtpTexture and makes it the metatable of mtRenderTexture, so a key missing from
            // this table is looked up through mtpTexture's __index. If mtpTexture is not set yet,
            // getglobal pushes nil and the metatable is cleared instead.
            LuaDLL.lua_setmetatable(L, -2);
            // This table receives the name, __gc and __towatch fields and later becomes the global
            // RenderTexture.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "RenderTexture");
            LuaDLL.lua_setfield(L, -2, "name");
            // Collection of a wrapped texture is routed to LuaStatic.GameObjectGC.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");
            // A third table, passed to createcstable. With the stack at [mt, meta, cls,
            // createcstable], each pushvalue(-4) reaches one slot further down as the stack grows,
            // copying mt, then meta, then cls, so the call is createcstable(mt, meta, cls).
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Called with three arguments and no results, which leaves [mt, meta, cls] on the
            // stack.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops cls and installs it as the metatable of meta.
            LuaDLL.lua_setmetatable(L, -2);
            // Pops meta into the global RenderTexture; the following pop removes mtRenderTexture
            // and restores the stack.
            LuaDLL.lua_setglobal(L, "RenderTexture");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
