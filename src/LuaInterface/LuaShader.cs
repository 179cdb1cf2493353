/*
 * Exposes Unity's static Shader API to Lua as native callbacks that read arguments from the Lua
 * stack by position and push at most one result. Register builds the method table, publishes it as
 * the global mtShader and wraps it in mtpShader, whose __index points back to it. SetMtLink must
 * run after Register and after mtpObject exists, to chain lookups and publish the global Shader.
 * Wrapped objects live in the dictionary shared with LuaStatic, which get_isnil consults, while
 * SetGlobalTexture keeps its own map beside Unity's global state.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace LuaInterface
{
	public class LuaShader
	{
        /// <summary>
        /// The same dictionary instance as LuaStatic.objs, keyed by a userdata address as a 64-bit
        /// integer.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;
        /// <summary>
        /// Holds each texture currently set through SetGlobalTexture, keyed by property name, so C#
        /// keeps a reference while the global binding lasts.
        /// </summary>
        public static readonly Dictionary<string, Texture> global_tex = new Dictionary<string, Texture>();

		/// <summary>
		/// The attribute lets AOT builds hand this static method to native Lua as a callback; the
		/// int returned is the number of results left on the Lua stack.
		/// </summary>
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_globalMaximumLOD(IntPtr L)
        {
		    LuaDLL.lua_pushinteger(L, Shader.globalMaximumLOD);
            return 1;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_globalMaximumLOD(IntPtr L)
        {
            Shader.globalMaximumLOD = LuaDLL.lua_tointeger(L, 1);
            
            return 0;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Find(IntPtr L)
        {
            string a1 = null;
            a1 = LuaDLL.lua_tostring(L, 1);

            Shader o = Shader.Find( a1 );
            string classname = o != null ? o.GetType().Name : string.Empty;
            // An optional second argument overrides the class name used to wrap the result;
            // lua_isstring is also true for numbers, so a number there becomes the name.
            if(LuaDLL.lua_isstring(L, 2))
            {
                classname = LuaDLL.lua_tostring(L, 2);
            }

            // A shader that is not found is still passed on as null, so Lua always receives one
            // result.
            if (o == null) {
                LuaStatic.addGameObject2Lua(L, null);
            } else {
                LuaStatic.addGameObject2Lua(L, o, classname);
            }

            
            return 1;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetGlobalFloat(IntPtr L)
        {
            string a1 = null;
            a1 = LuaDLL.lua_tostring(L, 1);
            float a2 = 0;
            a2 = (float)LuaDLL.lua_tonumber(L, 2);

            Shader.SetGlobalFloat( a1, (float)a2 );
            
            return 0;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetGlobalColor(IntPtr L)
        {
            string a1 = null;
            a1 = LuaDLL.lua_tostring(L, 1);
            Color a2 = default(Color);
            // A nil or absent colour becomes new Color(), with all four channels zero, so the
            // global is set to transparent black rather than left as it was.
            if(!LuaDLL.lua_isnoneornil(L, 2))
            {
                a2= (Color)Funcs.GetObj(L, 2);
            }
            else
            {
                a2 = new Color();
            }
            
            Shader.SetGlobalColor( a1, a2 );
            
            return 0;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int WarmupAllShaders(IntPtr L)
        {
            
            Shader.WarmupAllShaders(  );
            
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(IntPtr L)
        {
            Shader o = Funcs.GetObj( L, 1 ) as Shader;
            if(o == null)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error( L );
                return 1;
            }
            // A fresh record goes to each dump, and the new table pushed here is what Lua gets
            // back as the single result.
            Dictionary<object, bool> record = new Dictionary<object, bool>();
            LuaDLL.lua_newtable( L );
            LuaDump.DumpValue(L, o, "Shader", 0, record);
            return 1;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            IntPtr hPtr = LuaDLL.lua_touserdata(L, 1);
            Shader o = null;
            object theObj = null;
            // An address with no entry reads as nil; for a stored entry, UnityEngine.Object's
            // overloaded == also reports a destroyed shader as null.
            if (objs.TryGetValue(hPtr.ToInt64(),out theObj)) {
                o = (Shader)theObj;
                LuaDLL.lua_pushboolean(L, (o == null) ? true : false);
            } else {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

		public static void Register(System.IntPtr L)
		{
			
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_globalMaximumLOD));
			LuaDLL.lua_setfield(L, -2, "get_globalMaximumLOD");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_globalMaximumLOD));
			LuaDLL.lua_setfield(L, -2, "set_globalMaximumLOD");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(Find));
			LuaDLL.lua_setfield(L, -2, "Find");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetGlobalFloat));
			LuaDLL.lua_setfield(L, -2, "SetGlobalFloat");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetGlobalColor));
			LuaDLL.lua_setfield(L, -2, "SetGlobalColor");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(WarmupAllShaders));
			LuaDLL.lua_setfield(L, -2, "WarmupAllShaders");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");

			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetGlobalTexture));
			LuaDLL.lua_setfield(L, -2, "SetGlobalTexture");
			
			// lua_setglobal consumes the copy, leaving the method table under the proxy built
			// next; the final pop restores the entry stack height.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtShader");
			
			LuaDLL.lua_newtable(L);
			
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpShader");
			
			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(System.IntPtr L) {
			// A missing mtpObject global pushes nil, and lua_setmetatable then clears the method
			// table's metatable instead of linking it.
			LuaDLL.lua_getglobal(L, "mtShader");
			
			LuaDLL.lua_getglobal(L, "mtpObject");
			LuaDLL.lua_setmetatable(L, -2);
			
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "Shader");
			LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction( L, new LuaCSFunction( __towatch ) );
            LuaDLL.lua_setfield( L, -2, "__towatch" );

			// With the stack as method table, meta table, new table, createcstable, each pushvalue
			// at -4 copies the next of the three tables, so the call gets them in that order.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
		    LuaDLL.lua_pushvalue (L, -4);
            LuaDLL.lua_pushvalue (L, -4);
            LuaDLL.lua_pushvalue (L, -4);
            LuaDLL.lua_pcall (L, 3, 0, 0);
            
            // The new table becomes the metatable of the meta table, and the meta table is
            // published as the global Shader; the last pop drops the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "Shader");

			LuaDLL.lua_pop(L, 1);
		}
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int SetGlobalTexture(IntPtr L)
        {
            string name = null;
            name = LuaDLL.lua_tostring(L, 1);
            Texture texture = null;
            if(!LuaDLL.lua_isnoneornil(L, 2))
            {
                texture = (Texture)Funcs.GetObj(L, 2);
            }
            else
            {
                texture = null;
            }

            Shader.SetGlobalTexture(name,texture);
            // The map follows Unity's binding: a texture overwrites the entry for its name, and
            // null deletes it if one exists.
            if(texture!=null)
            {
                global_tex[name] = texture;
            }
            else if(global_tex.ContainsKey(name))
            {
                global_tex.Remove(name);
            }
            return 0;
        }
	}
}
