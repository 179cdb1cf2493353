/*
 * Exposes a PixelPainter component to Lua. Each static callback takes the C# object from Lua stack
 * slot 1, then reads or writes one member or calls one method, and returns how many values it left
 * on the stack. Register gathers the callbacks into a method table published as mtPixelPainter,
 * plus a proxy mtpPixelPainter whose __index is that table. SetMtLink must run after Register and
 * after mtpMonoBehaviour exists, because it chains the table to that proxy and builds the global
 * PixelPainter through createcstable.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace LuaInterface
{
	public class LuaPixelPainter
	{
		public LuaPixelPainter()
		{
		}

		/// <summary>
		/// The same dictionary instance as LuaStatic.objs, not a copy, keyed by the userdata
		/// address of each bound object; get_isnil reads it directly.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_PaintNum(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				// traceback builds the message and lua_error raises it as a Lua error; every
				// callback here that reads self through Funcs.GetObj guards the same way.
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A getter pushes one value and returns 1, the count of Lua results; setters push
			// nothing and return 0.
			LuaDLL.lua_pushinteger(L, obj.PaintNum);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_PencilSize(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.PencilSize);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_PencilSize(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// lua_tointeger yields 0 when slot 2 is neither a number nor a numeric string, so a
			// missing argument sets PencilSize to 0; image_width and image_height follow the same
			// rule.
			obj.PencilSize = (int)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isActive(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, obj.isActive);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_isActive(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Lua truthiness applies: only nil and false read as false, so passing 0 sets isActive
			// to true and omitting the argument sets it to false.
			obj.isActive = LuaDLL.lua_toboolean(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_BG_Color(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The Color is pushed through addGameObject2Lua under the type name "Color", and it is
			// the one value this getter returns.
			LuaStatic.addGameObject2Lua(L, obj.BG_Color, "Color");
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_BG_Color(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// nil or an omitted argument resets BG_Color to default(Color), with r, g, b and a all
			// 0. Any other value is cast from what GetObj returns, so a value that is not a Color
			// makes the cast throw; Pen_Color follows the same rule.
			if (LuaDLL.lua_isnoneornil(L, 2))
			{
				obj.BG_Color = default(Color);
			}
			else
			{
				obj.BG_Color = (Color)Funcs.GetObj(L, 2);
			}
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_Pen_Color(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaStatic.addGameObject2Lua(L, obj.Pen_Color, "Color");
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_Pen_Color(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			if (LuaDLL.lua_isnoneornil(L, 2))
			{
				obj.Pen_Color = default(Color);
			}
			else
			{
				obj.Pen_Color = (Color)Funcs.GetObj(L, 2);
			}
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_image_width(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.image_width);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_image_width(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.image_width = (int)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_image_height(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.image_height);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_image_height(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.image_height = (int)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int BeginPaint(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Forwards to the component with no arguments besides self and returns no results;
			// StopPaint and Reset do the same.
			obj.BeginPaint();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int StopPaint(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.StopPaint();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Reset(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.Reset();
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Save(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			string lastfilename = null;
			// lua_tostring reads slot 2 and turns a Lua number into its string form; the text goes
			// unchanged to Save as the file name.
			lastfilename = LuaDLL.lua_tostring(L, 2);
			obj.Save(lastfilename);
			return 0;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			PixelPainter obj = Funcs.GetObj(L, 1) as PixelPainter;
			if (null == obj)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh cache per call carries nothing over from earlier dumps; the empty table
			// pushed next is on the stack while DumpValue runs, and one result is reported.
			Dictionary<object, bool> cache = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "PixelPainter", 0, cache);
			return 1;
		}

		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isnil(IntPtr L)
		{
			// Does not use Funcs.GetObj or raise: the userdata address in slot 1 is the registry
			// key, and true is pushed when that key is absent or maps to null, false otherwise.
			long id = LuaDLL.lua_touserdata(L, 1).ToInt64();
			PixelPainter obj = null;
			object o = null;
			if (objs.TryGetValue(id, out o))
			{
				obj = (PixelPainter)o;
				LuaDLL.lua_pushboolean(L, null == obj);
			}
			else
			{
				LuaDLL.lua_pushboolean(L, true);
			}
			return 1;
		}

		static public void Register(IntPtr L)
		{
			// Each function is pushed on top of method table T and stored with setfield at -2,
			// which pops it, so T stays on top between steps.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, get_PaintNum);
			LuaDLL.lua_setfield(L, -2, "get_PaintNum");
			LuaDLL.lua_pushstdcallcfunction(L, get_PencilSize);
			LuaDLL.lua_setfield(L, -2, "get_PencilSize");
			LuaDLL.lua_pushstdcallcfunction(L, set_PencilSize);
			LuaDLL.lua_setfield(L, -2, "set_PencilSize");
			LuaDLL.lua_pushstdcallcfunction(L, get_isActive);
			LuaDLL.lua_setfield(L, -2, "get_isActive");
			LuaDLL.lua_pushstdcallcfunction(L, set_isActive);
			LuaDLL.lua_setfield(L, -2, "set_isActive");
			LuaDLL.lua_pushstdcallcfunction(L, get_BG_Color);
			LuaDLL.lua_setfield(L, -2, "get_BG_Color");
			LuaDLL.lua_pushstdcallcfunction(L, set_BG_Color);
			LuaDLL.lua_setfield(L, -2, "set_BG_Color");
			LuaDLL.lua_pushstdcallcfunction(L, get_Pen_Color);
			LuaDLL.lua_setfield(L, -2, "get_Pen_Color");
			LuaDLL.lua_pushstdcallcfunction(L, set_Pen_Color);
			LuaDLL.lua_setfield(L, -2, "set_Pen_Color");
			LuaDLL.lua_pushstdcallcfunction(L, get_image_width);
			LuaDLL.lua_setfield(L, -2, "get_image_width");
			LuaDLL.lua_pushstdcallcfunction(L, set_image_width);
			LuaDLL.lua_setfield(L, -2, "set_image_width");
			LuaDLL.lua_pushstdcallcfunction(L, get_image_height);
			LuaDLL.lua_setfield(L, -2, "get_image_height");
			LuaDLL.lua_pushstdcallcfunction(L, set_image_height);
			LuaDLL.lua_setfield(L, -2, "set_image_height");
			LuaDLL.lua_pushstdcallcfunction(L, BeginPaint);
			LuaDLL.lua_setfield(L, -2, "BeginPaint");
			LuaDLL.lua_pushstdcallcfunction(L, StopPaint);
			LuaDLL.lua_setfield(L, -2, "StopPaint");
			LuaDLL.lua_pushstdcallcfunction(L, Reset);
			LuaDLL.lua_setfield(L, -2, "Reset");
			LuaDLL.lua_pushstdcallcfunction(L, Save);
			LuaDLL.lua_setfield(L, -2, "Save");
			LuaDLL.lua_pushstdcallcfunction(L, get_isnil);
			LuaDLL.lua_setfield(L, -2, "get_isnil");

			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");

			// setglobal pops only the copy, leaving T on the stack as mtPixelPainter. A new proxy
			// with __index = T is then popped into mtpPixelPainter, and the last pop removes T.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtPixelPainter");

			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpPixelPainter");

			LuaDLL.lua_pop(L, 1);
		}

		static public void SetMtLink(IntPtr L)
		{
			// mtpMonoBehaviour becomes T's metatable, so names missing from T are looked up
			// through that proxy's __index; if the global is still nil, T is left with no
			// metatable.
			LuaDLL.lua_getglobal(L, "mtPixelPainter");
			LuaDLL.lua_getglobal(L, "mtpMonoBehaviour");
			LuaDLL.lua_setmetatable(L, -2);
			// M is the type table, carrying the name, the __gc hook LuaStatic.GameObjectGC and the
			// __towatch callback.
			LuaDLL.lua_newtable(L);

			LuaDLL.lua_pushstring(L, "PixelPainter");
			LuaDLL.lua_setfield(L, -2, "name");

			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");

			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");

			// With T, M and C below createcstable, each pushvalue(-4) copies the entry four from
			// the top: T, then M, then C. So createcstable(T, M, C) runs in protected mode with no
			// results.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// C becomes the metatable of M, M becomes the global PixelPainter, and the final pop
			// removes T so the stack ends as it began.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "PixelPainter");

			LuaDLL.lua_pop(L, 1);
		}
	}
}
