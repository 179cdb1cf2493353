/*
 * Exposes UnityEngine.Texture properties and one static Texture method to Lua as C callbacks. Each
 * instance callback fetches its Texture from Lua stack slot 1 through Funcs.GetObj and raises a
 * Lua error when that slot holds no Texture. Getters then push the property, and setters write it
 * from slot 2. Register gathers the callbacks into a method table and publishes it as the globals
 * mtTexture and mtpTexture. SetMtLink reads mtTexture and mtpObject back, so it must run after
 * Register and after mtpObject has been set, and it finally publishes the global Texture.
 */
namespace LuaInterface
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class LuaTexture
    {
        /// <summary>
        /// Refers to the same dictionary instance as LuaStatic.objs, so get_isnil sees every entry
        /// LuaStatic adds or removes; it is keyed by a userdata address widened to long.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_anisoLevel(IntPtr L)
        {
            // The `as` cast yields null both when nothing is found and when slot 1 holds some
            // other type, so both cases take the error path below.
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                // Records a traceback with the message before lua_error raises the Lua error that
                // aborts this call.
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The return value of 1 tells Lua that one result, the pushed integer, is on the
            // stack.
            LuaDLL.lua_pushinteger(L, gameobj.anisoLevel);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_anisoLevel(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Setters take the new value from slot 2, after the object in slot 1, and return 0
            // because they push nothing; as in the Lua C API, a non-numeric argument reads as 0.
            gameobj.anisoLevel = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_filterMode(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Enums cross to Lua as their underlying int, so Lua scripts see FilterMode as a plain
            // number.
            LuaDLL.lua_pushinteger(L, (int)gameobj.filterMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_filterMode(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // The int from Lua is cast straight to FilterMode without a range check, so Lua must
            // pass the numeric value of a FilterMode member.
            gameobj.filterMode = (FilterMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_width(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushinteger(L, gameobj.width);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_width(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            gameobj.width = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_height(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            LuaDLL.lua_pushinteger(L, gameobj.height);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_height(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            gameobj.height = LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mipMapBias(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // mipMapBias is a float, so it is pushed as a Lua number rather than an integer.
            LuaDLL.lua_pushnumber(L, gameobj.mipMapBias);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mipMapBias(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // lua_tonumber returns a double, which is narrowed to float; for example, 0.1 is
            // stored as the nearest float, about 0.100000001.
            gameobj.mipMapBias = (float)LuaDLL.lua_tonumber(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_wrapMode(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // Pushed as an int, like filterMode, and read back by set_wrapMode with the matching
            // cast.
            LuaDLL.lua_pushinteger(L, (int)gameobj.wrapMode);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_wrapMode(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // As in set_filterMode, any integer is cast to TextureWrapMode unchecked.
            gameobj.wrapMode = (TextureWrapMode)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetGlobalAnisotropicFilteringLimits(IntPtr L)
        {
            int p_1 = 0;
            p_1 = LuaDLL.lua_tointeger(L, 1);

            int p_2 = 0;
            p_2 = LuaDLL.lua_tointeger(L, 2);

            UnityEngine.Texture.SetGlobalAnisotropicFilteringLimits(p_1, p_2);
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            UnityEngine.Texture gameobj = Funcs.GetObj(L, 1) as UnityEngine.Texture;
            if (gameobj == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }

            // A fresh dictionary is created on each call, so every dump starts with nothing
            // recorded in watch.
            Dictionary<object, bool> watch = new Dictionary<object, bool>();
            // The new table is pushed before the dump; returning 1 hands Lua whatever value sits
            // on top of the stack when DumpValue returns.
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, gameobj, "Texture", 0, watch);
            return 1;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // The userdata address itself is the lookup key, matching how objs is keyed.
            IntPtr p_ptr = LuaDLL.lua_touserdata(L, 1);
            UnityEngine.Texture gameobj = null;
            object tag = null;
            if (objs.TryGetValue(p_ptr.ToInt64(), out tag))
            {
                gameobj = (UnityEngine.Texture)tag;
                // Because gameobj is typed as Texture, == uses Unity's overloaded operator, so a
                // destroyed texture that is still present in objs also reports true.
                LuaDLL.lua_pushboolean(L, (gameobj == null));
            }
            else
            {
                // Userdata with no entry in objs is treated as nil.
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
            // The method table stays at index -1 while each push/setfield pair stores one function
            // into it and pops that function.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_anisoLevel);
            LuaDLL.lua_setfield(L, -2, "get_anisoLevel");
            LuaDLL.lua_pushstdcallcfunction(L, set_anisoLevel);
            LuaDLL.lua_setfield(L, -2, "set_anisoLevel");
            LuaDLL.lua_pushstdcallcfunction(L, get_filterMode);
            LuaDLL.lua_setfield(L, -2, "get_filterMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_filterMode);
            LuaDLL.lua_setfield(L, -2, "set_filterMode");
            LuaDLL.lua_pushstdcallcfunction(L, get_width);
            LuaDLL.lua_setfield(L, -2, "get_width");
            LuaDLL.lua_pushstdcallcfunction(L, set_width);
            LuaDLL.lua_setfield(L, -2, "set_width");
            LuaDLL.lua_pushstdcallcfunction(L, get_height);
            LuaDLL.lua_setfield(L, -2, "get_height");
            LuaDLL.lua_pushstdcallcfunction(L, set_height);
            LuaDLL.lua_setfield(L, -2, "set_height");
            LuaDLL.lua_pushstdcallcfunction(L, get_mipMapBias);
            LuaDLL.lua_setfield(L, -2, "get_mipMapBias");
            LuaDLL.lua_pushstdcallcfunction(L, set_mipMapBias);
            LuaDLL.lua_setfield(L, -2, "set_mipMapBias");
            LuaDLL.lua_pushstdcallcfunction(L, get_wrapMode);
            LuaDLL.lua_setfield(L, -2, "get_wrapMode");
            LuaDLL.lua_pushstdcallcfunction(L, set_wrapMode);
            LuaDLL.lua_setfield(L, -2, "set_wrapMode");
            LuaDLL.lua_pushstdcallcfunction(L, SetGlobalAnisotropicFilteringLimits);
            LuaDLL.lua_setfield(L, -2, "SetGlobalAnisotropicFilteringLimits");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // Lua sees the shared LuaStatic cache-removal callback under the name "unbind".
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");

            // A copy is pushed because lua_setglobal pops its value, and the original is still
            // needed below as the __index target.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtTexture");
            // mtpTexture is a separate table whose __index is the method table; setglobal pops it,
            // and the final pop removes the method table, leaving the stack as it was on entry.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");
            LuaDLL.lua_setglobal(L, "mtpTexture");
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            LuaDLL.lua_getglobal(L, "mtTexture");
            LuaDLL.lua_getglobal(L, "mtpObject");
            // Sets mtpObject as the metatable of mtTexture and pops it, so keys missing from
            // mtTexture fall through to mtpObject.
            LuaDLL.lua_setmetatable(L, -2);

            // This table gets the type name "Texture" and the __gc and __towatch handlers; it
            // becomes the global Texture below.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "Texture");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, __towatch);
            LuaDLL.lua_setfield(L, -2, "__towatch");

            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Each pushvalue(-4) copies a deeper slot because the stack grows by one with each
            // push. With the stack laid out as mtTexture, meta, new table, createcstable, the
            // three calls pass mtTexture, the meta table and the new table, in that order.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // The call takes three arguments and returns no results, and the status from lua_pcall
            // is not read.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the new table and makes it the metatable of the meta table, leaving mtTexture
            // and the meta table on the stack.
            LuaDLL.lua_setmetatable(L, -2);
            // Pops the meta table into the global Texture; the pop after it removes mtTexture,
            // leaving the stack balanced.
            LuaDLL.lua_setglobal(L, "Texture");
            LuaDLL.lua_pop(L, 1);
        }
    }
}
