/*
 * Exposes a UI2DSprite component to Lua through static C callbacks. Each callback takes the
 * wrapped component from stack slot 1 and raises a Lua error when it is missing or destroyed. It
 * then reads or writes one property, or calls MakePixelPerfect. Register builds the method table,
 * publishes it as mtUI2DSprite, and publishes a proxy mtpUI2DSprite whose __index points at it.
 * SetMtLink must run afterwards, once the mtpUIBasicSprite global exists, to chain the method
 * table to it and publish the UI2DSprite global.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using System;

namespace LuaInterface
{
    public class LuaUI2DSprite
    {
        /// <summary>
        /// Holds the same dictionary instance as LuaStatic.objs, so entries added or removed there
        /// are seen here. Its keys are userdata addresses converted to 64-bit integers.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;


        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_sprite2D(System.IntPtr L)
        {
            // The as-cast yields null for a missing or wrong-typed argument. The null check below
            // uses UnityEngine.Object equality, so a destroyed component also takes the error
            // path.
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                // lua_error raises the Lua error with a long jump, so the return after it is not
                // expected to run.
                LuaDLL.lua_error(L);
                return 1;;
            }
            // Unity's null comparison treats a destroyed sprite as null too, so Lua receives the
            // null form rather than a dead reference.
            if (null == obj.sprite2D)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj.sprite2D, "Sprite");
            }
            
            return 1;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_sprite2D(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            // A missing or nil second argument clears the sprite. Anything else must wrap a
            // Sprite, because the direct cast throws InvalidCastException for other types.
            if (false == LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.sprite2D = (Sprite)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.sprite2D = null;
            }
            
            return 0;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_material(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            if (null == obj.material)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj.material, "Material");
            }
            
            return 1;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_material(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            if (false == LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.material = (Material)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.material = null;
            }
            
            return 0;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_shader(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            if (null == obj.shader)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj.shader, "Shader");
            }
            
            return 1;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_shader(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            if (false == LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.shader = (Shader)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.shader = null;
            }
            
            return 0;;
        }

        /// <summary>
        /// mainTexture, premultipliedAlpha and drawingDimensions have getters only, because
        /// Register adds no setters for them, so they are read-only from Lua.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mainTexture(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            if (null == obj.mainTexture)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj.mainTexture, "Texture");
            }
            
            return 1;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_premultipliedAlpha(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            LuaDLL.lua_pushboolean(L, obj.premultipliedAlpha);
            
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_drawingDimensions(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector4ToLua(L, obj.drawingDimensions);
            
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_border(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            LuaStatic.WriteVector4ToLua(L, obj.border);
            
            return 1;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_border(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            Vector4 border = default(Vector4);
            // The border is read from slot 2 and assigned back whole. Vector4 is a value type, so
            // Lua cannot change a single edge on the component in place.
            border = LuaStatic.ReadVector4FromLua(L, 2);
            obj.border = border;
            return 0;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int MakePixelPerfect(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            obj.MakePixelPerfect();
            return 0;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(System.IntPtr L)
        {
            UI2DSprite obj = Funcs.GetObj(L, 1) as UI2DSprite;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            // A fresh watchedTable is created on each call, so nothing recorded during one dump
            // carries over to the next.
            Dictionary<object, bool> watchedTable = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            LuaDump.DumpValue(L, obj, "UI2DSprite", 0, watchedTable);
            return 1;;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(System.IntPtr L)
		{
            // lua_touserdata returns the userdata block's address, or a null pointer when slot 1
            // is not userdata. That address is the lookup key into objs.
            System.IntPtr self = LuaDLL.lua_touserdata(L, 1);
            UI2DSprite temp = null;
            object objTemp = null;
            // Pushes true when the address is absent from objs. Otherwise it pushes whether the
            // stored component is null or destroyed, since the == uses Unity's overload. Unlike
            // the property callbacks, this never raises an error, so Lua can test a dead handle
            // without triggering one.
            if ( objs.TryGetValue(self.ToInt64(), out objTemp))
            {
                temp = (UI2DSprite)objTemp;
                LuaDLL.lua_pushboolean(L, temp == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
		}
		
		/// <summary>
		/// Each accessor is stored in one new table under its get_/set_ name, beside get_isnil and
		/// unbind. Register leaves the stack as it found it.
		/// </summary>
		public static void Register(System.IntPtr L)
		{
		    LuaDLL.lua_newtable(L);
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_sprite2D));
		    LuaDLL.lua_setfield(L, -2, "get_sprite2D");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_sprite2D));
		    LuaDLL.lua_setfield(L, -2, "set_sprite2D");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_material));
		    LuaDLL.lua_setfield(L, -2, "get_material");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_material));
		    LuaDLL.lua_setfield(L, -2, "set_material");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_shader));
		    LuaDLL.lua_setfield(L, -2, "get_shader");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_shader));
		    LuaDLL.lua_setfield(L, -2, "set_shader");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_mainTexture));
		    LuaDLL.lua_setfield(L, -2, "get_mainTexture");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_premultipliedAlpha));
		    LuaDLL.lua_setfield(L, -2, "get_premultipliedAlpha");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_drawingDimensions));
		    LuaDLL.lua_setfield(L, -2, "get_drawingDimensions");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_border));
		    LuaDLL.lua_setfield(L, -2, "get_border");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_border));
		    LuaDLL.lua_setfield(L, -2, "set_border");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(MakePixelPerfect));
		    LuaDLL.lua_setfield(L, -2, "MakePixelPerfect");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
		    // Duplicates the table so setglobal can pop one copy while the original stays on the
		    // stack for the proxy below.
		    LuaDLL.lua_pushvalue(L, -1);
		    LuaDLL.lua_setglobal(L, "mtUI2DSprite");
		    LuaDLL.lua_newtable(L);
		    // The stack now holds the method table and then the proxy. Setting the proxy's __index
		    // to the method table means any table using the proxy as its metatable resolves
		    // missing keys here.
		    LuaDLL.lua_pushvalue(L, -2);
		    LuaDLL.lua_setfield(L, -2, "__index");
		    LuaDLL.lua_setglobal(L, "mtpUI2DSprite");
		    LuaDLL.lua_pop(L, 1);
		}

        public static void SetMtLink(System.IntPtr L)
        {
            // Register for this class and for UIBasicSprite must have run first, or the globals
            // read here are nil.
            LuaDLL.lua_getglobal(L, "mtUI2DSprite");
            LuaDLL.lua_getglobal(L, "mtpUIBasicSprite");
            // Pops mtpUIBasicSprite and makes it the metatable of mtUI2DSprite. Keys missing from
            // this class's methods are then looked up through the __index of that table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UI2DSprite");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            // The stack is now the method table, the type table, an empty table and createcstable.
            // Each pushvalue(-4) copies the next of the three tables in order, because every push
            // shifts them one slot deeper.
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            // Calls createcstable with the three tables and keeps no results, so the three tables
            // remain on the stack.
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops the third table and makes it the metatable of the type table, which is then
            // published as the global UI2DSprite. The final pop removes the method table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UI2DSprite");
            LuaDLL.lua_pop(L, 1);
        }

	} // class LuaUI2DSprite

} // namespace
