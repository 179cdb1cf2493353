/*
 * Exposes MainPostCamera's postShader, PostCullMask, CullMask and postCam to Lua as get_/set_
 * callbacks, each taking the wrapped object as argument 1 and, for setters, the new value as
 * argument 2. Register must run first: it collects these callbacks plus get_isnil and unbind into
 * a method table published as mtMainPostCamera, and wraps it as the __index of mtpMainPostCamera.
 * SetMtLink then chains that method table under mtpMonoBehaviour and builds the global
 * MainPostCamera table carrying name, __gc and __towatch. Objects are resolved through
 * Funcs.GetObj and the shared LuaStatic.objs map.
 */
using UnityEngine;
using System;

namespace LuaInterface
{
    public class LuaMainPostCamera
    {
		/// <summary>
		/// Same dictionary instance as LuaStatic.objs, keyed by a userdata address widened to long;
		/// get_isnil reads it directly instead of going through Funcs.GetObj.
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaStatic.objs;

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_postShader(IntPtr L)
        {
            MainPostCamera self = Funcs.GetObj(L, 1) as MainPostCamera;
			// Argument 1 missing, of another type or not found all land here; the traceback
			// message becomes the Lua error, and the trailing return only satisfies the C#
			// signature.
			if (self == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Unity's overloaded equality applies to Shader, so a destroyed shader also takes this
            // branch and is handed to Lua with an empty type name.
            if(self.postShader == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, self.postShader, "Shader");
            }
            
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_postShader(IntPtr L)
        {
            MainPostCamera self = Funcs.GetObj(L, 1) as MainPostCamera;
			if (self == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            // Passing nil or nothing as argument 2 clears the reference; any other value must
            // resolve to a Shader or the cast throws.
            if (LuaDLL.lua_isnoneornil(L, 2))
            {
                self.postShader = null;
            }
            else
            {
                self.postShader = (Shader)Funcs.GetObj(L, 2);
            }
            return 0;
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_PostCullMask(IntPtr L)
        {
            MainPostCamera self = Funcs.GetObj(L, 1) as MainPostCamera;
			if (self == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

            LuaDLL.lua_pushinteger(L, self.PostCullMask);
            return 1;          
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_PostCullMask(IntPtr L)
        {
            MainPostCamera self = Funcs.GetObj(L, 1) as MainPostCamera;
			if (self == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

            // Returning 0 tells Lua the setter leaves no results on the stack.
            self.PostCullMask = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_CullMask(IntPtr L)
        {
            MainPostCamera self = Funcs.GetObj(L, 1) as MainPostCamera;
			if (self == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

            LuaDLL.lua_pushinteger(L, self.CullMask);
            return 1;          
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_CullMask(IntPtr L)
        {
            MainPostCamera self = Funcs.GetObj(L, 1) as MainPostCamera;
			if (self == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

            self.CullMask = (int)LuaDLL.lua_tointeger(L, 2);
            return 0;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_postCam(IntPtr L)
        {
            MainPostCamera self = Funcs.GetObj(L, 1) as MainPostCamera;
			if (self == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            if (self.postCam == null)
            {
                LuaStatic.addGameObject2Lua(L, null, string.Empty);
            }
            else
            {
                LuaStatic.addGameObject2Lua(L, self.postCam, "Camera");
            }
            return 1;
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_postCam(IntPtr L)
        {
            MainPostCamera self = Funcs.GetObj(L, 1) as MainPostCamera;
			if (self == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
            if (LuaDLL.lua_isnoneornil(L, 2))
            {
                self.postCam = null;
            }
            else
            {
                self.postCam = (Camera)Funcs.GetObj(L, 2);
            }
            return 0;
        }

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			MainPostCamera self = Funcs.GetObj(L, 1) as MainPostCamera;
			if (self == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh trace dictionary per call, so nothing recorded by one dump carries into the
			// next; the new table pushed just before is where the dump is expected to land.
			System.Collections.Generic.Dictionary<object, bool> trace = new System.Collections.Generic.Dictionary<object, bool> ();
			LuaDLL.lua_newtable (L);
			//push self
			LuaDump.DumpValue (L, self, "MainPostCamera", 0, trace);
			return 1;
		}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_isnil(IntPtr L)
        {
            // Works from the raw userdata address rather than Funcs.GetObj, so it raises no error
            // for an unbound object and reports true instead.
            IntPtr p = LuaDLL.lua_touserdata(L, 1);
            MainPostCamera self = null;
            object o = null;
            // Found entries report whether the stored reference compares equal to null.
            if (objs.TryGetValue(p.ToInt64(), out o))
            {
                self = (MainPostCamera)o;
                LuaDLL.lua_pushboolean(L, self == null);
            }
            else
            {
                LuaDLL.lua_pushboolean(L, true);
            }
            return 1;
        }

        public static void Register(IntPtr L)
        {
            // Method table; each push/setfield pair leaves it at the top of the stack.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushstdcallcfunction(L, get_postShader);
            LuaDLL.lua_setfield(L, -2, "get_postShader");
            LuaDLL.lua_pushstdcallcfunction(L, set_postShader);
            LuaDLL.lua_setfield(L, -2, "set_postShader");
            LuaDLL.lua_pushstdcallcfunction(L, get_PostCullMask);
            LuaDLL.lua_setfield(L, -2, "get_PostCullMask");
            LuaDLL.lua_pushstdcallcfunction(L, set_PostCullMask);
            LuaDLL.lua_setfield(L, -2, "set_PostCullMask");
            LuaDLL.lua_pushstdcallcfunction(L, get_CullMask);
            LuaDLL.lua_setfield(L, -2, "get_CullMask");
            LuaDLL.lua_pushstdcallcfunction(L, set_CullMask);
            LuaDLL.lua_setfield(L, -2, "set_CullMask");
            LuaDLL.lua_pushstdcallcfunction(L, get_postCam);
            LuaDLL.lua_setfield(L, -2, "get_postCam");
            LuaDLL.lua_pushstdcallcfunction(L, set_postCam);
            LuaDLL.lua_setfield(L, -2, "set_postCam");
            LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
            LuaDLL.lua_setfield(L, -2, "get_isnil");
            // unbind reuses the shared LuaStatic.removeGameObjectFrameCache callback.
            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
            LuaDLL.lua_setfield(L, -2, "unbind");
            // Duplicate the table so setglobal consumes the copy and the original stays on the
            // stack for the next step.
            LuaDLL.lua_pushvalue(L, -1);
            LuaDLL.lua_setglobal(L, "mtMainPostCamera");

            // Stack is now method table, new table; the new table gets __index pointing at the
            // method table, so anything using mtpMainPostCamera as its metatable finds the
            // get_/set_ callbacks.
            LuaDLL.lua_newtable(L);
            LuaDLL.lua_pushvalue(L, -2);
            LuaDLL.lua_setfield(L, -2, "__index");

            //方法，mtp所有方法表作为lua里返回值对象表的元表，使返回的值具有调用这些方法的能力。
            LuaDLL.lua_setglobal(L, "mtpMainPostCamera");
            // Drops the method table, leaving the stack as it was on entry.
            LuaDLL.lua_pop(L, 1);
        }

        public static void SetMtLink(IntPtr L)
        {
            // Needs Register to have run, and mtpMonoBehaviour to exist, so lookups missing from
            // mtMainPostCamera fall through to mtpMonoBehaviour.
            LuaDLL.lua_getglobal(L, "mtMainPostCamera");
            LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
            LuaDLL.lua_setmetatable(L, -2);//把mtMainPostCamera 的元表设置为mtpMonoBehaviour
            LuaDLL.lua_newtable(L);//new a table t
            //table mt
            LuaDLL.lua_pushstring(L, "MainPostCamera");
            LuaDLL.lua_setfield(L, -2, "name");

            LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
            LuaDLL.lua_setfield(L, -2, "__gc");

			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
            
            // Stack is mt, t, t2; after getglobal each pushvalue(-4) reaches one slot further,
            // copying mt, then t, then t2, so createcstable receives those three in order and the
            // call pops itself and its arguments, leaving mt, t, t2.
            LuaDLL.lua_newtable(L);//new a table t
            LuaDLL.lua_getglobal(L, "createcstable");
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pushvalue(L, -4);
            LuaDLL.lua_pcall(L, 3, 0, 0);
            // Pops t2 and makes it the metatable of t, which the next line publishes as the global
            // MainPostCamera.
            LuaDLL.lua_setmetatable(L, -2);
            LuaDLL.lua_setglobal(L, "MainPostCamera");
            // Removes mtMainPostCamera, so the stack ends balanced.
            LuaDLL.lua_pop(L, 1);
        }
    }
}
