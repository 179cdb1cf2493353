/*
 * Binds ECMallCatalogItem's ID, ItemTID and ShowModel to Lua as get_/set_ functions that take the
 * C# object as argument 1. Register builds a method table and publishes it as global
 * mtECMallCatalogItem, plus a proxy table mtpECMallCatalogItem whose __index points to it.
 * SetMtLink must run after Register, because it reads that global; it builds the global
 * ECMallCatalogItem and passes the tables to the Lua function createcstable. Each accessor rejects
 * a missing or wrongly typed object with a traceback and a Lua error before touching the object.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace LuaInterface
{
    public class LuaECMallCatalogItem
    {
		/// <summary>
		/// Refers to the same dictionary as LuaStatic.objs rather than holding a separate one.
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<long, object> objs = LuaStatic.objs;//保持object不会被lua的gc
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_ID(IntPtr L)
		{
			// Argument 1 is the object; a value of any other type makes the as-cast yield null and
			// takes the error path.
			var obj = Funcs.GetObj(L, 1) as ECMallCatalogItem;//obj check		
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// Pushes exactly one integer, matching the return count of 1.
			LuaDLL.lua_pushinteger(L, obj.ID);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_ID(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECMallCatalogItem;//obj check		
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// The value comes from argument 2; under the Lua C API a non-number converts to 0. The
			// setter returns 0 because it leaves no result for Lua.
			obj.ID = LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_ItemTID(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECMallCatalogItem;//obj check		
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushinteger(L, obj.ItemTID);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_ItemTID(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECMallCatalogItem;//obj check		
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			obj.ItemTID = LuaDLL.lua_tointeger(L, 2);
			return 0;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int get_ShowModel(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECMallCatalogItem;//obj check		
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			LuaDLL.lua_pushboolean(L, obj.ShowModel);
			return 1;
		}
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int set_ShowModel(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECMallCatalogItem;//obj check		
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// lua_toboolean treats every value except nil and false as true.
			obj.ShowModel = LuaDLL.lua_toboolean(L, 2);
			return 0;
		}		
		[MonoPInvokeCallback(typeof(LuaCSFunction))]
		public static int __towatch(IntPtr L)
		{
			var obj = Funcs.GetObj(L, 1) as ECMallCatalogItem;
			if (obj == null)
			{
				LuaStatic.traceback(L, "nullobj call");
				LuaDLL.lua_error(L);
				return 1;
			}
			// A fresh dictionary for each call, passed to DumpValue together with the result table
			// pushed next.
			var watchobjs = new System.Collections.Generic.Dictionary<object, bool>();
			LuaDLL.lua_newtable(L);
			LuaDump.DumpValue(L, obj, "ECMallCatalogItem", 0, watchobjs);
			return 1;
		}
		public static void Register(IntPtr L)
		{
			LuaDLL.lua_newtable(L);
			// After each push the method table sits at -2, so each function is stored in it under
			// its own name.
			LuaDLL.lua_pushstdcallcfunction(L, get_ID);
			LuaDLL.lua_setfield(L, -2, "get_ID");
			LuaDLL.lua_pushstdcallcfunction(L, set_ID);
			LuaDLL.lua_setfield(L, -2, "set_ID");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_ItemTID);
			LuaDLL.lua_setfield(L, -2, "get_ItemTID");
			LuaDLL.lua_pushstdcallcfunction(L, set_ItemTID);
			LuaDLL.lua_setfield(L, -2, "set_ItemTID");
			
			LuaDLL.lua_pushstdcallcfunction(L, get_ShowModel);
			LuaDLL.lua_setfield(L, -2, "get_ShowModel");
			LuaDLL.lua_pushstdcallcfunction(L, set_ShowModel);
			LuaDLL.lua_setfield(L, -2, "set_ShowModel");
			
			// The Lua name unbind is routed to LuaStatic.removeGameObjectFrameCache.
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.removeGameObjectFrameCache);
			LuaDLL.lua_setfield(L, -2, "unbind");

			// The copy keeps the method table on the stack after setglobal pops one reference.
			LuaDLL.lua_pushvalue(L, -1);
			LuaDLL.lua_setglobal(L, "mtECMallCatalogItem");

			// The new table gets __index set to the method table and becomes mtpECMallCatalogItem;
			// the pop below removes the method table, leaving the stack as it was.
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushvalue(L, -2);
			LuaDLL.lua_setfield(L, -2, "__index");
			LuaDLL.lua_setglobal(L, "mtpECMallCatalogItem");

			LuaDLL.lua_pop(L, 1);
		}
		public static void SetMtLink(IntPtr L)
		{//set mtECMallCatalogItem link ECMallCatalogItem
			LuaDLL.lua_getglobal(L, "mtECMallCatalogItem");
			LuaDLL.lua_newtable(L);
			LuaDLL.lua_pushstring(L, "ECMallCatalogItem");
			LuaDLL.lua_setfield(L, -2, "name");
			
			LuaDLL.lua_pushstdcallcfunction(L, LuaStatic.GameObjectGC);
			LuaDLL.lua_setfield(L, -2, "__gc");
			LuaDLL.lua_pushstdcallcfunction(L, __towatch);
			LuaDLL.lua_setfield(L, -2, "__towatch");
			// The stack now holds the method table, the metatable carrying name, __gc and
			// __towatch, and a new empty table.
			LuaDLL.lua_newtable(L);

			LuaDLL.lua_getglobal(L, "createcstable");
			// Each push shifts the earlier entries down, so the three -4 copies push the method
			// table, the metatable and the empty table in that order; createcstable receives them
			// as its three arguments and returns nothing.
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pushvalue(L, -4);
			LuaDLL.lua_pcall(L, 3, 0, 0);			
			// The empty table becomes the metatable of the name/__gc table, which is then stored
			// as global ECMallCatalogItem; the final pop drops the method table.
			LuaDLL.lua_setmetatable(L, -2);
			LuaDLL.lua_setglobal(L, "ECMallCatalogItem");
			LuaDLL.lua_pop(L, 1);
		}
	}
}
