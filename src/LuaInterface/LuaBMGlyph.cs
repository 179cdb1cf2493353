/*
 * Exposes BMGlyph objects to Lua through static callbacks. Each callback resolves slot 1 to the
 * glyph, reads further arguments from slot 2 onward, and returns the number of results it pushed.
 * Most members are integer fields with get_ and set_ pairs. The kerning list crosses the boundary
 * by copy in both directions: get_kerning builds a fresh 1-based table and set_kerning rebuilds
 * the list from one. Register must run first, because it publishes the method table as mtBMGlyph.
 * SetMtLink then reads that global back and passes it, with a metadata table, to the Lua function
 * createcstable before storing the global BMGlyph.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

namespace LuaInterface
{
	public class LuaBMGlyph
	{
		/// <summary>
		/// Refers to the same dictionary instance as LuaStatic.objs at class initialization, so
		/// both names reach the same entries.
		/// </summary>
		public static readonly Dictionary<long, object> objs = LuaStatic.objs;
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_index(IntPtr L)
		{
			// Each callback checks slot 1 this way. A missing value, or one that does not cast to
			// BMGlyph, goes to the error path.
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				// The return after lua_error is only reached if that call comes back.
				LuaDLL.lua_error(L);
				return 1;
			}
			// Getters push the field as a Lua integer and return 1 result.
			LuaDLL.lua_pushinteger(L, obj.index);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_index(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Setters read slot 2 with lua_tointeger and return 0 results. Under lua_tointeger
			// rules, nil or a non-numeric value stores 0 rather than leaving the field unchanged.
			obj.index = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_x(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.x);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_x(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.x = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_y(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.y);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_y(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.y = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_width(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.width);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_width(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.width = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_height(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.height);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_height(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.height = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_offsetX(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.offsetX);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_offsetX(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.offsetX = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_offsetY(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.offsetY);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_offsetY(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.offsetY = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_advance(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.advance);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_advance(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.advance = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_channel(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.channel);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_channel(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.channel = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_kerning(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The table is a copy of obj.kerning, so editing it in Lua does not change the glyph.
			// Writes must go through set_kerning or SetKerning.
			int count = 0;
			LuaDLL.lua_newtable(L);
			foreach (var o in obj.kerning)
			{
				// The value goes on the stack before its key. The key is then inserted beneath it,
				// so settable(-3) sees table, key, value, stores the entry and pops both.
				LuaDLL.lua_pushinteger(L, o);
				count++;
				// count is incremented before use, which makes keys start at 1. A kerning list of
				// [5, -2] becomes {[1]=5, [2]=-2}.
				LuaDLL.lua_pushnumber(L, count);
				LuaDLL.lua_insert(L, -2);
				LuaDLL.lua_settable(L, -3);
			}
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_kerning(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The old list is replaced outright, so even an empty Lua table leaves an empty list
			// rather than the previous values.
			obj.kerning = new System.Collections.Generic.List<System.Int32>();
			// The length comes from lua_objlen on slot 2, so only the sequence part of the table
			// (keys 1..n) is read. Other keys are ignored.
			int count = LuaDLL.lua_objlen(L, 2);
			for (var i = 0; i < count; i++)
			{
				int value = 0;
				// Lua index i + 1 maps to C# position i. gettable(2) replaces the pushed key with
				// table[i + 1], which is converted and then popped, so the stack is back to its
				// entry height each pass. For {5, -2}, count is 2 and the list becomes [5, -2].
				LuaDLL.lua_pushinteger(L, i + 1);
				LuaDLL.lua_gettable(L, 2);
				// An entry that is not a number converts to 0 and is still added, so the list
				// length always equals count.
				value = (System.Int32)LuaDLL.lua_tointeger(L, -1);
				LuaDLL.lua_pop(L, 1);
				obj.kerning.Add(value);
			}
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int GetKerning(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			int arg0 = 0;
			// The slot-2 integer is passed to BMGlyph.GetKerning, and its integer result is pushed
			// as the single return value.
			arg0 = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			int ret = obj.GetKerning(arg0);
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int SetKerning(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			int arg0 = 0;
			// Slots 2 and 3 are passed in order as the two arguments of BMGlyph.SetKerning. A
			// missing value reads as 0.
			arg0 = (System.Int32)LuaDLL.lua_tointeger(L, 2);
			int arg1 = 0;
			arg1 = (System.Int32)LuaDLL.lua_tointeger(L, 3);
			obj.SetKerning(arg0, arg1);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int Trim(IntPtr L)
		{
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The four integers come from slots 2 through 5 in that order, and any missing one
			// reads as 0.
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
			BMGlyph obj = Funcs.GetObj(L, 1) as BMGlyph;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A new dictionary is created on each call and handed to LuaDump.DumpValue with the
			// label BMGlyph, so no dump state is shared between calls.
			Dictionary<object, bool> objs = new Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "BMGlyph", 0, objs);
			return 1;
		}
		public static void Register(IntPtr L)
		{
			// The method table sits on top while each function is pushed and stored under its Lua
			// name. setfield(-2) pops the function each time, so the table stays at -1.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstdcallcfunction(L, get_index);
			LuaDLL.lua_setfield(L, -2, "get_index");
			LuaDLL.lua_pushstdcallcfunction(L, set_index);
			LuaDLL.lua_setfield(L, -2, "set_index");
			LuaDLL.lua_pushstdcallcfunction(L, get_x);
			LuaDLL.lua_setfield(L, -2, "get_x");
			LuaDLL.lua_pushstdcallcfunction(L, set_x);
			LuaDLL.lua_setfield(L, -2, "set_x");
			LuaDLL.lua_pushstdcallcfunction(L, get_y);
			LuaDLL.lua_setfield(L, -2, "get_y");
			LuaDLL.lua_pushstdcallcfunction(L, set_y);
			LuaDLL.lua_setfield(L, -2, "set_y");
			LuaDLL.lua_pushstdcallcfunction(L, get_width);
			LuaDLL.lua_setfield(L, -2, "get_width");
			LuaDLL.lua_pushstdcallcfunction(L, set_width);
			LuaDLL.lua_setfield(L, -2, "set_width");
			LuaDLL.lua_pushstdcallcfunction(L, get_height);
			LuaDLL.lua_setfield(L, -2, "get_height");
			LuaDLL.lua_pushstdcallcfunction(L, set_height);
			LuaDLL.lua_setfield(L, -2, "set_height");
			LuaDLL.lua_pushstdcallcfunction(L, get_offsetX);
			LuaDLL.lua_setfield(L, -2, "get_offsetX");
			LuaDLL.lua_pushstdcallcfunction(L, set_offsetX);
			LuaDLL.lua_setfield(L, -2, "set_offsetX");
			LuaDLL.lua_pushstdcallcfunction(L, get_offsetY);
			LuaDLL.lua_setfield(L, -2, "get_offsetY");
			LuaDLL.lua_pushstdcallcfunction(L, set_offsetY);
			LuaDLL.lua_setfield(L, -2, "set_offsetY");
			LuaDLL.lua_pushstdcallcfunction(L, get_advance);
			LuaDLL.lua_setfield(L, -2, "get_advance");
			LuaDLL.lua_pushstdcallcfunction(L, set_advance);
			LuaDLL.lua_setfield(L, -2, "set_advance");
			LuaDLL.lua_pushstdcallcfunction(L, get_channel);
			LuaDLL.lua_setfield(L, -2, "get_channel");
			LuaDLL.lua_pushstdcallcfunction(L, set_channel);
			LuaDLL.lua_setfield(L, -2, "set_channel");
			LuaDLL.lua_pushstdcallcfunction(L, get_kerning);
			LuaDLL.lua_setfield(L, -2, "get_kerning");
			LuaDLL.lua_pushstdcallcfunction(L, set_kerning);
			LuaDLL.lua_setfield(L, -2, "set_kerning");
			LuaDLL.lua_pushstdcallcfunction(L, GetKerning);
			LuaDLL.lua_setfield(L, -2, "GetKerning");
			LuaDLL.lua_pushstdcallcfunction(L, SetKerning);
			LuaDLL.lua_setfield(L, -2, "SetKerning");
			LuaDLL.lua_pushstdcallcfunction(L, Trim);
			LuaDLL.lua_setfield(L, -2, "Trim");
			// unbind reuses the shared LuaStatic.removeGameObjectFrameCache, not a
			// BMGlyph-specific callback.
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");
			// The duplicate is popped into mtBMGlyph. A second table then gets __index pointing at
			// the method table and is popped into mtpBMGlyph. The final pop removes the original,
			// so Register leaves the stack height unchanged.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtBMGlyph");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpBMGlyph");
			LuaDLL.lua_pop(L, 1);
		}
		public static void SetMtLink(IntPtr L)
		{
			// Fails to find the method table unless Register has already set mtBMGlyph.
			LuaDLL.lua_getglobal(L, "mtBMGlyph");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "BMGlyph");
			LuaDLL.lua_setfield(L, -2, "name");
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			// After createcstable is pushed, the stack holds mtBMGlyph, the metadata table, this
			// empty table and the function. Each pushvalue(-4) reaches back past the copies
			// already pushed, so the function receives mtBMGlyph, the metadata table and the empty
			// table as its three arguments.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_getglobal(L, "createcstable");
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);
			// Once pcall removes the function and its arguments, the empty table becomes the
			// metatable of the metadata table. The metadata table is stored as the global BMGlyph,
			// and the last pop removes mtBMGlyph.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "BMGlyph");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
