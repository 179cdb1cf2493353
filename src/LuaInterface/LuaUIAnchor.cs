/*
 * Exposes a UIAnchor component to Lua. Instance callbacks take the component from stack slot 1 and
 * raise a Lua error when it is missing or destroyed. Each then converts one property: object
 * references through addGameObject2Lua and Funcs.GetObj, Side as an integer, runOnlyOnce as a
 * boolean, and the offsets as Vector2 values. The LeftIndent, RightIndent and BottomIndent
 * callbacks work on static fields and take no instance. Register builds the method table and its
 * mtpUIAnchor proxy. SetMtLink, run after Register and after MonoBehaviour's registration, chains
 * the table to mtpMonoBehaviour and publishes the UIAnchor global.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using System;

namespace LuaInterface
{
    public class LuaUIAnchor
    {
        /// <summary>
        /// The same dictionary instance as LuaStatic.objs, keyed by userdata address. Only
        /// get_isnil reads it.
        /// </summary>
        public static readonly Dictionary<long, object> objs = LuaStatic.objs;


        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_uiCamera(System.IntPtr L)
        {
            // A missing, wrong-typed or destroyed component makes the null check true. The as-cast
            // yields null for the first two, and the comparison uses UnityEngine.Object equality
            // for the third.
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            // A destroyed camera also compares equal to null here, so Lua receives the null form
            // rather than a dead reference.
            if (null == obj.uiCamera)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj.uiCamera, "Camera");
            }
            
            return 1;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_uiCamera(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            // A nil or absent argument clears the camera. Otherwise slot 2 must wrap a Camera,
            // because the direct cast throws InvalidCastException for any other type.
            if (false == LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.uiCamera = (Camera)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.uiCamera = null;
            }
            
            return 0;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_container(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            if (null == obj.container)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, obj.container, "GameObject");
            }
            
            return 1;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_container(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            // Follows the same rule as set_uiCamera, except the argument must wrap a GameObject.
            if (false == LuaDLL.lua_isnoneornil(L, 2))
            {
                obj.container = (GameObject)Funcs.GetObj(L, 2);
            }
            else
            {
                obj.container = null;
            }
            
            return 0;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_side(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            // The enum is passed as its underlying integer, so Lua compares it against numbers
            // rather than names; set_side reverses the cast.
            LuaDLL.lua_pushinteger(L, (int)obj.side);
            
            return 1;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_side(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            // lua_tointeger turns slot 2 into an integer, giving 0 when it is not a number. The
            // cast maps that integer straight onto Side, so 2 becomes (UIAnchor.Side)2.
            obj.side = (UIAnchor.Side)LuaDLL.lua_tointeger(L, 2);
            return 0;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_runOnlyOnce(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            LuaDLL.lua_pushboolean(L, obj.runOnlyOnce);
            
            return 1;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_runOnlyOnce(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            // Lua truthiness applies here: only nil and false give false, so passing 0 sets
            // runOnlyOnce to true.
            obj.runOnlyOnce = LuaDLL.lua_toboolean(L, 2);
            return 0;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_relativeOffset(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector2ToLua(L, obj.relativeOffset);
            
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_relativeOffset(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            Vector2 relativeOffset = default(Vector2);
            // Vector2 is a value type, so the whole offset is read from slot 2 and assigned back.
            // Lua cannot change x or y on the component in place.
            relativeOffset = LuaStatic.ReadVector2FromLua(L, 2);
            obj.relativeOffset = relativeOffset;
            return 0;;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_pixelOffset(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;
            }
            LuaStatic.WriteVector2ToLua(L, obj.pixelOffset);
            
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_pixelOffset(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            // Uses the same read-then-assign pattern as set_relativeOffset, applied to the pixel
            // offset.
            Vector2 pixelOffset = default(Vector2);
            pixelOffset = LuaStatic.ReadVector2FromLua(L, 2);
            obj.pixelOffset = pixelOffset;
            return 0;;
        }

        /// <summary>
        /// The indent callbacks act on static fields of UIAnchor, so they never look up an instance
        /// and cannot reach the nullobj error.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_LeftIndent(System.IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, UIAnchor.LeftIndent);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_LeftIndent(System.IntPtr L)
        {
            // The value is read from slot 1, with no instance argument before it. lua_tonumber
            // gives 0 for a non-number, and narrowing the double to float stores 0.1 as the
            // nearest float value.
            UIAnchor.LeftIndent = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_RightIndent(System.IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, UIAnchor.RightIndent);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_RightIndent(System.IntPtr L)
        {
            // Uses the same slot-1 read and float narrowing as set_LeftIndent.
            UIAnchor.RightIndent = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_BottomIndent(System.IntPtr L)
        {
            LuaDLL.lua_pushnumber(L, UIAnchor.BottomIndent);
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_BottomIndent(System.IntPtr L)
        {
            UIAnchor.BottomIndent = (float)LuaDLL.lua_tonumber(L, 1);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int __towatch(System.IntPtr L)
        {
            UIAnchor obj = Funcs.GetObj(L, 1) as UIAnchor;
            if (null == obj)
            {
                LuaStatic.traceback(L, "nullobj call");
                LuaDLL.lua_error(L);
                return 1;;
            }
            Dictionary<object, bool> watchedTable = new Dictionary<object, bool>();
            LuaDLL.lua_newtable(L);
            // Each call gets a fresh watchedTable. The callback returns the single value on top of
            // the stack once DumpValue finishes.
            LuaDump.DumpValue(L, obj, "UIAnchor", 0, watchedTable);
            return 1;;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(System.IntPtr L)
		{
            System.IntPtr self = LuaDLL.lua_touserdata(L, 1);
            UIAnchor temp = null;
            object objTemp = null;
            // Pushes true when the address is absent from objs, or when the stored component is
            // null or destroyed under Unity's equality. This callback never raises the nullobj
            // error.
            if ( objs.TryGetValue(self.ToInt64(), out objTemp))
            {
                temp = (UIAnchor)objTemp;
                LuaDLL.lua_pushboolean(L, temp == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
		}
		
		public static void Register(System.IntPtr L)
		{
		    // Every accessor, including the static indent ones, is stored in one method table
		    // under its get_/set_ name, beside get_isnil and unbind. The table becomes the global
		    // mtUIAnchor, and the proxy mtpUIAnchor gets an __index pointing at it. The stack is
		    // left as it was on entry.
		    LuaDLL.lua_newtable(L);
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_uiCamera));
		    LuaDLL.lua_setfield(L, -2, "get_uiCamera");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_uiCamera));
		    LuaDLL.lua_setfield(L, -2, "set_uiCamera");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_container));
		    LuaDLL.lua_setfield(L, -2, "get_container");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_container));
		    LuaDLL.lua_setfield(L, -2, "set_container");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_side));
		    LuaDLL.lua_setfield(L, -2, "get_side");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_side));
		    LuaDLL.lua_setfield(L, -2, "set_side");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_runOnlyOnce));
		    LuaDLL.lua_setfield(L, -2, "get_runOnlyOnce");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_runOnlyOnce));
		    LuaDLL.lua_setfield(L, -2, "set_runOnlyOnce");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_relativeOffset));
		    LuaDLL.lua_setfield(L, -2, "get_relativeOffset");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_relativeOffset));
		    LuaDLL.lua_setfield(L, -2, "set_relativeOffset");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_pixelOffset));
		    LuaDLL.lua_setfield(L, -2, "get_pixelOffset");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_pixelOffset));
		    LuaDLL.lua_setfield(L, -2, "set_pixelOffset");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_LeftIndent));
		    LuaDLL.lua_setfield(L, -2, "get_LeftIndent");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_LeftIndent));
		    LuaDLL.lua_setfield(L, -2, "set_LeftIndent");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_RightIndent));
		    LuaDLL.lua_setfield(L, -2, "get_RightIndent");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_RightIndent));
		    LuaDLL.lua_setfield(L, -2, "set_RightIndent");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_BottomIndent));
		    LuaDLL.lua_setfield(L, -2, "get_BottomIndent");
		    LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_BottomIndent));
		    LuaDLL.lua_setfield(L, -2, "set_BottomIndent");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_isnil));
			LuaDLL.lua_setfield(L, -2, "get_isnil");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");
		    // Duplicates the table so setglobal can pop one copy while the table stays on the
		    // stack for the proxy's __index.
		    LuaDLL.lua_pushvalue(L, -1);
		    LuaDLL.lua_setglobal(L, "mtUIAnchor");
		    LuaDLL.lua_newtable(L);
		    LuaDLL.lua_pushvalue(L, -2);
		    LuaDLL.lua_setfield(L, -2, "__index");
		    LuaDLL.lua_setglobal(L, "mtpUIAnchor");
		    LuaDLL.lua_pop(L, 1);
		}

        public static void SetMtLink(System.IntPtr L)
        {
            // Register for UIAnchor and for MonoBehaviour must have run first, or these globals
            // are nil.
            LuaDLL.lua_getglobal(L, "mtUIAnchor");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            // mtpMonoBehaviour becomes the metatable of the method table, so keys not found here
            // are looked up through the __index of that table.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstring(L, "UIAnchor");
            LuaDLL.lua_setfield(L, -2, "name");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
            LuaDLL.lua_setfield(L, -2, "__gc");
            LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
            LuaDLL.lua_setfield(L, -2, "__towatch");
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_getglobal(L, "createcstable");
            // Calling pushvalue(-4) three times copies the method table, the type table and the
            // empty table in that order, because each push shifts the originals one slot deeper.
            // pcall then calls createcstable with them and keeps no results.
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // The third table becomes the metatable of the type table, which is stored as the
            // global UIAnchor. The last pop clears the method table off the stack.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "UIAnchor");
            LuaDLL.lua_pop(L, 1);
        }

	} // class LuaUIAnchor

} // namespace
