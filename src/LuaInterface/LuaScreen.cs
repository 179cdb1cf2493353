/*
 * Exposes the static UnityEngine.Screen properties and SetResolution to Lua as callbacks named
 * get_X and set_X, each reading or writing one property through the Lua stack. Getters take no
 * arguments and push one value; setters read their value from stack slot 1 and push nothing.
 * Register collects the callbacks in a table stored as the global mtScreen and wraps it in
 * mtpScreen, whose __index points back to it. SetMtLink reads mtScreen, so Register must run
 * first, and then publishes a Screen global whose metatable is passed through createcstable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using AOT;
namespace LuaInterface
{
	public class LuaScreen
	{
		public static readonly Dictionary<long, System.Object> objs = LuaStatic.objs;

		// get
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_autorotateToLandscapeLeft(IntPtr L)
		{
			LuaDLL.lua_pushboolean(L, UnityEngine.Screen.autorotateToLandscapeLeft);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_autorotateToLandscapeLeft(IntPtr L)
		{
			// lua_toboolean follows Lua truthiness: nil, false or a missing argument turns this
			// autorotation off, and any other value, including 0, turns it on.
			UnityEngine.Screen.autorotateToLandscapeLeft = LuaDLL.lua_toboolean(L, 1);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_autorotateToLandscapeRight(IntPtr L)
		{
			LuaDLL.lua_pushboolean(L, UnityEngine.Screen.autorotateToLandscapeRight);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_autorotateToLandscapeRight(IntPtr L)
		{
			// Same truthiness rule as set_autorotateToLandscapeLeft; the other boolean setters
			// below follow it too.
			UnityEngine.Screen.autorotateToLandscapeRight = LuaDLL.lua_toboolean(L, 1);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_autorotateToPortrait(IntPtr L)
		{
			LuaDLL.lua_pushboolean(L, UnityEngine.Screen.autorotateToPortrait);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_autorotateToPortrait(IntPtr L)
		{
			UnityEngine.Screen.autorotateToPortrait = LuaDLL.lua_toboolean(L, 1);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_autorotateToPortraitUpsideDown(IntPtr L)
		{
			LuaDLL.lua_pushboolean(L, UnityEngine.Screen.autorotateToPortraitUpsideDown);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_autorotateToPortraitUpsideDown(IntPtr L)
		{
			UnityEngine.Screen.autorotateToPortraitUpsideDown = LuaDLL.lua_toboolean(L, 1);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_currentResolution(IntPtr L)
		{
			// The resolution is handed to LuaStatic.addGameObject2Lua with the type name
			// Resolution, which leaves the single value counted by the return of 1.
			LuaStatic.addGameObject2Lua(L, UnityEngine.Screen.currentResolution, "Resolution");
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_dpi(IntPtr L)
		{
			// dpi is a float, so it goes through lua_pushnumber rather than the integer push used
			// for width and height.
			LuaDLL.lua_pushnumber(L, UnityEngine.Screen.dpi);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_fullScreen(IntPtr L)
		{
			LuaDLL.lua_pushboolean(L, UnityEngine.Screen.fullScreen);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_fullScreen(IntPtr L)
		{
			UnityEngine.Screen.fullScreen = LuaDLL.lua_toboolean(L, 1);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_height(IntPtr L)
		{
			LuaDLL.lua_pushinteger(L, UnityEngine.Screen.height);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_lockCursor(IntPtr L)
		{
			LuaDLL.lua_pushboolean(L, UnityEngine.Screen.lockCursor);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_lockCursor(IntPtr L)
		{
			UnityEngine.Screen.lockCursor = LuaDLL.lua_toboolean(L, 1);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_orientation(IntPtr L)
		{
			// The enum travels as its underlying integer, and set_orientation casts any integer
			// straight back to ScreenOrientation, so Lua must use the same numbers.
			LuaDLL.lua_pushinteger(L, (int)UnityEngine.Screen.orientation);
			return 1;
		}
		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_orientation(IntPtr L)
		{
			UnityEngine.Screen.orientation = (UnityEngine.ScreenOrientation)LuaDLL.lua_tointeger(L, 1);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_resolutions(IntPtr L)
		{
			// With three resolutions the result is {[1]=r0, [2]=r1, [3]=r2}; an empty list returns
			// an empty table.
			int count = 0;

			LuaDLL.lua_newtable(L);
			foreach (UnityEngine.Resolution r in UnityEngine.Screen.resolutions)
			{
				// Each pass pushes the wrapped resolution, then the next 1-based key; lua_insert
				// moves the key beneath the value and lua_settable stores table[count] = value
				// while popping both, leaving the table on top.
				LuaStatic.addGameObject2Lua(L, r, "Resolution");

				count++;
				LuaDLL.lua_pushnumber(L, count);
				LuaDLL.lua_insert(L, -2);
				LuaDLL.lua_settable(L, -3);
			}

			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_showCursor(IntPtr L)
		{
			LuaDLL.lua_pushboolean(L, UnityEngine.Screen.showCursor);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_showCursor(IntPtr L)
		{
			UnityEngine.Screen.showCursor = LuaDLL.lua_toboolean(L, 1);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_sleepTimeout(IntPtr L)
		{
			LuaDLL.lua_pushinteger(L, UnityEngine.Screen.sleepTimeout);
			return 1;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int set_sleepTimeout(IntPtr L)
		{
			// lua_tointeger gives 0 for a non-number, so a missing argument sets the timeout to 0.
			UnityEngine.Screen.sleepTimeout = LuaDLL.lua_tointeger(L, 1);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int get_width(IntPtr L)
		{
			LuaDLL.lua_pushinteger(L, UnityEngine.Screen.width);
			return 1;
		}

		//set

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int SetResolution(IntPtr L)
		{
			int w = 0;
			// Arguments: 1 width, 2 height, 3 full-screen flag, 4 preferred refresh rate; a
			// missing or non-numeric value reads as 0, and the flag follows Lua truthiness.
			w = LuaDLL.lua_tointeger(L, 1);

			int h = 0;
			h = LuaDLL.lua_tointeger(L, 2);

			bool f = false;
			f = LuaDLL.lua_toboolean(L, 3);

			int R = 0;
			R = LuaDLL.lua_tointeger(L, 4);

			UnityEngine.Screen.SetResolution(w, h, f, R);
			return 0;
		}

		[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
		static public int __towatch(IntPtr L)
		{
			object obj = Funcs.GetObj(L, 1);
			// Any first argument that is not a Screen raises a Lua error with a traceback;
			// otherwise a new table, the object and a fresh exedict go to LuaDump.DumpValue under
			// the name Screen.
			UnityEngine.Screen o = obj as UnityEngine.Screen;
			if (o == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}

			Dictionary<object, bool> exedict = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, o, "Screen", 0, exedict);

			return 1;
		}

		public static void Register(IntPtr L)
		{
			// Keys are the callback names themselves, so Lua reaches a property through its get_
			// or set_ entry; unbind maps to LuaStatic.removeGameObjectFrameCache.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_autorotateToLandscapeLeft));
			LuaDLL.lua_setfield(L, -2, "get_autorotateToLandscapeLeft");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_autorotateToLandscapeLeft));
			LuaDLL.lua_setfield(L, -2, "set_autorotateToLandscapeLeft");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_autorotateToLandscapeRight));
			LuaDLL.lua_setfield(L, -2, "get_autorotateToLandscapeRight");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_autorotateToLandscapeRight));
			LuaDLL.lua_setfield(L, -2, "set_autorotateToLandscapeRight");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_autorotateToPortrait));
			LuaDLL.lua_setfield(L, -2, "get_autorotateToPortrait");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_autorotateToPortrait));
			LuaDLL.lua_setfield(L, -2, "set_autorotateToPortrait");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_autorotateToPortraitUpsideDown));
			LuaDLL.lua_setfield(L, -2, "get_autorotateToPortraitUpsideDown");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_autorotateToPortraitUpsideDown));
			LuaDLL.lua_setfield(L, -2, "set_autorotateToPortraitUpsideDown");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_currentResolution));
			LuaDLL.lua_setfield(L, -2, "get_currentResolution");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_dpi));
			LuaDLL.lua_setfield(L, -2, "get_dpi");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_fullScreen));
			LuaDLL.lua_setfield(L, -2, "get_fullScreen");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_fullScreen));
			LuaDLL.lua_setfield(L, -2, "set_fullScreen");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_height));
			LuaDLL.lua_setfield(L, -2, "get_height");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_lockCursor));
			LuaDLL.lua_setfield(L, -2, "get_lockCursor");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_lockCursor));
			LuaDLL.lua_setfield(L, -2, "set_lockCursor");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_orientation));
			LuaDLL.lua_setfield(L, -2, "get_orientation");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_orientation));
			LuaDLL.lua_setfield(L, -2, "set_orientation");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_resolutions));
			LuaDLL.lua_setfield(L, -2, "get_resolutions");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_showCursor));
			LuaDLL.lua_setfield(L, -2, "get_showCursor");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_showCursor));
			LuaDLL.lua_setfield(L, -2, "set_showCursor");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_sleepTimeout));
			LuaDLL.lua_setfield(L, -2, "get_sleepTimeout");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(set_sleepTimeout));
			LuaDLL.lua_setfield(L, -2, "set_sleepTimeout");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(get_width));
			LuaDLL.lua_setfield(L, -2, "get_width");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(SetResolution));
			LuaDLL.lua_setfield(L, -2, "SetResolution");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.removeGameObjectFrameCache));
			LuaDLL.lua_setfield(L, -2, "unbind");

			// The copy is stored as mtScreen while the original stays on the stack for the __index
			// assignment, and the final pop removes it.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtScreen");

			// mtpScreen is a table whose __index is mtScreen, so a value using it as metatable
			// finds these callbacks by name.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpScreen");

			LuaDLL.lua_pop(L, 1);
		}

		public static void SetMtLink(IntPtr L)
		{
			// Get the unity object
			LuaDLL.lua_getglobal(L, "mtScreen");

			// Unlike the SceneObjMove binding, mtScreen gets no parent metatable; this new table
			// carries name, __gc and __towatch.
			LuaDLL.lua_newtable(L);

			LuaDLL.lua_pushstring(L, "Screen");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(LuaStatic.GameObjectGC));
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, new LuaCSFunction(__towatch));
			LuaDLL.lua_setfield(L, -2, "__towatch");

			// Create a new UnityScriptObject
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			// The stack holds mtScreen, the name table, an empty table and createcstable; each
			// pushvalue(-4) reaches the next slot up, so the call receives those three tables in
			// order and returns nothing.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);


			// The empty table becomes the name table's metatable, the name table becomes the
			// Screen global, and the pop removes mtScreen.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "Screen");

			// Clean up stack
			LuaDLL.lua_pop(L, 1);
		}
	}
}
