/*
 * Exposes BMFont objects to Lua through static callbacks. Each callback takes its target from
 * stack slot 1, reads any further arguments from slot 2 onward, and returns how many Lua results
 * it pushed. Register builds a method table keyed by the Lua-facing names, publishes it as the
 * global mtBMFont, and publishes a second table, mtpBMFont, whose __index points at it. SetMtLink
 * must run after Register: it reads mtBMFont back and hands it, with a table holding name, __gc
 * and __towatch, to the Lua function createcstable before storing the global BMFont.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

namespace LuaInterface
{
	public class LuaBMFont
	{
		/// <summary>
		/// Refers to the same dictionary instance as LuaStatic.objs at class initialization, so
		/// entries added through either name are seen through both.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_isValid(IntPtr L)
		{
			// Every callback starts this way. A missing slot-1 value, or one that is not a BMFont,
			// fails the `as` cast and takes the error path.
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				// The return value after lua_error is only reached if that call comes back.
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, obj.isValid);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_charSize(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.charSize);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_charSize(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Setters read the new value from slot 2 and return 0, so Lua receives no results.
			// Under lua_tointeger rules, a non-numeric value reads as 0.
			obj.charSize = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_baseOffset(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.baseOffset);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_baseOffset(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.baseOffset = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_texWidth(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.texWidth);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_texWidth(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.texWidth = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_texHeight(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.texHeight);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_texHeight(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.texHeight = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_glyphCount(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.glyphCount);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_spriteName(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushstring(L, obj.spriteName);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_spriteName(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.spriteName = (System.String)LuaDLL.lua_tostring(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_glyphs(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Builds a new 1-based array table with one entry per element of obj.glyphs, in list
			// order.
			int count = 0;
			LuaDLL.lua_newtable(L);
			foreach (var o in obj.glyphs)
			{
				if (o == null)
				{
					// Null elements still take the next index, so positions in the Lua table stay
					// aligned with the C# list.
					LuaStatic.addGameObject2Lua(L, null, string.Empty);
				}
				else
				{
					LuaStatic.addGameObject2Lua(L, o, "BMGlyph");
				}
				// The bound value is already on top. Pushing the key and inserting it below the
				// value leaves table, key, value, so settable(-3) stores table[count] = value,
				// pops both and leaves the table on top. The first glyph lands at key 1, the
				// second at key 2.
				count++;
				LuaDLL.lua_pushnumber(L, count);
				LuaDLL.lua_insert(L, -2);
				LuaDLL.lua_settable(L, -3);
			}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetGlyph(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			int arg0 = 0;
			arg0 = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			BMGlyph ret = obj.GetGlyph(arg0);
			// The type name defaults to the returned glyph's runtime class name, and a string in
			// slot 3 overrides it. lua_isstring is also true for numbers, so a number there
			// becomes the name.
			string type = ret == null ? string.Empty : ret.GetType().Name;
			if (LuaDLL.lua_isstring(L, 3))
			{
				type = (System.String)LuaDLL.lua_tostring(L, 3);
			}
			if (ret == null)
			{
				// A null result is still passed on with an empty type name, so the caller always
				// gets one result.
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, ret, type);
			}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetGlyphEx(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			int arg0 = 0;
			arg0 = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			bool arg1 = false;
			// Slot 3 is the flag for the two-argument GetGlyph overload, and nil or absent reads
			// as false. The optional type name therefore moves to slot 4.
			arg1 = LuaDLL.lua_toboolean(L, 3);
			BMGlyph ret = obj.GetGlyph(arg0, arg1);
			string type = ret == null ? string.Empty : ret.GetType().Name;
			if (LuaDLL.lua_isstring(L, 4))
			{
				type = (System.String)LuaDLL.lua_tostring(L, 4);
			}
			if (ret == null)
			{
				LuaStatic.addGameObject2Lua(L, null, string.Empty);
			}
			else
			{
				LuaStatic.addGameObject2Lua(L, ret, type);
			}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Clear(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.Clear();
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Trim(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The four integers come from slots 2 through 5 in order, and any missing one reads as
			// 0.
			int arg0 = 0;
			arg0 = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			int arg1 = 0;
			arg1 = (System.Int32)LuaDLL.lua_tointeger(L, 3);
			int arg2 = 0;
			arg2 = (System.Int32)LuaDLL.lua_tointeger(L, 4);
			int arg3 = 0;
			arg3 = (System.Int32)LuaDLL.lua_tointeger(L, 5);
			obj.Trim(arg0, arg1, arg2, arg3);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			BMFont obj = Funcs.GetObj(L, 1) as BMFont;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh dictionary is passed to LuaDump.DumpValue on each call, so nothing from an
			// earlier dump carries over.
			Dictionary<object, bool> objs = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "BMFont", 0, objs);
			return 1;
		}
		public static void Register(IntPtr L)
		{
			// The method table stays on top while each function is pushed and stored by name with
			// setfield(-2), which pops the function.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, get_isValid);
			LuaDLL.lua_setfield(L, -2, "get_isValid");
			LuaDLL.lua_pushstdcallcfunction(L, get_charSize);
			LuaDLL.lua_setfield(L, -2, "get_charSize");
			LuaDLL.lua_pushstdcallcfunction(L, set_charSize);
			LuaDLL.lua_setfield(L, -2, "set_charSize");
			LuaDLL.lua_pushstdcallcfunction(L, get_baseOffset);
			LuaDLL.lua_setfield(L, -2, "get_baseOffset");
			LuaDLL.lua_pushstdcallcfunction(L, set_baseOffset);
			LuaDLL.lua_setfield(L, -2, "set_baseOffset");
			LuaDLL.lua_pushstdcallcfunction(L, get_texWidth);
			LuaDLL.lua_setfield(L, -2, "get_texWidth");
			LuaDLL.lua_pushstdcallcfunction(L, set_texWidth);
			LuaDLL.lua_setfield(L, -2, "set_texWidth");
			LuaDLL.lua_pushstdcallcfunction(L, get_texHeight);
			LuaDLL.lua_setfield(L, -2, "get_texHeight");
			LuaDLL.lua_pushstdcallcfunction(L, set_texHeight);
			LuaDLL.lua_setfield(L, -2, "set_texHeight");
			LuaDLL.lua_pushstdcallcfunction(L, get_glyphCount);
			LuaDLL.lua_setfield(L, -2, "get_glyphCount");
			LuaDLL.lua_pushstdcallcfunction(L, get_spriteName);
			LuaDLL.lua_setfield(L, -2, "get_spriteName");
			LuaDLL.lua_pushstdcallcfunction(L, set_spriteName);
			LuaDLL.lua_setfield(L, -2, "set_spriteName");
			LuaDLL.lua_pushstdcallcfunction(L, get_glyphs);
			LuaDLL.lua_setfield(L, -2, "get_glyphs");
			LuaDLL.lua_pushstdcallcfunction(L, GetGlyph);
			LuaDLL.lua_setfield(L, -2, "GetGlyph");
			LuaDLL.lua_pushstdcallcfunction(L, GetGlyphEx);
			LuaDLL.lua_setfield(L, -2, "GetGlyphEx");
			LuaDLL.lua_pushstdcallcfunction(L, Clear);
			LuaDLL.lua_setfield(L, -2, "Clear");
			LuaDLL.lua_pushstdcallcfunction(L, Trim);
			LuaDLL.lua_setfield(L, -2, "Trim");
			// unbind maps to the shared LuaStatic.removeGameObjectFrameCache rather than a
			// BMFont-specific callback.
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			// A copy of the method table is popped into mtBMFont. The new table gets __index set
			// to the method table and is popped into mtpBMFont. The final pop removes the method
			// table, leaving the stack as it was on entry.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtBMFont");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpBMFont");
			LuaDLL.lua_pop(L, 1);
		}
		public static void SetMtLink(IntPtr L)
		{
			LuaDLL.lua_getglobal(L, "mtBMFont");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "BMFont");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			// The stack is now mtBMFont, the name/__gc/__towatch table, this empty table, then
			// createcstable after the next line. Each pushvalue(-4) copies the next of the first
			// three in order, so createcstable gets them as its three arguments, and pcall pops
			// the function and arguments with no results kept.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// The empty table becomes the metatable of the name/__gc/__towatch table, which is
			// then stored as the global BMFont. The final pop removes mtBMFont.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "BMFont");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
